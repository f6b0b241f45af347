/*
 * Checks saving to slot files and loading them back, the volume and sensitivity settings, and the
 * quit and menu buttons. SaveInSlot2 builds a known state through the pause menu: a player
 * position, ropes, one player shrine and HP. The first test reads the file it writes, and the
 * second reads the same state back through the Load menu after a restart.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class SaveTests
{
    static void SaveInSlot2()
    {
        NewGame();
        var player = Find("Player");
        player.transform.position = new Vector3(3, 0, 4);
        Assets.PState.ropes = 2;
        var rubble = (Rubble)ShrineManager.Instance().getShribbles()[2];
        rubble.SetTypeOfShrine(Assets.PShrineData.items[3].shrine, 4, Assets.PShrineData.clothMaterial, Assets.PShrineData.items[3].effect, true);
        rubble.BuildShrine();
        // These 500 frames become the saved time of 10 s, that is 0.02 s each.
        Run(500);
        Assets.PState.HP = 60;
        Run(1, "escape");
        Do("click Save");
        // Slot 2 reads "No Save" until this test writes it.
        Assert.Equal("No Save", Text("Save 2 Time"));
        Do("click Save 2");
    }

    [Fact]
    public void SaveWritesTheSlotAndShowsItsTime()
    {
        SaveInSlot2();
        // Time is shown as minutes:seconds, so 10 s reads "0:10".
        Assert.Equal("0:10", Text("Save 2 Time"));
        var save = JsonUtility.FromJson<Save>(File.ReadAllText(Path.Combine(Folder, "save2.sav")));
        Assert.Equal(3, save.playerPosX, 1);
        Assert.Equal(60, save.playerHP, 0);
        Assert.Equal(2, save.ropes);
        Assert.Equal(10, save.time, 0);
        // Slot 2 records the kind number 4 passed to SetTypeOfShrine. Slot 13, which holds an
        // enemy shrine at the start, is written as -1.
        Assert.Equal(4, save.shrines[2]);
        Assert.Equal(-1, save.shrines[13]);
        Assert.Equal(26, save.shrines.Length);
    }

    [Fact]
    public void LoadPutsTheSlotBack()
    {
        SaveInSlot2();
        string folder = Folder;
        // Restarts without Menu, so the folder and its save file stay in place.
        Program.Start();
        Do("click Load");
        Assert.Equal("0:10", Text("Save 2 Time"));
        Assert.Equal("No Save", Text("Save 1 Time"));
        // Loading the empty slot 3 leaves the Load Panel open.
        Do("click Load 3");
        Assert.True(Shown("Load Panel"));
        Do("click Load 2", "2");
        // Loading removes the temp file that New Game writes.
        Assert.False(File.Exists(Path.Combine(folder, "temp")));
        Assert.Equal("0:10", Text("Timer"));
        Assert.Equal(3, Find("Player").transform.position.x, 1);
        Assert.Equal(60, Assets.PState.HP, 0);
        Assert.Equal(2, Assets.PState.ropes);
        var slots = ShrineManager.Instance().getShribbles();
        Assert.True(slots[2] is SkullShrine && slots[2].isPlayers);
        // Although slot 13 was saved as -1, it comes back as the enemy's CrystalShrine.
        Assert.True(slots[13] is CrystalShrine && !slots[13].isPlayers);
        Assert.Equal("1", Text("Player Skull Shrines"));
    }

    [Fact]
    public void SettingsMoveTheMixerAndAreKept()
    {
        Menu();
        Do("click Settings", "slide Master Volume -20", "slide Effects Volume -5");
        Assets.Mixer.GetFloat("MasterVol", out float master);
        Assert.Equal(-20, master);
        // SetFloat returns false for a parameter the mixer does not expose.
        Assert.False(Assets.Mixer.SetFloat("Unknown", 1));
        Do("click Back");
        // Leaving Settings stores the volume in PlayerPrefs under masterVolume. After a restart,
        // one frame reapplies the stored values to the mixer and the sliders.
        Assert.Equal(-20, PlayerPrefs.GetFloat("masterVolume"));

        Program.Start();
        Run(1);
        Assets.Mixer.GetFloat("EffectsVol", out float effects);
        Assert.Equal(-5, effects);
        Do("click Settings");
        Assert.Equal(-20, Find("Master Volume").GetComponent<UnityEngine.UI.Slider>().value);
    }

    [Fact]
    public void SensitivityKeepsToItsRange()
    {
        NewGame();
        Run(1, "escape");
        Do("click Settings", "slide Sensitivity 3.14");
        Assert.Equal(3.14f, Assets.PData.mouseSensitivity, 2);
        // The label shows one decimal. A value of 50 is clamped to maxSensitivity.
        Assert.Equal("3.1", Text("Sensitivity Value"));
        Do("slide Sensitivity 50");
        Assert.Equal(Assets.PData.maxSensitivity, Assets.PData.mouseSensitivity);
    }

    [Fact]
    public void QuitEndsTheProgramAndMenuStartsAfresh()
    {
        Menu();
        Do("click Quit");
        Assert.True(Engine.quit);

        NewGame();
        Get<QuitGame>().GameOverMenu();
        Assets.PState.ropes = 4;
        Do("click Menu", "1");
        Assert.True(Shown("Menu Canvas"));
        Assert.Equal(1, Time.timeScale);
        // Returning to the menu after game over resets ropes to 0, timeScale to 1 and playing to
        // true.
        Assert.Equal(0, Assets.PState.ropes);
        Assert.True(Assets.PState.playing);
        Do("click New Game", "1");
        Assert.True(Shown("StartMessage"));
        Get<QuitGame>().WinMenu();
        Do("click Quit");
        Assert.True(Engine.quit);
    }
}
