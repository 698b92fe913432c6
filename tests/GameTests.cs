/*
 * xUnit tests that drive the example's Start and Run as a player would, asserting on the printed
 * screen and on the scripts' static fields. Engine and the scripts keep static state, so parallel
 * runs are off. Each test begins with Start, which reloads the menu, but static script fields such
 * as Bullet.score, Player.srca and GlobalSettings.chrom carry over between tests, so tests that
 * depend on them set them first.
 */
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, through the scenes as the example program builds them; the engine's state is static.</summary>
public class GameTests
{
    /// <summary>
    /// Colours as Rgba prints them.
    /// </summary>
    const string White = "(1, 1, 1, 1)", Green = "(0, 1, 0, 1)", Red = "(1, 0, 0, 1)";

    /// <summary>
    /// Aggregate discards every screen but the last, so Play returns the screen after its final
    /// command.
    /// </summary>
    static string Play(params string[] commands) => commands.Aggregate(Program.Start(), (_, command) => Program.Run(command));
    static int Count(string name) => Engine.Objects.Count(o => o.name == name);
    /// <summary>
    /// Newest is the last match in object order, and it throws if there is none.
    /// </summary>
    static GameObject Newest(string name) => Engine.Objects.Last(o => o.name == name);

    static string GameOver(int score)
    {
        Play("click Start");
        (Bullet.score, Player.srca) = (score, 0);
        return Program.Run("wait 1");
    }

    [Fact]
    public void StartLeavesTheMenuForAGameAtZero()
    {
        Program.Start();
        // The 50 is set before the game starts, and the game's score reads 0, so starting a game
        // resets the score.
        Bullet.score = 50;
        Assert.Contains("Score: \"0\"", Program.Run("click Start"));
        Assert.Equal("Game", Engine.Scene);
    }

    [Fact]
    public void QuitButtonsEndTheProgram()
    {
        Play("click Quit");
        Assert.True(Program.quit);
        // GameOver begins with Start, which resets quit, so the second check tests the Gameover
        // scene's own Quit button.
        GameOver(0);
        Assert.False(Program.quit);
        Program.Run("click Quit");
        Assert.True(Program.quit);
    }

    [Fact]
    public void GearShowsItsHintWhileHoveredAndOpensSettings()
    {
        Assert.Contains("Hint: \"settings\"", Play("hover Gear"));
        // A bare hover clears the pointer, the next frame sends OnMouseExit, and the hint is gone.
        Assert.DoesNotContain("Hint", Program.Run("hover"));
        Assert.StartsWith("[Settings]", Program.Run("click Gear"));
    }

    [Fact]
    public void AnEffectTurnedOffStaysOffInTheMenuAndTheGame()
    {
        // The flag outlives other tests, so it is set on before the toggle and set back on
        // afterwards.
        GlobalSettings.chrom = true;
        Assert.Contains("Chromatic: off", Play("click Gear", "click Chromatic"));
        // The trailing newline checks that Bloom is the last effect listed, so Chromatic is really
        // gone.
        Assert.Contains("effects: Vignette Bloom\n", Program.Run("click Back"));
        Assert.Contains("effects: Vignette Bloom\n", Program.Run("click Start"));
        GlobalSettings.chrom = true;
    }

    [Fact]
    public void ArrowsMoveTheShipUpToTheEdge()
    {
        // Half a second is 30 frames and moves the ship 2.5, about 5 a second. Two more seconds
        // would reach 12.5, yet it stops at 8.2.
        Assert.Contains("Player: at (2.5, -3)", Play("click Start", "hold RightArrow 0.5"));
        Assert.Contains("Player: at (8.2, -3)", Program.Run("hold RightArrow 2"));
    }

    [Fact]
    public void SpaceFiresTwoBulletsAndAHitScoresTen()
    {
        // The first enemy appears at about 3 s. The 0.6 s wait lets one of the two bullets reach
        // it: one bullet left, the enemy gone, one explosion and 10 points.
        Play("click Start", "wait 3.1", "press Space", "wait 0.1");
        Assert.Equal(2, Count("Bullet(Clone)"));
        Program.Run("wait 0.6");
        Assert.Equal((1, 0, 1, 10), (Count("Bullet(Clone)"), Count("Enemy(Clone)"), Count("Explosion(Clone)"), Bullet.score));
    }

