/*
 * Pause panel that reuses the audio settings of MenuOption and adds the current score, refreshed
 * on each enter. Resume allows pausing again, disables the manager so that its OnDisable restores
 * time and audio, and shows again the selfGob that MenuManager.OnEnable hid.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPause : MenuOption
{
    public Text Score;
    public override void OnEnter()
    {
        base.OnEnter();
        RasetScore();
    }

    public void RasetScore()
    {
        Score.text = GlobalVariable.score.ToString();
    }

    public void Resume()
    {
        GlobalVariable.canOpenpause = true;
        Manager.enabled = false;
        if (GlobalVariable.selfGob != null)
        {
            GlobalVariable.selfGob.SetActive(true);
        }
        AudioManager.Instance.SetLoopSound();
    }

    public void Restart()
    {
        GlobalVariable.canOpenpause = true;
        GlobalVariable.LevelAccount = true;
        GlobalVariable.ReStart();
    }

    public void BackToMainMenu()
    {
        // Leaving from the scene named space_01 sets isSpace01 before going to the main menu.
        if (GlobalVariable.SceneName == "space_01")
        {
            GlobalVariable.isSpace01 = true;
        }
        GlobalVariable.GoMainMenu();
    }
}
