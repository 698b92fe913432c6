// A plain stand-in for Unity's UI, SceneManagement and Post Processing packages, written from what src/ calls.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public float fillAmount;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A load takes effect at the start of the next frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.next = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Engine.next = Engine.IndexOf(sceneName);
    }
}

// Declaring this namespace declares UnityEngine.Rendering too, which src/ imports.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings
    {
        public bool active = true;
    }

    public class Vignette : PostProcessEffectSettings { }
    public class ChromaticAberration : PostProcessEffectSettings { }
    public class Bloom : PostProcessEffectSettings { }

    public class PostProcessProfile
    {
        /// <summary>The effects the profile holds.</summary>
        public readonly List<PostProcessEffectSettings> settings = new();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings =>
            (outSetting = settings.OfType<T>().FirstOrDefault()) != null;
    }

    public class PostProcessVolume : Behaviour
    {
        public PostProcessProfile profile;
    }
}
