/*
 * Level-select panel that fills each child cell of CellGrid from scene data. Cells beyond the
 * stored PassLevel stay locked, and unlocked cells show record against target. Awake finds the
 * children by name and fills the cells once per instance, and Start hides both page buttons.
 * ReturnMainMenu asks the owning manager to turn back to panel 1.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuLevel : Menu 
{
    GameObject Cell;
    Text _Score;
    GameObject BtnLeft;
    GameObject BtnRight;
    GridLayoutGroup CellGrid;
    int MaxPageCount;
    int Scenecount;
    int CurrentPage = 1;
    int ScoreSum;
    void Awake()
    {
        Cell = SFs.FindInChildren(transform, "Cell").gameObject;
        _Score = SFs.FindInChildren<Text>(transform, "Score");
        BtnLeft = SFs.FindInChildren(transform, "BtnLeft").gameObject;
        BtnRight = SFs.FindInChildren(transform, "BtnRight").gameObject;
        CellGrid = SFs.FindInChildren<GridLayoutGroup>(transform, "CellGrid");

        _Score.text = GlobalVariable.score.ToString();
        Scenecount = GlobalConfig._SceneData.data.Count;
        // Ceiling division: 10 scenes over 6 cells gives 1 with remainder 4, so 2 pages.
        MaxPageCount = Scenecount % CellGrid.transform.GetChildCount() > 0 ? Scenecount / CellGrid.transform.GetChildCount() + 1 : Scenecount / CellGrid.transform.GetChildCount();
    
        InstanceLevel();
        
    }

    void Start()
    {
        BtnLeft.SetActive(false);
        BtnRight.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void InstanceLevel()
    {
        // Cell i is bound to scene ID i+1, so cell order follows ID order.
        for (var i = 0; i < CellGrid.transform.GetChildCount(); i++)
        {
            var data = GlobalConfig._SceneData.GetItemByID(i + 1);
            var item = CellGrid.transform.GetChild(i);
            CellState(data, item);
        }
            // Replaces the score set in Awake with the sum of the records added up by CellState.
            _Score.text = ScoreSum.ToString();
    }

    //解锁关卡设置
    void CellState(SceneItem data, Transform item)
    {
        var Lock = item.FindChild("Lock").gameObject;
        var UnLock = item.FindChild("UnLock").gameObject;
        var levelText = UnLock.transform.FindChild("Level").GetComponent<Text>();
        var scoreText = UnLock.transform.FindChild("score").GetComponent<Text>();

             // A scene is unlocked when its ID is at most PassLevel. A missing key reads 0, so
             // with no saved progress every cell stays locked.
             if (PlayerPrefs.GetInt("PassLevel") < data._id)
             {
                 UnLock.SetActive(false);
             }
             else
             {
                 levelText.text = data._id.ToString();
                 var eventl = UnLock.gameObject.GetComponent<VREventListener>();
                 if (eventl != null)
                 {
                     eventl.LevelID = data._id;
                 }
                 Lock.SetActive(false);
                 var targetscore = data.targetScore;
                 var record = PlayerPrefs.GetInt("CurrentLevel" + (data._id));
                 // IDs below PassLevel are passed and show their stored record. The ID equal to
                 // PassLevel is the current level, where a stored -1 counts as 0 both in the text
                 // and in ScoreSum.
                 if (PlayerPrefs.GetInt("PassLevel") > data._id)
                 {
                     scoreText.text = "<color=#00EE00>"+record+"</color>" + "<color=#E3FFFF>/" + targetscore + "</color>";
                 }
                 else
                 {
                     if (record == -1)
                     {
                         record = 0;
                     }
                     scoreText.text = "<color=#FF2626>" + record + "</color>" + "<color=#E3FFFF>/" + targetscore + "</color>";
                 }
                 ScoreSum += record;
             }
    }

    public void ReturnMainMenu()
    {
        Manager.RotateManiMenu(false);
    }
}
