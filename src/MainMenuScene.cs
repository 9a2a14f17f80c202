/*
 * Sets up the main menu scene. It may first create or reuse the player rig, then destroys any
 * GameLevelScene carried over from a level, attaches MenuAnimation to the menu pivot and registers
 * the setting, main, about and level panels with "_MenuManager". The Player-tagged object is kept
 * across loads and placed at _startPos, and the MenuManager is enabled after _duration seconds.
 * AddPlayer creates a fresh player when no initGame exists. Otherwise it hides and reparents the
 * existing rig's selfGob and restarts the rig's position tween.
 */
using UnityEngine;
using System.Collections;

public class MainMenuScene : MonoBehaviour
{
	public Vector3 _startPos;
	public Vector3 _toPos;
	public float _duration;

	private Transform _playerTransform;


	private MenuManager _menuManager;
	public GameObject MenuPivot;
	public bool isPublish;
    GameObject playerGob ;




	void Awake()
	{
        // AddPlayer must run first because it can reassign MenuPivot, which is used a few lines
        // below.
        if (isPublish)
        {
            AddPlayer();
        }


		// A GameLevelScene kept alive by DontDestroyOnLoad in a level is removed so the menu does
		// not run alongside it.
		GameLevelScene gameLevelScene = FindObjectOfType<GameLevelScene>();
		if (gameLevelScene != null)
			Destroy(gameLevelScene.gameObject);

		// GameLevelScene later finds this component on the player, clears the pivot's children and
		// destroys it.
		MenuPivot.AddComponent<MenuAnimation>();

		GameObject gobMM = GameObject.Find("_MenuManager");
		_menuManager = gobMM.GetComponent<MenuManager>();

		GameObject goPanelSetting = GameObject.Instantiate(Resources.Load<GameObject>("UI_Prefabs/PanelSetting"));
		_menuManager.AddPanel(goPanelSetting);
		GameObject goPanelMain = GameObject.Instantiate(Resources.Load<GameObject>("UI_Prefabs/PanelMain"));
		_menuManager.AddPanel(goPanelMain);
		GameObject goPaneAbout = GameObject.Instantiate(Resources.Load<GameObject>("UI_Prefabs/PanelAbout"));
		_menuManager.AddPanel(goPaneAbout);
		GameObject goPanelLevel = GameObject.Instantiate(Resources.Load<GameObject>("UI_Prefabs/PanelLevel"));
		_menuManager.AddPanel(goPanelLevel);

		_menuManager.InitialMenu = 1;
		_menuManager.Init();
		if (GlobalVariable.initGame != null)
		{
			GlobalVariable.initGame.isMianUI = true;
			
		}

		// Keeping the player across loads lets GameLevelScene find the same object by tag in the
		// next scene.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		DontDestroyOnLoad(player);//销毁时,player不销毁
		_playerTransform = player.transform;
		_playerTransform.position = _startPos;
		StartCoroutine(EnableMenuManager());



	}
    void Update()
    {
        if ((Input.GetKeyDown(KeyCode.Escape)))
        {
            OVRManager.PlatformUIConfirmQuit();
        }
    }
	IEnumerator EnableMenuManager()
	{
		// The menu only takes input once _duration seconds have passed.
		yield return new WaitForSeconds(_duration);
		_menuManager.enabled = true;
	}

	/// <summary>
	/// t grows by deltaTime divided by duration each frame, so the move takes about duration
	/// seconds; with duration 2 at 60 frames per second, t gains about 0.0083 per frame.
	/// </summary>
	IEnumerator MoveCamera(float duration)
	{
		Vector3 fromPos = _playerTransform.position;
		float t = 0.0f;
		while (t < 1.0f)
		{
			_playerTransform.position = Vector3.Lerp(fromPos, _toPos, t);
			yield return null;
			t += Time.deltaTime / duration;
		}
	}
    void AddPlayer()
    {
        if (GlobalVariable.initGame == null)
        {
            playerGob = GameObject.Instantiate(ResourcesFactory.Instance.GetUIResources("Player1"));
            // The name and tag are set so the FindGameObjectWithTag call in Awake finds this new
            // instance.
            playerGob.name = "Player";
            playerGob.tag = "Player";
            MenuPivot = playerGob.transform.FindInChildren<Transform>("MenuPivot").gameObject;
        }
        else
        {
            GlobalVariable.isGoMain = false;
            GameObject OVRCameraRigGOb = GlobalVariable.OVRCameraGob;
            // The rig's first child is taken as the anchor. selfGob is parented to it and hidden
            // until GameLevelScene activates it again when a level opens.
            Transform centerEyeAnchor = OVRCameraRigGOb.transform.GetChild(0);
            GlobalVariable.selfGob.transform.parent = centerEyeAnchor;
            GlobalVariable.selfGob.transform.rotation = Quaternion.identity;
            
            GlobalVariable.selfGob.SetActive(false);
            MenuPivot = OVRCameraRigGOb.transform.FindInChildren<Transform>("MenuPivot").gameObject;
            // The pivot is placed 11.5 units ahead of the rig with no local rotation.
            MenuPivot.transform.localPosition = new Vector3(0, 0, 11.5f);
            MenuPivot.transform.localRotation = Quaternion.identity;
            TweenPosition t = OVRCameraRigGOb.GetComponent<TweenPosition>();
            t.enabled = true;
            // The tween is enabled and reset so the rig replays its position animation from the
            // start.
            t.ResetToBeginning();
            GlobalVariable.initGame._Animation.Stop();
        }
        GlobalVariable.PlayBgMusic("NamcoSounds");
    }
}
