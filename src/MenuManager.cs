/*
 * Owns the menu panels and switches the active one by index. Panels are placed by a MenuAnimation
 * found on the player's MenuPivot child, or stacked directly under that pivot. Init has to run
 * before the component is enabled, because OnEnable indexes _menus and uses the cursor that Init
 * finds. Enabling pauses time when _pauseGame is set, stops the fight outside build index 0 and
 * enters InitialMenu. Disabling reverses this and restores audio according to the mute
 * preferences. Each switch waits half a real second, letting the rotation play, before exiting the
 * old panel and entering the new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour {
    public int InitialMenu;
    private Menu[] _menus;
    public bool _persistent = false;
    public bool _pauseGame = true;
    [SerializeField]
    List<GameObject> _panels = new List<GameObject>();

    private  GameObject _cursor; 
    private Transform _transform;
    private int _currentMenu;
    private int _nextMenu;
    private MenuAnimation _anim;

    public void Init()
    {
        //碰到MainMenu暂时用这个解决,因为关卡菜单
        if(_persistent&&!GlobalVariable.isSelectLevel)
            DontDestroyOnLoad(gameObject);
        
        _transform=gameObject.transform;
        // Searches the Player-tagged object, inactive children included, and stops once both
        // Cursor and MenuPivot are found. MenuPivot has to be among them, because its
        // MenuAnimation is read next.
        var childs=GameObject.FindGameObjectWithTag("Player").GetComponentsInChildren<Transform>(true);
        Transform menu=null;
        for(int i=0;i<childs.Length;i++)
        {
            if(childs[i].name=="Cursor")
                _cursor=childs[i].gameObject;
            if(childs[i].name=="MenuPivot")
            {
                menu=childs[i];
                menu.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            if(_cursor!=null&&menu!=null)
                break;
        }

        _anim=menu.gameObject.GetComponent<MenuAnimation>();
        // With an enabled animator the panels go onto its pivots. Otherwise each panel is parented
        // straight to MenuPivot at the origin.
        if(_anim!=null&&_anim.enabled)
            _anim.Init(_panels.ToArray());
        // 创建面板
        _menus = new Menu[_panels.Count];
        for (int i = 0; i < _panels.Count; i++)
        {
            // Every panel needs a Menu component. Each panel gets this manager as Manager so its
            // buttons can call back.
            _menus[i] = _panels[i].GetComponent<Menu>();
            _menus[i].Manager = this;
            if(_anim==null||!_anim.enabled)
            {
                _panels[i].transform.parent = menu;
                _panels[i].transform.localPosition = Vector3.zero;
                _panels[i].transform.localRotation = Quaternion.identity;
            }

            // All panels start inactive, and OnEnable calls OnEnter on the initial one only.
            _panels[i].SetActive(false);
        }
    }

    void OnEnable () 
    {
        if(GlobalVariable.initGame!=null)
            GlobalVariable.initGame.OpenUI();
        if(_pauseGame)
            PauseGame();
        if (Application.loadedLevel != 0)
        {
            GlobalVariable.StopFight();
            AudioManager.Instance.PauseMusic();
            AudioManager.Instance.MuteSound();
        }
        _currentMenu = InitialMenu;
        _nextMenu = _currentMenu;
        _menus[_currentMenu].OnEnter();
        _cursor.SetActive(true);
        GlobalVariable.selfGob.SetActive(false);
	}

    void OnDisable()
    {
        if (_pauseGame)
            ResumeGame();
        _menus[_currentMenu].OnExit();
        _cursor.SetActive(false);
        if (Application.loadedLevel != 0)
        {
            GlobalVariable.StartFight();
            // A stored 1 keeps that channel muted on resume. Missing keys read 0, so by default
            // audio comes back.
            if (PlayerPrefs.GetInt("MuteMusic", 0) != 1)
            {
                AudioManager.Instance.ResumMusic();
            } if (PlayerPrefs.GetInt("MuteSound", 0) != 1)
            {
                AudioManager.Instance.OpenSound();
            }
        }
    }

    void OnDestroy()
    {
        // 清除面板
        for (int i = _panels.Count-1; i >= 0; i--)
        {
            // Destroys from the end and then empties the list, so no reference to a destroyed
            // panel stays in it.
            Destroy(_panels[i]);
        }
        _panels.Clear();
    }

    public void AddPanel(GameObject panel)
    {
        _panels.Add(panel);
    }

    public void EnterLevelMenu()
    {
        // Index 3 is the fourth panel. With fewer panels, nothing happens.
        _nextMenu = 3;
        if (_nextMenu < _menus.Length)
        {
			if(_anim!=null&&_anim.enabled)
				_anim.RotateAnimation(true);
            StartCoroutine(ToggleMenu());
        }
    }

    public void NextMenu()
    {
        _nextMenu = _currentMenu + 1;
        if (_nextMenu < _menus.Length)
        {
			if(_anim!=null&&_anim.enabled)
				_anim.RotateAnimation(true);
            StartCoroutine(ToggleMenu());
        }
    }
	public void RotateManiMenu(bool clockwise)
	{
        // Always targets panel 1, using the snap-then-turn rotation so the pivot ends at zero
        // rotation.
        _nextMenu = 1;
		
		if(_nextMenu>=0)
		{
			if(_anim!=null&&_anim.enabled)
				_anim.RotateMainMune(clockwise);
			StartCoroutine(ToggleMenu());
		}
	
	}

    public void PreviousMenu()
    {
        // From panel 0 the target is -1, so no rotation or switch happens.
        _nextMenu = _currentMenu - 1;
        if (_nextMenu >= 0)
        {
			if(_anim!=null&&_anim.enabled)
				_anim.RotateAnimation(false);
            StartCoroutine(ToggleMenu());
        }
    }

    IEnumerator ToggleMenu()
    {
		// The real-time wait lets the switch happen while timeScale is 0. _currentMenu changes
		// only after the wait, so a second call within that half second computes its target from
		// the old index.
		yield return StartCoroutine(GlobalVariable.WaitForRealSeconds(0.5f));
        _menus[_currentMenu].OnExit();
        _menus[_nextMenu].OnEnter();
        _currentMenu = _nextMenu;
        AudioManager.Instance.PlayAudio(Resources.Load("Sounds/interface") as AudioClip, AudioType.SOUND, null, false);
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    void PauseGame()
    {
        Time.timeScale = 0;
    }
    /// <summary>
    /// 恢复游戏
    /// </summary>
    void ResumeGame()
    {
        Time.timeScale = 1;
    }
}
