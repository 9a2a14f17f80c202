/*
 * Victory panel that, on each enter, fills the result texts and stores a better score for the
 * scene. It also raises PassLevel to the next scene ID, then hides the continue button when the
 * scene has no next level. NextLevel loads the next scene and disables the manager, whose
 * OnDisable ends the pause.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuVictory : Menu
{
    public Text playerName;
    public Text score;
    public Text HP;
    public Text Total;
    public GameObject btnContinue;
    public GameObject btnmenu;

    private void SetPlayerInfo()
    {
        GlobalVariable.LevelAccount = true;
        
        playerName.text = "PLAYER119";
        score.text = "<color=#00EE00>" + GlobalVariable.score + "</color>" + "<color=#E3FFFF>/" + GlobalVariable.currentSceneItem.targetScore + "</color>";
        HP.text = GlobalVariable.foreScore.ToString();
        Total.text = (GlobalVariable.score + GlobalVariable.foreScore).ToString();

        // The stored record only rises, and a missing key reads 0.
        if (PlayerPrefs.GetInt("CurrentLevel" + GlobalVariable.SceneID) < GlobalVariable.score)
        {
            PlayerPrefs.SetInt("CurrentLevel" + GlobalVariable.SceneID, GlobalVariable.score);
        }
        // PassLevel only grows. Winning scene 3 sets it to 4 unless it is already 4 or more, which
        // unlocks cell 4 in MenuLevel.
        if (PlayerPrefs.GetInt("PassLevel") < GlobalVariable.SceneID + 1)
        {
            PlayerPrefs.SetInt("PassLevel", GlobalVariable.SceneID + 1);
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        HideBtnContinue();
    }

    public void NextLevel()
    {   
        GlobalVariable.GoNextScene();
        Manager.enabled = false;
    }
   
	public void BackToMainMenu()
	{
		GlobalVariable.GoMainMenu();
	}

    public void HideBtnContinue()
    {
        SetPlayerInfo(); 
        // A nextLevel of -1 marks the last scene. There the menu button moves to local x 0 and z
        // 0, keeping its height.
        if (GlobalConfig._SceneData.GetItemByID(GlobalVariable.SceneID).nextLevel == -1)
        {
            btnContinue.SetActive(false);
            btnmenu.transform.localPosition = new Vector3(0, btnmenu.transform.localPosition.y, 0);
        }
    }
}
