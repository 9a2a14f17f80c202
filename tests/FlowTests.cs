/*
 * Drives whole play sessions through the host script and checks the scene, the open menu panels,
 * the played sounds and the saved progress at each step. Each test begins with Game.Start, which
 * resets the engine, the game's statics and PlayerPrefs into a save folder (a new one when null)
 * and then runs script lines; Game.Run continues the same session. ToFirstFight is the shared
 * prefix that reaches the first fight, and some tests take only its first n lines with Take(n) to
 * stop earlier. Each test ends with Game.NoScriptErrors, which fails when the engine loop has
 * recorded any exception.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests
{
    /// <summary>New game from the main menu up to the first fight (level 1 behind the portal).</summary>
    public static readonly string[] ToFirstFight = { "wait 2", "look Start", "wait 6.5", "wait 10", "click", "wait 10", "fly 3", "wait 11" };

    /// <summary>
    /// Gets the names of all active Menu components, strips the "(Clone)" suffix of instantiated
    /// prefabs and joins them with commas. An empty string therefore means no panel is open, and
    /// "PanelMain" means exactly one panel is open. RuleTests reuses it as FlowTests.Panels.
    /// </summary>
    public static string Panels()
    {
        return string.Join(",", EngineLoop.FindComponents<Menu>().Where(m => m.gameObject.activeInHierarchy).Select(m => m.name.Replace("(Clone)", "")));
    }

    /// <summary>Whether the clip was played (its AudioPrefab stays, playing or cached for reuse).</summary>
    static bool Played(string clip)
    {
        // Only the clip name is compared, and an AudioPrefab whose clip is null is skipped rather
        // than dereferenced.
        return EngineLoop.FindComponents<AudioPrefab>().Any(a => a.clip != null && a.clip.name == clip);
    }

    [Fact]
    public void NewGameLoadsThenCountsDownInTheLaunchScene()
    {
        // The Start gaze on the main menu sets the progress to level 1 and creates a screen fade
        // (UIScreenLoad) before any scene change.
        Game.Start(null, "wait 2", "look Start", "wait 6.5");
        Assert.Equal(1, PlayerPrefs.GetInt("PassLevel"));
        Assert.NotNull(EngineLoop.FindComponents<UIScreenLoad>().FirstOrDefault());
        Game.Run("wait 4");
        Assert.Equal("space_08", Application.loadedLevelName);
        Assert.Equal("PanelLoading", Panels());
        // A click one second into the loading scene is ignored, because the scene is still
        // space_08 afterwards.
        Game.Run("click", "wait 1");
        Assert.Equal("space_08", Application.loadedLevelName);
        Game.Run("wait 6");
        // Seven seconds after that early click, the countdown text reads 5S. A click then reaches
        // space_01 within 2.5 seconds.
        Assert.Equal("5S", Game.Find("Waittime").GetComponent<UnityEngine.UI.Text>().text);
        Game.Run("click", "wait 2.5");
        Assert.Equal("space_01", Application.loadedLevelName);
        // In space_01 the state machine starts at Appear, and a MenuPause component already exists
        // in the scene.
        Assert.Equal(GameStage.Appear, StateManager.currentGameState);
        Assert.Contains(EngineLoop.FindComponents<Menu>(), m => m is MenuPause);
        // The launch clips are timed. Countdown05 has not played on arrival but has after two more
        // seconds, while Countdown00 has not played yet. SpaceShip_Powerup follows by +8 seconds
        // and Space01 by +13.
        Assert.False(Played("Sounds/Vocoder_Countdown05"));
        Game.Run("wait 2");
        Assert.True(Played("Sounds/Vocoder_Countdown05"));
        Assert.False(Played("Sounds/Vocoder_Countdown00"));
        Game.Run("wait 6");
        Assert.True(Played("Sounds/SpaceShip_Powerup"));
        Game.Run("wait 5");
        Assert.True(Played("Sounds/Space01"));
        Game.NoScriptErrors();

        // the loading scene also opens with no fade on the way in
        Game.Start(null, "wait 2");
        // The load command skips the menus, so SceneName is set by hand first. The check is that
        // PanelLoading is already open one second after the direct load.
        GlobalVariable.SceneName = "space_02";
        Game.Run("load space_08", "wait 1");
        Assert.Equal("PanelLoading", Panels());
        Game.NoScriptErrors();
    }

    [Fact]
    public void ThePortalLoadsTheFirstLevelAndStartsTheFight()
    {
        // Uses ToFirstFight up to its click in the loading scene (wait 2, look Start, wait 6.5,
        // wait 10, click, wait 10) and then flies 2.5 seconds instead of 3. This catches the
        // moment when the pass effect is active and through_01 has played.
        Game.Start(null, ToFirstFight.Take(6).ToArray());
        Game.Run("fly 2.5");
        Assert.True(GlobalVariable.passEffect.gameObject.activeSelf);
        Assert.True(Played("Sounds/through_01"));
        Game.Run("wait 6");
        // Six seconds later the portal has loaded space_02 in the Fight stage, and deliveryPoint
        // equals Vector3.zero.
        Assert.Equal("space_02", Application.loadedLevelName);
        Assert.Equal(GameStage.Fight, StateManager.currentGameState);
        Assert.Equal(Vector3.zero, GlobalVariable.deliveryPoint);
        Game.NoScriptErrors();
    }

    [Fact]
    public void WavesSpawnAlongTheirPathsAndTheGunsScore()
    {
        Game.Start(null, ToFirstFight);
        // Game.Print returns only what the host prints during that call, so each Contains checks
        // the current wave counter and not earlier text.
        Assert.Contains("wave 1/3", Game.Print());
        Assert.Contains(EngineLoop.FindComponents<CommonPlane>(), p => p.gameObject.activeInHierarchy);
        Assert.Contains(EngineLoop.FindComponents<CameraPathAnimator>(), a => a.isPlaying);
        // The guns are not attacking on arrival, but six seconds of fight turn isAttack on.
        Assert.False(DemoPlayerController.instance.isAttack);
        Game.Run("fight 6");
        Assert.True(DemoPlayerController.instance.isAttack);
        // The first gun tween's local position is sampled and compared after 0.04 seconds of
        // fight, to show that it moves while attacking.
        Vector3 gun = DemoPlayerController.instance.tweenPos[0].transform.localPosition;
        Game.Run("fight 0.04");
        Assert.NotEqual(gun, DemoPlayerController.instance.tweenPos[0].transform.localPosition);
        Assert.Contains("wave 2/3", Game.Print());
        Game.Run("fight 3");
        Assert.True(GlobalVariable.score > 0);
        // scoreText shows GlobalVariable.score as a plain integer.
        Assert.Equal(GlobalVariable.score.ToString(), DemoPlayerController.instance.scoreText.text);
        Game.NoScriptErrors();
    }

    [Fact]
    public void VictorySavesTheLevelAndContinueFliesToTheNext()
    {
        Game.Start(null, ToFirstFight);
        // Twenty seconds of fight end level 1 in victory. The victory panel shows the score
        // against 100 inside rich-text color tags, PassLevel rises to 2, and the record key
        // CurrentLevel1 holds the score.
        Game.Run("fight 20");
        Assert.Equal("PanelVictory", Panels());
        Assert.Equal("<color=#00EE00>" + GlobalVariable.score + "</color><color=#E3FFFF>/100</color>", Game.Find("PanelVictory(Clone)/Score").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(2, PlayerPrefs.GetInt("PassLevel"));
        Assert.Equal(GlobalVariable.score, PlayerPrefs.GetInt("CurrentLevel1"));
        Assert.True(Game.Find("Continue") != null);
        // Continue leads through the loading scene (a click after 8 seconds) to space_03, SceneID
        // 2, whose HUD starts at score 0 out of 150.
        Game.Run("look Continue", "wait 6.5", "wait 8", "click", "wait 8");
        Assert.Equal("space_03", Application.loadedLevelName);
        Assert.Equal(2, GlobalVariable.SceneID);
        Assert.Contains("score 0/150", Game.Print());
        Game.NoScriptErrors();
    }

    [Fact]
    public void DefeatOffersRestartOfTheSameLevel()
    {
        Game.Start(null, ToFirstFight);
        // With the gaze held on MenuPivot and plain waits instead of fight, 40 seconds end in
        // defeat. PassLevel stays at 1, and the score is shown in the defeat color tag.
        Game.Run("look MenuPivot", "wait 40");
        Assert.Equal("PanelDefeat", Panels());
        Assert.Equal("<color=#FF2626>" + GlobalVariable.score + "</color><color=#E3FFFF>/100</color>", Game.Find("PanelDefeat(Clone)/Score").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(1, PlayerPrefs.GetInt("PassLevel"));
        // DefeatRestart goes through space_08 and back to space_02, the same level, with the score
        // reset to 0 out of 100.
        Game.Run("look DefeatRestart", "wait 6.5", "wait 4");
        Assert.Equal("space_08", Application.loadedLevelName);
        Game.Run("wait 5", "click", "wait 8");
        Assert.Equal("space_02", Application.loadedLevelName);
        Assert.Equal(GameStage.Fight, StateManager.currentGameState);
        Assert.Contains("score 0/100", Game.Print());
        Game.NoScriptErrors();
    }

    [Fact]
    public void BackToMainMenuFromTheLevelEnd()
    {
        Game.Start(null, ToFirstFight);
        // VictoryMainMenu returns to space_06, where PanelMain is the only open panel and the
        // SelectLevel button can be found.
        Game.Run("fight 20", "look VictoryMainMenu", "wait 6.5", "wait 10", "click", "wait 3");
        Assert.Equal("space_06", Application.loadedLevelName);
        Assert.Equal("PanelMain", Panels());
        Assert.True(Game.Find("SelectLevel") != null);
        Game.NoScriptErrors();
    }

    [Fact]
    public void PauseStopsTimeShowsTheScoreAndResumes()
    {
        Game.Start(null, ToFirstFight);
        // P opens the pause panel only after a short delay: nothing is open at 0.1 seconds, and
        // PanelPause is open at 0.3 seconds with timeScale 0.
        Game.Run("fight 5", "press P", "wait 0.1");
        Assert.Equal("", Panels());
        Game.Run("wait 0.2");
        Assert.Equal("PanelPause", Panels());
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(GlobalVariable.score.ToString(), Game.Find("PanelPause(Clone)").GetComponent<MenuPause>().Score.text);
        // Resume closes the panel and restores timeScale to 1. The pause menu is then left through
        // PauseMainMenu for PanelMain.
        Game.Run("look Resume", "wait 6");
        Assert.Equal("", Panels());
        Assert.Equal(1, Time.timeScale);
        Game.Run("click", "wait 0.3", "look PauseMainMenu", "wait 6.5", "wait 10", "click", "wait 3");
        Assert.Equal("PanelMain", Panels());
        Game.NoScriptErrors();
    }

    [Fact]
    public void LevelSelectShowsRecordsAndJumpsToAnUnlockedLevel()
    {
        // The save unlocks two levels and stores a level 1 record of 120, which is shown as it
        // stands even though it exceeds the 100 maximum. Level 2 shows 0 of 150 in the other color
        // tag, and level 3 has no UnLock child.
        string save = Game.SaveWithPassLevel(2);
        PlayerPrefs.SetInt("CurrentLevel1", 120);
        Game.Start(save, "wait 2", "look SelectLevel", "wait 6.5");
        Assert.Equal("PanelLevel", Panels());
        Assert.Equal("<color=#00EE00>120</color><color=#E3FFFF>/100</color>", Game.Find("Cell1/UnLock/score").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("<color=#FF2626>0</color><color=#E3FFFF>/150</color>", Game.Find("Cell2/UnLock/score").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Null(Game.Find("Cell3/UnLock"));
        Assert.Equal("120", Game.Find("PanelLevel(Clone)/Score").GetComponent<UnityEngine.UI.Text>().text);
        // Cell2 starts level 2 directly, going through the loading scene to space_03 in the Fight
        // stage.
        Game.Run("look Cell2/UnLock", "wait 1.2", "wait 4");
        Assert.Equal("space_08", Application.loadedLevelName);
        Game.Run("wait 5", "click", "wait 8");
        Assert.Equal("space_03", Application.loadedLevelName);
        Assert.Equal(GameStage.Fight, StateManager.currentGameState);
        Game.NoScriptErrors();
    }

    [Fact]
    public void TheLastLevelHidesContinue()
    {
        string save = Game.SaveWithPassLevel(3);
        // With PassLevel 3, the third cell starts space_05. Winning it shows PanelVictory without
        // Continue, keeps VictoryMainMenu, and still raises PassLevel to 4.
        Game.Start(save, "wait 2", "look SelectLevel", "wait 6.5", "look Cell3/UnLock", "wait 1.2", "wait 9", "click", "wait 8", "fight 40");
        Assert.Equal("space_05", Application.loadedLevelName);
        Assert.Equal("PanelVictory", Panels());
        Assert.Null(Game.Find("Continue"));
        Assert.NotNull(Game.Find("VictoryMainMenu"));
        Assert.Equal(4, PlayerPrefs.GetInt("PassLevel"));
        Game.NoScriptErrors();
    }
}
