// The start: does the engine's part for the four scenes. It builds each scene in code from the project's
// classes, wired as the scripts expect, runs frames of 1/60 s for each command typed and prints the screen.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static bool quit;
    /// <summary>This scene's buttons and toggles by object name, as their click events are wired in Unity.</summary>
    static readonly Dictionary<string, Action> buttons = new();
    static readonly AudioClip heart = new() { name = "heart" }, explosion = new() { name = "explosion" };
    /// <summary>
    /// Static initializers run in text order, and Shot reads blast, so blast must stay ahead of
    /// bullet and rapid. These templates are made before the first load, which clears
    /// Engine.Objects, so they are not among any scene's objects.
    /// </summary>
    static readonly GameObject blast = new("Explosion"), bullet = Shot("Bullet"), rapid = Shot("RapidBullet"), enemy = Sprite("Enemy", 1, 1);

    static Program()
    {
        // Screen formats numbers through the current culture, so this keeps a period as the
        // decimal separator whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Application.quitting += () => quit = true;
        enemy.tag = "Enemy";
        var move = enemy.AddComponent<EnemyMovement>();
        // The enemy template's renderer goes into a non-public field by reflection. If the field
        // is renamed, GetField gives null and this line throws.
        typeof(EnemyMovement).GetField("graphics", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(move, enemy.GetComponent<Renderer>());
        Wire(move, enemy);
        // Registration order gives the build indexes: MainMenu is 0, which is the scene Start
        // loads.
        AddScene("MainMenu", MenuScene);
        AddScene("Game", GameScene);
        AddScene("Gameover", GameoverScene);
        AddScene("Settings", SettingsScene);
    }

    public static void Main()
    {
        Console.WriteLine(Start());
        // The loop ends on the quit flag, on end of input (ReadLine gives null) or on the word
        // quit.
        for (string line; !quit && (line = Console.ReadLine()) != null && line.Trim() != "quit";) Console.WriteLine(Run(line));
    }

    public static string Start()
    {
        quit = false;
        // The load is only queued here. Frames(0) runs a single frame, and the Step builds the
        // menu at its start, so the first screen already shows it.
        SceneManager.LoadScene(0);
        Frames(0);
        return Screen();
    }

    /// <summary>Runs one command and returns the screen, or a one-line message when it cannot.</summary>
    public static string Run(string line)
    {
        // Runs of spaces give no empty words, so a blank line leaves w empty and falls to the
        // default message.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.Length > 0 ? w[0] : "")
        {
            case "wait" when w.Length == 2 && Seconds(w[1]) is float s:
                Frames(s);
                break;
            case "press" when w.Length == 2 && Key(w[1]) is KeyCode k:
                Hold(k, 0);
                break;
            case "hold" when w.Length == 3 && Key(w[1]) is KeyCode k && Seconds(w[2]) is float s:
                Hold(k, s);
                break;
            // A registered button wins over a scene object of the same name. Only a name that is
            // not registered becomes a mouse press at that object's position.
            case "click" when w.Length == 2 && buttons.TryGetValue(w[1], out var click):
                click();
                Frames(0);
                break;
            case "click" when w.Length == 2 && Find(w[1]) is GameObject o && o.GetComponent<Collider2D>() != null:
                // The pointer stays on the object after this frame. The click itself lasts one
                // frame, because Step clears it.
                Engine.Mouse(o.transform.position, true);
                Frames(0);
                break;
            case "hover" when w.Length == 1:
                // Clearing the pointer makes the next frame send OnMouseExit to the object last
                // under it.
                Engine.Mouse(null);
                Frames(0);
                break;
            case "hover" when w.Length == 2 && Find(w[1]) is GameObject o:
                Engine.Mouse(o.transform.position);
                Frames(0);
                break;
            default:
                return $"cannot do '{line}': wait <seconds>, press <key>, hold <key> <seconds>, click <name>, hover [name], quit";
        }
        return Screen();
    }

    /// <summary>
    /// Gives the first active object with exactly this name, or null, so commands naming an
    /// inactive object fall to the default message.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.Find(o => o.name == name && o.activeInHierarchy);

    /// <summary>
    /// Negative, NaN and infinite values give null, so the command's pattern fails and its usage
    /// message is shown.
    /// </summary>
    static float? Seconds(string s) =>
        float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) && f >= 0 && float.IsFinite(f) ? f : null;

    /// <summary>
    /// Only exact, case-sensitive enum names pass. A bare number such as "32", which Enum.Parse
    /// alone would take, gives null.
    /// </summary>
    static KeyCode? Key(string name) => Enum.GetNames<KeyCode>().Contains(name) ? Enum.Parse<KeyCode>(name) : null;

    static void Hold(KeyCode key, float seconds)
    {
        // The key goes down before the frames run, so the first frame sees it as newly pressed.
        // With zero seconds, Frames still runs one frame, so a press lasts exactly one frame.
        Engine.Key(key, true);
        Frames(seconds);
        Engine.Key(key, false);
    }

    /// <summary>At least one frame, and one more while a scene load waits, so that it shows at once.</summary>
    static void Frames(float seconds)
    {
        // Seconds become frames at 60 a second, rounded, with at least 1: 0.5 gives 30 and 0 gives
        // 1. If the last frame queues a scene load, the loop runs on until the load is done.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 60)) || Engine.Loading; i++) Engine.Step(1 / 60f);
    }

    /// <summary>The scene's name, then a line for each active object that shows something.</summary>
    public static string Screen()
    {
        var lines = new List<string> { $"[{Engine.Scene}]" };
        // Lines follow the order of Engine.Objects, and only objects with something to show are
        // listed.
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var shown = new List<string>();
            if (o.GetComponent<Text>() is Text t) shown.Add($"\"{t.text}\" {Rgba(t.color)}");
            if (o.GetComponent<Image>() is Image i) shown.Add($"fill {i.fillAmount:0.00}");
            if (o.GetComponent<Toggle>() is Toggle g) shown.Add(g.isOn ? "on" : "off");
            if (o.GetComponent<Animator>() is Animator a) shown.Add(a.enabled ? "animator on" : "animator off");
            if (o.GetComponent<Renderer>() is Renderer r)
                shown.Add($"at ({o.transform.position.x:0.##}, {o.transform.position.y:0.##}) {Rgba(r.sharedMaterial.color)}");
            if (o.GetComponent<PostProcessVolume>() is PostProcessVolume v)
                shown.Add("effects:" + string.Concat(v.profile.settings.Where(e => e.active).Select(e => " " + e.GetType().Name)));
            // A button has no component to show, so it is listed as "button" to make it visible as
            // clickable.
            if (shown.Count == 0 && buttons.ContainsKey(o.name)) shown.Add("button");
            if (shown.Count > 0) lines.Add(o.name + ": " + string.Join(", ", shown));
        }
        return string.Join("\n", lines);
    }

    /// <summary>
    /// The format 0.## drops trailing zeros, so white prints as (1, 1, 1, 1).
    /// </summary>
    static string Rgba(Color c) => $"({c.r:0.##}, {c.g:0.##}, {c.b:0.##}, {c.a:0.##})";

    static void AddScene(string name, Action build) => Engine.AddScene(name, () => { buttons.Clear(); build(); });

    static void MenuScene()
    {
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.ppv = Volume();
        Button("Start", menu.OnButtonClick);
        Button("Quit", menu.OnButtonClick2);
        var gear = Sprite("Gear", 1, 1, 7, 4);
        // The gear's collider is what hover and click hit. Its Settings script gets the Hint label
        // to show or hide.
        gear.AddComponent<Settings>().text = Label("Hint", "settings", 7, 3);
    }

    static void GameScene()
    {
        var ppv = Volume();
        Label("Score").AddComponent<Manage>().ppv = ppv;
        var ship = Sprite("Player", 1, 1, 0, -3);
        ship.tag = "Player";
        // Placeholder and the two muzzles are children of the ship, so they move with it and are
        // removed with it.
        Make("Placeholder", 0, -3, ship);
        Make("Muzzle1", -0.3f, -2.2f, ship);
        Make("Muzzle2", 0.3f, -2.2f, ship);
        var player = ship.AddComponent<Player>();
        (player.bullet, player.bullet2, player.parent) = (bullet, rapid, Make("Bullets").transform);
        (player.audioS, player.heart, player.explosion, player.bullets) = (ship.AddComponent<AudioSource>(), heart, explosion, new AudioClip { name = "bullets" });
        player.pausePanel = Label("Paused", "PAUSED");
        player.srce1 = Make("Heart1").AddComponent<Animator>();
        player.srce2 = Make("Heart2").AddComponent<Animator>();
        player.srce3 = Make("Heart3").AddComponent<Animator>();
        player.progressBar = Make("UltiBar").AddComponent<Image>();
        var spawner = Make("Spawner", 0, 6).AddComponent<EnemySpawner>();
        (spawner.enemy, spawner.parent) = (enemy, Make("Enemies").transform);
        // A wide trigger strip below the ship at y -4.5. Enemies that reach it raise
        // OnTriggerEnter2D on EnemyBorderHit.
        var border = Make("Border", 0, -4.5f);
        var edge = border.AddComponent<Collider2D>();
        (edge.size, edge.isTrigger) = (new Vector3(20, 1, 0), true);
        Wire(border.AddComponent<EnemyBorderHit>(), border);
    }

    static void GameoverScene()
    {
        Label("Score").AddComponent<LastScore>().ppv = Volume();
        Label("Message").AddComponent<LastMessage>();
        var restart = Make("RestartGame").AddComponent<RestartGame>();
        Button("Restart", restart.OnButtonClick);
        Button("Quit", restart.OnButtonClick2);
        Button("Menu", restart.OnButtonClick3);
    }

    static void SettingsScene()
    {
        var menu = Make("SettingsMenu").AddComponent<SettingsMenu>();
        menu.ppv = Volume();
        menu.toggle1 = AddToggle("Chromatic", menu.setToggle1);
        menu.toggle2 = AddToggle("Vignette", menu.setToggle2);
        menu.toggle3 = AddToggle("Bloom", menu.setToggle3);
        Button("Back", menu.OnButtonClick);
    }

    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var o = new GameObject(name);
        // The parent is set before the position, and the position given is a world position.
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>An object drawn in white, with a collider of its size.</summary>
    static GameObject Sprite(string name, float width, float height, float x = 0, float y = 0)
    {
        var o = Make(name, x, y);
        o.AddComponent<Renderer>().sharedMaterial = new Material { color = Color.white };
        // The collider gets the sprite's width and height, and Engine tests overlaps with that
        // size.
        o.AddComponent<Collider2D>().size = new Vector3(width, height, 0);
        return o;
    }

    static GameObject Shot(string name)
    {
        var o = Sprite(name, 0.2f, 0.4f);
        o.AddComponent<Bullet>().explosionPrefab = blast;
        return o;
    }

    static GameObject Label(string name, string text = "", float x = 0, float y = 0)
    {
        var o = Make(name, x, y);
        o.AddComponent<Text>().text = text;
        return o;
    }

    /// <summary>
    /// A scene object of the same name is made, so Find and Screen can see the button.
    /// </summary>
    static void Button(string name, Action click) => buttons[Make(name).name] = click;

    /// <summary>A click flips the toggle and calls its handler, as its value-changed event does in Unity.</summary>
    static Toggle AddToggle(string name, Action changed)
    {
        var toggle = Make(name).AddComponent<Toggle>();
        // The value flips before the handler runs, so the handler reads the new state.
        buttons[name] = () => { toggle.isOn = !toggle.isOn; changed(); };
        return toggle;
    }

    static PostProcessVolume Volume()
    {
        var v = Make("Volume").AddComponent<PostProcessVolume>();
        v.profile = new PostProcessProfile();
        // This order is the order Screen prints the effects in.
        v.profile.settings.AddRange([new Vignette(), new ChromaticAberration(), new Bloom()]);
        return v;
    }

    /// <summary>EnemyMovement and EnemyBorderHit take the same two sound sources on their own object.</summary>
    static void Wire(dynamic script, GameObject o)
    {
        script.audio1 = o.AddComponent<AudioSource>();
        script.audio2 = o.AddComponent<AudioSource>();
        script.audio2.clip = heart;
        script.explosion = explosion;
    }
}
