/*
 * Defeat panel that, on Start, sets LevelAccount and shows the score against the level's target.
 * It also shows the score plus foreScore, and it stores the score under the scene's CurrentLevel
 * key only when that beats the stored record.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuDefeat : Menu
{

    public Text Score;
    public Text Total;
 
	public void Restart()
	{
		GlobalVariable.ReStart();
	}

    public void BackToMainMenu()
    {
        GlobalVariable.GoMainMenu();
    }
    void Start()
    {
        GlobalVariable.LevelAccount = true;
        Score.text = "<color=#FF2626>" + GlobalVariable.score + "</color>" + "<color=#E3FFFF>/" + GlobalVariable.currentSceneItem.targetScore + "</color>";
        Total.text = (GlobalVariable.score+GlobalVariable.foreScore).ToString();
        if (PlayerPrefs.GetInt("CurrentLevel" + GlobalVariable.SceneID) < GlobalVariable.score)
        {
            PlayerPrefs.SetInt("CurrentLevel" + GlobalVariable.SceneID, GlobalVariable.score);
        }
    }
}
