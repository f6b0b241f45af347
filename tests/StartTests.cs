/*
 * Checks how a game starts and runs: the menu buttons, the temp file and enemy shrines of a new
 * game, the start message, the timer and its limit, pausing, the HUD, and a long run without
 * exceptions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class StartTests
{
    [Fact]
    public void NewGameWritesTheTempFileAndBuildsTheEnemyShrines()
    {
        Menu();
        Assert.Contains("button New Game", Program.Screen());
        Assert.Contains("button Quit", Program.Screen());
        Do("click New Game");
        // Right after New Game, the temp file holds a single zero byte.
        Assert.Equal(new byte[] { 0 }, File.ReadAllBytes(Path.Combine(Folder, "temp")));
        Run(2);
        var slots = ShrineManager.Instance().getShribbles();
        Assert.All(slots, s => Assert.NotNull(s));
        // Sites 13 to 17 get one of each kind, then 18 a statue and 19 a crystal.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 2, 1 }, Enumerable.Range(13, 7).Select(i => ((Shrine)slots[i]).type));
        Assert.All(Enumerable.Range(13, 7), i => Assert.False(slots[i].isPlayers));
        // Types 1 and 2 each occur twice among sites 13 to 19, hence the counts of 2 for crystal
        // and statue.
        Assert.Equal("2", Text("Enemy Crystal Shrines"));
        Assert.Equal("2", Text("Enemy Statue Shrines"));
        Assert.Equal("1", Text("Enemy Mushroom Shrines"));
        Assert.Equal("0", Text("Player Crystal Shrines"));
    }

    [Fact]
    public void StartMessageHidesTheCrosshairUntilF()
    {
        NewGame(started: false);
        Run(10);
        // The start message stays up and the crosshair hidden for as long as f is not pressed.
        Assert.True(Shown("StartMessage"));
        Assert.False(Shown("Crosshair"));
        Run(1, "f");
        Assert.False(Shown("StartMessage"));
        Assert.True(Shown("Crosshair"));
    }

    [Fact]
    public void TimerCountsScaledTimeAndEndsTheGameAtTheLimit()
    {
        NewGame();
        var light = Find("Directional Light").transform;
        Assert.Equal(0, light.eulerAngles.x, 1);
        Assets.GData.timeFlowSpeed = 2;
        Run(250);
        // With timeFlowSpeed 2, 250 frames of 0.02 s (5 s) read as "0:10", and the light has
        // turned.
        Assert.Equal("0:10", Text("Timer"));
        Assert.True(light.eulerAngles.x > 0.5f);

        // Sets the timer 0.01 s short of the limit, so two frames pass it. The game then ends:
        // timeScale goes to 0, the End clip plays and the music stops. The End clip has stopped
        // within 300 frames.
        Find("Directional Light").GetComponent<Timer>().SetTime(Assets.GData.timeLimitMinutes * 60 - 0.01f);
        Run(2);
        Assert.True(Shown("End Canvas"));
        Assert.False(Shown("Main Canvas"));
        Assert.Equal(0, Time.timeScale);
        var background = Find("Background").GetComponent<AudioSource>();
        Assert.Equal("End", background.clip.name);
        Assert.True(background.isPlaying);
        Assert.False(Find("MusicManager").GetComponent<AudioSource>().isPlaying);
        Run(300);
        Assert.False(background.isPlaying);
    }

    [Fact]
    public void EscapePausesAndResumesButNotAfterGameOver()
    {
        NewGame();
        Run(1, "escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Pause Canvas"));
        Do("click Save");
        // Escape resumes even from the Save panel. The next pause opens on the Main Panel again.
        Run(1, "escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Pause Canvas"));
        Run(1);
        Run(1, "escape");
        Assert.True(Shown("Main Panel"));
        Assert.False(Shown("Save Panel"));
        Do("click Continue");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("Main Canvas"));

        Get<QuitGame>().GameOverMenu();
        Run(1, "escape");
        // After game over, escape no longer opens the pause canvas.
        Assert.False(Shown("Pause Canvas"));
    }

    [Fact]
    public void HudShowsTheStateFractionsAndCounts()
    {
        NewGame();
        Assets.PState.HP = 25;
        Assets.PState.stamina = 50;
        Assets.PState.ropes = 3;
        Run(1);
        // Each bar fills to the fraction shown, so HP 25 gives 0.25.
        Assert.Equal(0.25f, Find("HP Bar").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);
        Assert.Equal(0.5f, Find("Stamina Bar").GetComponent<UnityEngine.UI.Image>().fillAmount, 1);
        Assert.Equal("3", Text("Ropes"));
    }

    [Fact]
    public void NoExceptionInTheFirstThirtySeconds()
    {
        int before = Debug.exceptions;
        NewGame();
        // 1500 frames of 0.02 s make thirty seconds.
        Run(1500);
        Assert.Equal(before, Debug.exceptions);
    }
}