    [Fact]
    public void RapidFireWaitsForAFullBarThenFiresEveryFrameAndDrainsIt()
    {
        // Shift during the first second fires nothing, because the bar is not yet full.
        Play("click Start", "hold LeftShift 1");
        Assert.Equal(0, Count("RapidBullet(Clone)"));
        Assert.Contains("UltiBar: fill 1.00", Program.Run("wait 4.1"));
        Assert.Contains("UltiBar: fill 0.", Program.Run("hold LeftShift 0.25"));
        // 0.25 s is 15 frames, and the range allows up to two rapid bullets a frame.
        Assert.InRange(Count("RapidBullet(Clone)"), 24, 30);
        Program.Run("hold LeftShift 0.5");
        Assert.False(Program.Find("Player").GetComponent<Player>().isUltiReady);
    }

    [Fact]
    public void PFreezesEnemiesAndSpawningUntilPressedAgain()
    {
        // Space while paused is pressed so that a shot cannot be what stops the enemy. The enemy's
        // height and the enemy count must stay the same for 3 s.
        Play("click Start", "wait 3.2", "press P", "press Space");
        var enemy = Newest("Enemy(Clone)");
        var y = enemy.transform.position.y;
        Assert.Contains("Paused", Program.Run("wait 3"));
        Assert.Equal((y, 1), (enemy.transform.position.y, Count("Enemy(Clone)")));
        Assert.DoesNotContain("Paused", Program.Run("press P"));
        Program.Run("wait 0.5");
        Assert.True(enemy.transform.position.y < y - 1);
    }

    [Fact]
    public void AnEnemyEveryThreeSecondsFasterAndRedderFrom2500()
    {
        Play("click Start", "wait 2.9");
        Assert.Equal(0, Count("Enemy(Clone)"));
        // No enemy at 2.9 s, one by 3.1 s, drawn white.
        Assert.Contains($"Enemy(Clone): at (0, 5.75) {White}", Program.Run("wait 0.2"));
        Bullet.score = 2500;
        Program.Run("wait 3");
        Assert.Equal(2, Count("Enemy(Clone)"));
        var enemy = Newest("Enemy(Clone)");
        var y = enemy.transform.position.y;
        Assert.Contains("(2, 1, 1, 1)", Program.Run("wait 0.5"));
        // Speed in units a second over the half-second, to one decimal: 4.2 once the score is
        // 2500.
        Assert.Equal(4.2, (y - enemy.transform.position.y) / 0.5, 1);
    }

    [Fact]
    public void HitsAndTheBorderCostLivesUntilTheGameSlowsAndEnds()
    {
        Assert.Contains("Heart1: animator on\nHeart2: animator off", Play("click Start", "wait 6.5"));
        Program.Run("hold LeftArrow 2");
        Assert.Contains("Heart2: animator on\nHeart3: animator off", Program.Run("wait 1.5"));
        Assert.Contains("Heart3: animator on", Program.Run("wait 3"));
        // After the third heart the game runs at a fifth of normal speed.
        Assert.Equal(0.2f, Time.timeScale);
        Assert.StartsWith("[Gameover]", Program.Run("wait 1"));
        Play("click Start");
        // A negative srca also leads to the Gameover scene.
        Player.srca = -1;
        Assert.StartsWith("[Gameover]", Program.Run("wait 1"));
    }

    [Fact]
    public void LiveScoreTurnsGreenFrom100AndRedFrom1000()
    {
        Play("click Start");
        foreach (var (score, colour) in new[] { (99, White), (100, Green), (999, Green), (1000, Red) })
        {
            Bullet.score = score;
            // wait 0 still runs one frame, so the label picks up the new score and colour.
            Assert.Contains($"Score: \"{score}\" {colour}", Program.Run("wait 0"));
        }
    }

    [Theory]
    [InlineData(0, White, "unlucky . . . try again pal!", White)]
    [InlineData(99, White, "unlucky . . . try again pal!", White)]
    [InlineData(100, Green, "great job, keep it up!", Green)]
    [InlineData(999, Green, "great job, keep it up!", Green)]
    [InlineData(1000, Red, "you are literally insane!", Red)]
    public void GameOverShowsScoreAndMessageInTheirBands(int score, string colour, string message, string messageColour)
    {
        var screen = GameOver(score);
        Assert.Contains($"Score: \"score is {score}\" {colour}", screen);
        Assert.Contains($"Message: \"{message}\" {messageColour}", screen);
    }

    [Fact]
    public void RestartAndMenuLeaveGameOver()
    {
        GameOver(50);
        Assert.StartsWith("[Game]", Program.Run("click Restart"));
        Assert.Equal(0, Bullet.score);
        GameOver(50);
        Assert.StartsWith("[MainMenu]", Program.Run("click Menu"));
    }
}
