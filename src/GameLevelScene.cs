/*
 * Sets up a level scene: it strips the menu animation left on the player, registers pause, victory
 * and defeat panels with the object named "_MenuManager", and stores itself in GlobalVariable.
 * Unless the level was picked on the selection screen, the object survives scene loads and, when
 * an initGame exists, moves the state machine to Appear and opens the game. P or a left click
 * opens the pause menu after a short delay, and Escape asks the platform to confirm quitting.
 * Restart and DestroySelf tear the object down together with its MenuManager.
 */
using UnityEngine;
using System.Collections;

public class GameLevelScene : MonoBehaviour
{
    public MenuManager _menuManager;


    private void Awake()
    {
        // When a level was picked on the selection screen, the object is not kept and goes away
        // with the scene.
        if (!GlobalVariable.isSelectLevel)
            DontDestroyOnLoad(this.gameObject);

        // An object tagged Player must exist here, or the next line throws.
        GameObject Player = GameObject.FindGameObjectWithTag("Player");

        MenuAnimation menuAnim = Player.GetComponentInChildren<MenuAnimation>();
        if (menuAnim != null)
        {
            menuAnim.transform.localPosition = new Vector3(0, 0, 2.4f);
            int maxRange = menuAnim.transform.childCount;
            // Going from the last child to the first keeps every index valid while each child
            // object is destroyed, which empties the pivot of its menu content.
            for (int i = maxRange - 1; i >= 0; i--)
            {
                Destroy(menuAnim.transform.GetChild(i).gameObject);
            }

            // Destroy on a component is deferred to the end of the frame, so disabling it first
            // stops it from running before then.
            menuAnim.enabled = false;
            Destroy(menuAnim);
        }


        #region 从MainMenu场景获取MenuManager初始化
        // The scene must hold an object named "_MenuManager", or GetComponent is called on null.
        GameObject gobMM = GameObject.Find("_MenuManager");

        _menuManager = gobMM.GetComponent<MenuManager>();
        GameObject Pause = GameObject.Instantiate(Resources.Load<GameObject>("UI_Prefabs/PanelPause"));
        _menuManager.AddPanel(Pause);
        GameObject Victory = GameObject.Instantiate(Resources.Load<GameObject>("UI_Prefabs/PanelVictory"));
        _menuManager.AddPanel(Victory);
        GameObject Defeat = GameObject.Instantiate(Resources.Load<GameObject>("UI_Prefabs/PanelDefeat"));
        _menuManager.AddPanel(Defeat);


        _menuManager.InitialMenu = 0;
        _menuManager.Init();
        #endregion
        // Opening the game only happens on the persistent path, the same case in which the object
        // was kept alive.
        if (GlobalVariable.initGame != null &&!GlobalVariable.isSelectLevel)
        {

            StateManager.StateTransition(GameStage.Appear);
            GlobalVariable.initGame.OpenGame(true);
            GlobalVariable.selfGob.SetActive(true);
        }

        GlobalVariable.gameLevelScene = this;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // On resume (pauseStatus false) the menu manager is switched back on.
        if (!pauseStatus)
            _menuManager.enabled = true;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P) || Input.GetMouseButtonDown(0))
        {
            if (GlobalVariable.canOpenpause)
                StartCoroutine(OpenPause());
        }
        if ((Input.GetKeyDown(KeyCode.Escape)))
        {
            OVRManager.PlatformUIConfirmQuit();
        }
    }

    IEnumerator OpenPause()
    {
        // The flag is checked again after the 0.2 second wait because it can change while the
        // coroutine waits.
        yield return new WaitForSeconds(0.2f);
        if (GlobalVariable.canOpenpause)
        {
            //暂停游戏了
            if (GlobalVariable.initGame != null)
            {
                GlobalVariable.initGame.OpenUI();
            }
            _menuManager.InitialMenu = 0;
            _menuManager.enabled = true;
        }

    }

    public void Restart()
    {
        // On space_01 the whole object and its MenuManager are destroyed; on any other level only
        // the MenuManager is disabled.
        if (Application.loadedLevelName == "space_01")
            DestroySelf();
        else
        {
            _menuManager.enabled = false;
        }
    }

    public void DestroySelf()
    {
        if (_menuManager != null)
        {
            Destroy(_menuManager.gameObject);
        }

        // 销毁自身GameObject
        Destroy(this.gameObject);
    }
}
