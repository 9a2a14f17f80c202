/*
 * Main panel whose buttons either start a fresh run or ask the owning MenuManager to turn to
 * another panel. A fresh run plays a screen effect and then loads the initial scene. The
 * level-select entry stays hidden while PassLevel is 0, and StartNewGame sets it to 1, so later
 * visits show the entry.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Collections.Generic;
public class MenuMain : Menu
{
    public float _waitTime;
    private AsyncOperation _async;
    public GameObject StartBtn;
    public GameObject SettingBtn;
    public GameObject AboutBtn;
    public GameObject SelectBtn;
    public Text VER;

    void Start()
    {
        VER.text = "VER: 1.0.3";
        if (PlayerPrefs.GetInt("PassLevel") == 0)
        {
            SelectBtn.transform.FindChild("SelectLevel").gameObject.SetActive(false);
        }
    }
    
	public void StartNewGame()
	{
		if (PlayerPrefs.GetInt ("PassLevel") == 0) {
			PlayerPrefs.SetInt ("PassLevel", 1);
		}
        GlobalVariable.isSelectLevel = false;
        AudioManager.Instance.StopSound("Sounds/NamcoSounds", 2f);
        // Disabling the manager runs its OnDisable, which closes the current panel and, when it
        // paused the game, restores the time scale.
        GlobalVariable.PlayScreenEffect(3, true, () => GlobalVariable.LoadInitScene());
        Manager.enabled = false;
	}
	
	public void OpenSettings()
	{
		Manager.PreviousMenu();
	}
	
	public void OpenAbout()
	{
		Manager.NextMenu();
	}
	
	public void VisitGame()
	{
	}

    public void SelectLevel()
    {
        Manager.EnterLevelMenu();
    }

	public void QuitGame()
	{
		Application.Quit();
    }

    /// <summary>
    /// Waits for AsyncLoad, then lets the preloaded scene activate and plays the interface sound.
    /// </summary>
    IEnumerator LoadScene()
    {
        yield return StartCoroutine(AsyncLoad(_waitTime));
        _async.allowSceneActivation = true;
        AudioManager.Instance.PlayAudio(Resources.Load("Sounds/interface") as AudioClip, AudioType.SOUND, null, false);
    }

    IEnumerator AsyncLoad(float waitTime)
    {
        _async = Application.LoadLevelAsync(Application.loadedLevel + 1);
        // With activation held, the next build-index scene loads in the background but cannot
        // replace this one until LoadScene sets the flag after the real-time wait.
        _async.allowSceneActivation = false;
        yield return StartCoroutine(GlobalVariable.WaitForRealSeconds(waitTime));
    }
}
