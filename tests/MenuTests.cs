/*
 * Checks the main menu scene: the panels opened by gaze buttons, the settings kept in PlayerPrefs,
 * and the music AudioPrefab. Panels is a local copy of the FlowTests helper. Playing differs from
 * FlowTests.Played in two ways: it matches only active AudioPrefabs, and it returns the component,
 * or null when none matches.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static string Panels()
    {
        return string.Join(",", EngineLoop.FindComponents<Menu>().Where(m => m.gameObject.activeInHierarchy).Select(m => m.name.Replace("(Clone)", "")));
    }

    static AudioPrefab Playing(string clip)
    {
        return EngineLoop.FindComponents<AudioPrefab>().FirstOrDefault(a => a.gameObject.activeInHierarchy && a.clip != null && a.clip.name == clip);
    }

    [Fact]
    public void StartOpensMainMenuWithVersionAndMusic()
    {
        // Half a second after start no panel is open. By 1.5 seconds PanelMain prints its version
        // text, the config has been read, and four states are registered.
        Game.Start(null, "wait 0.5");
        Assert.Equal("", Panels());
        Game.Run("wait 1");
        Assert.Contains("panel PanelMain: VER=VER: 1.0.3", Game.Print());
        Assert.True(GlobalConfig.isRead);
        Assert.Equal(4, StateManager.stateDic.Count);
        // On a fresh save the SelectLevel button under Select is inactive.
        Assert.False(Game.Find("Select").transform.Find("SelectLevel").gameObject.activeSelf);
        var music = EngineLoop.FindComponents<AudioPrefab>().Single(a => a.audioType == AudioType.MUSIC);
        Assert.Equal("Sounds/NamcoSounds", music.clip.name);
        Game.NoScriptErrors();
    }

    [Fact]
    public void GazeButtonsNavigateTheMenus()
    {
        // A gaze on Settings has not fired after 5 seconds but has after 6. One second later the
        // pivot's forward points up, within one degree.
        Game.Start(null, "wait 2", "look Settings", "wait 5");
        Assert.Equal("PanelMain", Panels());
        Game.Run("wait 1");
        Assert.Equal("PanelSetting", Panels());
        Assert.NotNull(Playing("interface"));
        Game.Run("wait 1");
        Transform pivot = Game.Find("MenuPivot").transform;
        Assert.True(Vector3.Angle(pivot.localRotation * Vector3.forward, Vector3.up) < 1f);
        Game.Run("look SettingReturn", "wait 6");
        Assert.Equal("PanelMain", Panels());
        Game.Run("look About", "wait 6");
        Assert.Equal("PanelAbout", Panels());
        // Quit on the About panel does not request a quit. Quit on the main panel does, and so
        // does Escape there, each checked from a fresh Start.
        Game.Run("look Quit", "wait 6");
        Assert.False(Application.isQuitRequested);
        Game.NoScriptErrors();

        Game.Start(null, "wait 2", "look Quit", "wait 6");
        Assert.True(Application.isQuitRequested);
        Game.Start(null, "wait 2", "press Escape");
        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void SelectLevelOpensTheLevelMenuAndReturnGoesBack()
    {
        // Setting PassLevel to 1 in the save is enough for SelectLevel to be found, and
        // LevelReturn brings back PanelMain.
        string save = Game.SaveWithPassLevel(1);
        Game.Start(save, "wait 2");
        Assert.True(Game.Find("SelectLevel") != null);
        Game.Run("look SelectLevel", "wait 6");
        Assert.Equal("PanelLevel", Panels());
        Game.Run("look LevelReturn", "wait 6");
        Assert.Equal("PanelMain", Panels());
        Game.NoScriptErrors();
    }

    [Fact]
    public void SoundSettingsAreStoredAppliedAndKept()
    {
        // Both Starts use the same save folder, so the mute flags written by MusicOff and SoundOff
        // are read back by the second session. That session mutes the music from the start, and
        // MusicOn then clears MuteMusic and unmutes it.
        string save = Game.NewSave();
        Game.Start(save, "wait 2", "look Settings", "wait 6", "look MusicOff", "wait 6", "look SoundOff", "wait 6");
        Assert.Equal(1, PlayerPrefs.GetInt("MuteMusic"));
        Assert.Equal(1, PlayerPrefs.GetInt("MuteSound"));
        Assert.True(Playing("Sounds/NamcoSounds").isMute);
        Game.Start(save, "wait 2", "look Settings", "wait 6");
        Assert.Equal(1, PlayerPrefs.GetInt("MuteMusic"));
        Assert.True(Playing("Sounds/NamcoSounds").isMute);
        Game.Run("look MusicOn", "wait 6");
        Assert.Equal(0, PlayerPrefs.GetInt("MuteMusic"));
        Assert.False(Playing("Sounds/NamcoSounds").isMute);
        Game.NoScriptErrors();
    }
}
