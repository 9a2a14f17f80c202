/*
 * Holds game-wide static state: scene id, scores, camera and effect references, pause and flow
 * flags, and audio handles. It also holds the static routines that move the game between levels,
 * restarts and the main menu. Most flows turn canOpenpause off, clear NPCs through
 * MyNPCController, and reset weapon, hp and score on DemoPlayerController. They then end in
 * LoadNewScene, often as the callback of a fade started by PlayScreenEffect. SceneID drives
 * currentSceneItem, so it has to be set before scene data is read. Audio handles are kept here so
 * each new play can replace the previous sound.
 */
using UnityEngine;
using System.Collections;

public class GlobalVariable
{
    //总血量
    public const int totalBlood = 10;
    
    public static int SceneID = 1;
    public static int blood = totalBlood;
    public static GameObject OVRCameraGob;//脚本初始化统一摄像机
    public static ParticleSystem passEffect;//过关特效
    public static ParticleSystem yunshiEffect;
    public static GameObject selfGob;
    /// <summary>
    /// score belongs to the current level. foreScore accumulates it in GoNextScene and is zeroed in
    /// GoMainMenu.
    /// </summary>
    public static int score;
    public static int foreScore;
	//最外层全局变量
    public static Vector3 deliveryPoint;
    public static Quaternion deliveryQua;
    public static InitGame initGame;
    public static GameLevelScene gameLevelScene;

    public static int destroyedPlane;

    public static bool isPlayPassEffect;
    public static bool isLastScene;
    public static bool canOpenpause;
    public static bool isSelectLevel;
    public static bool LevelAccount; //是否跳过场景统计
    public static bool isSpace01;
    public static string SceneName;

    public static bool isGoMain;

    public static bool isRest;

    /// <summary>
    /// Needs OVRCameraGob, deliveryPoint and deliveryQua assigned beforehand. It also resets the
    /// attack tag to identity rotation.
    /// </summary>
    public static void SetCamera()
    {
        //玩家摄像机位置初始化
        OVRCameraGob.transform.position = deliveryPoint;
        OVRCameraGob.transform.rotation = deliveryQua;
        //箭靶瞄准z轴初始化
        DemoPlayerController.instance.attackTag.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// 根据场景找到分数配置并加载
    /// </summary>
    public static SceneItem currentSceneItem
    {
        get
        {
            // Looked up on every read with no caching, so the result always follows the current
            // SceneID.
            return GlobalConfig._SceneData.GetItemByID(SceneID);
        }
    }

    /// <summary>
    /// A positive fade first hides the cached pool objects and sets transparencyToBlack. The fade
    /// object is parented to the main camera one unit ahead, and the callback is stored on its
    /// action field.
    /// </summary>
    public static void PlayScreenEffect(float duration, bool isPositive, System.Action callback = null)
    {
        if (isPositive)
        {
            DemoCachePool.instance.HideAll();
        }
        canOpenpause = false;

        GameObject gob = MonoBehaviour.Instantiate(ResourcesFactory.Instance.GetUIResources("ScreenLoad"));
        gob.transform.parent = Camera.main.transform;
        gob.transform.localPosition = new Vector3(0f,0f,1f);

        UIScreenLoad scleenLoad = gob.GetComponent<UIScreenLoad>();
        scleenLoad.duration = duration;
        scleenLoad.transparencyToBlack = isPositive;
        scleenLoad.action = callback;

    }

    //用于生成GameManager
    public static void CreatGameManager()
    {
        canOpenpause = true;

        //必须为空
        GameObject gob = GameObject.Find("_MenuManager");
        if (gob == null)
        {
            gob = Object.Instantiate(ResourcesFactory.Instance.GetUIResources("_MenuManager"));
            MenuManager menuManager = gob.GetComponent<MenuManager>();
            gob.name = "_MenuManager";

            //场景管理器
            GameObject goSceneManager = Object.Instantiate(ResourcesFactory.Instance.GetUIResources("_SceneManager"));
            goSceneManager.name = "_SceneManager";
            //提交数据并创建管理器
            GameLevelScene level = goSceneManager.GetComponent<GameLevelScene>();
            // Links the scene manager to the new menu manager and keeps it in gameLevelScene,
            // which ReStart and GoMainMenu rely on.
            level._menuManager = menuManager;
            gameLevelScene = level;
        }
    }
    
    //加载场景 
    public static void LoadScene()
    {
        //先清除场景中的怪物，确保不会报错
        if (MyNPCController.instance != null)
        {
            MyNPCController.instance.Clear();
        }
        canOpenpause = false;
        SceneName = currentSceneItem.scenePrefab;
        LoadNewScene();
    }
    //加载初始场景
    public static void LoadInitScene()
    {
        // SceneID 0 marks the initial scene. LoadNextLogic then moves it to 1 instead of entering
        // Fight.
        SceneID = 0;
        canOpenpause = false;
        DemoCachePool.instance.GetCacheObjByName(string.Empty);
        
        TweenPosition tp = DemoPlayer.Instance.GetComponent<TweenPosition>();
        if (tp != null)
        {
            tp.enabled = false;
        }
        // The tween is disabled first so it cannot move the player away from z = 3 after
        // placement.
        DemoPlayer.Instance.transform.position = new Vector3(0, 0, 3f);
        SceneName = "space_01";
        LoadNewScene();
    }

    //发射平台触发进入过场景的流程
    public static void LoadNewScene()
    {
        if (yunshiEffect != null)
        {
            yunshiEffect.gameObject.SetActive(false);
        }

        Application.LoadLevel("space_08");
    }

    public static void LoadNextLogic()
    {
        // Coming from the initial scene (SceneID 0), only the id advances. Any other id enters the
        // Fight state. Both paths reactivate selfGob.
        if (SceneID != 0)
        {
            StateManager.StateTransition(GameStage.Fight);
        }
        else
        {
            SceneID = 1;
        }
        selfGob.SetActive(true);
    }

    public static void StopFight()
    {
        if (initGame != null)
        {
            initGame.GameState(false);
        }
        DemoPlayerController.instance.isAttack = false;
    }
    /// <summary>
    /// Unlike StopFight, attacking is enabled only when the state machine is already in Fight.
    /// </summary>
    public static void StartFight()
    {
        if (initGame != null)
        {
            initGame.GameState(true);
        }
        if (StateManager.currentGameState == GameStage.Fight)
        {
            DemoPlayerController.instance.isAttack = true;
        }
    }

    //播放过场特效和音乐
    public static void PlayPassEffectAndSound()
    {
        // The effect object is activated before Play. The handle returned for the pass sound is
        // kept so StopPassEffectAndSound can fade it later.
        canOpenpause = false;
        //播放过关音乐   
        AudioManager.Instance.StopSound("Sounds/GaltanoSounds", 1f);
        passEffect.gameObject.SetActive(true);
        passEffect.Play();
        passAudio = AudioManager.Instance.Play2DSound("Sounds/through_01", false, false);
        //背景音乐减弱
        if (bgMusic)
        {
            bgMusic.VolumeDownByTime(1f, 0f);
        }
    }    
    //停止播放过场特效和音乐
    public static void StopPassEffectAndSound()
    {
        //停止过场，初始化值
        passEffect.Stop();
        passEffect.gameObject.SetActive(false);
        if(passAudio != null)
        {
            passAudio.VolumeDownByTime(1f, 0f);  
        }
    }

    public static AudioPrefab passAudio;
    private static AudioPrefab bgMusic;
    private static AudioPrefab fireSound;

    public static void PlayBgMusic(string name)
    {
        // The previous music is destroyed first so only one background track plays. The name is
        // prefixed with Sounds/.
        if (bgMusic)
        { 
            bgMusic.DestroyMySelf(); 
        }
        bgMusic = AudioManager.Instance.PlayBgMusic("Sounds/" + name);
    }
    public static void DestoryBgMusic()
    {
        // Stops the manager's current music but leaves the bgMusic field set.
        if (bgMusic)
        {
            AudioManager.Instance.StopCurrentMusic();
        }
    }

    public static void PlayfireSound(string name)
    {
        // Same replace pattern as the music: the old fire sound's object is destroyed before a new
        // one is attached to the main camera.
        if (fireSound)
        {
            GameObject.Destroy(fireSound.gameObject);
        }

        fireSound = AudioManager.Instance.PlayAudio("Sounds/" + name, false, AudioType.SOUND, Camera.main.gameObject, true, 1f, true);
    }

    //对副本游戏内容的缩短时间操作（不受时间缩小影响）
    public static IEnumerator WaitForRealSeconds(float delay)
    {
        // Uses realtimeSinceStartup, so Time.timeScale has no effect. A 2-second delay at
        // timeScale 0 still ends after 2 real seconds. It yields once per frame and must be run as
        // a coroutine.
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + delay)
            yield return null;
    }
    
    //停止射击音效
    public static void StopFireSound()
    {
        if (fireSound)
        {
            GameObject.Destroy(fireSound.gameObject);
        }  
    }

    //任务重来
    public static void ReStart()
    {
        //通关记分面板归0
        gameLevelScene.Restart();

        StopFireSound();

        // The self object stays hidden while weapon, hp, score and NPCs are reset.
        selfGob.SetActive(false);
        WeaponController.UnLoadCurrentWeapon();
        DemoPlayerController.instance.InitWeapon();
        DemoPlayerController.instance.ResetHp();
        DemoPlayerController.instance.ResetScore();
        //数据清理
        if (MyNPCController.instance != null)
        {
            MyNPCController.instance.Clear();
        }
        // Dying in Fight reloads the same level behind a 2-second fade. Any other state loads
        // space_01 asynchronously and returns to Appear.
        if (StateManager.currentGameState == GameStage.Fight)
        {
            //死亡重新战斗
            isRest = true;
            DemoEnemyArrowController.instance.ClearArrow();
            DemoPlayerController.instance.isAttack = false;

            StopPassEffectAndSound();
            // The scene item for the current SceneID supplies both the music to stop and the
            // prefab name to reload.
            SceneItem sceneItem = GlobalConfig._SceneData.GetItemByID(SceneID);
            AudioManager.Instance.StopSound("Sounds/" + sceneItem.bgMusic, 2f);
            SceneName = sceneItem.scenePrefab;
            PlayScreenEffect(2f, true, LoadNewScene);
        }
        else
        {
            //其余状态从新加载场景
            Application.LoadLevelAsync("space_01");
            StateManager.StateTransition(GameStage.Appear);
            
            selfGob.SetActive(true);
        }

    }

    //停止开枪
    public static void StopFire()
    {
        //初始化槽条
        DemoPlayerController.instance.selfUI.Reset();
        // Resets the slot bar, stops the gun shake and attacking, then destroys any running fire
        // sound.
        DemoPlayerController.instance.StopShakeGun();
        //射击等状态初始化
        DemoPlayerController.instance.isAttack = false;
        if (fireSound)
        {
            GameObject.Destroy(fireSound.gameObject);
        }
    }

    //下一关
    public static void GoNextScene()
    {
        canOpenpause = false;
        //清除所有怪物
        if (MyNPCController.instance != null)
        {
            MyNPCController.instance.Clear();
        }
        //临时分数叠加
        foreScore += score;
        DemoPlayerController.instance.ResetScore();
        DemoPlayerController.instance.ShowScore(false);

        //初始化武器与血量
        WeaponController.UnLoadCurrentWeapon();
        DemoPlayerController.instance.InitWeapon();
        DemoPlayerController.instance.ResetHp();

        StateManager.StateTransition(GameStage.Fly);
    }
    //回到主界面
    public static void GoMainMenu()
    {
        //回首页屏蔽触发门
        isGoMain = true;
        canOpenpause = false;
        //数据初始化
        SceneName = "space_06";
        Resources.UnloadUnusedAssets();

        StateManager.StateTransition(GameStage.StartGame);
        if (MyNPCController.instance != null)
        {
            MyNPCController.instance.Clear();
        }

        selfGob.SetActive(false);
        //停止过关音效与特效
        GlobalVariable.StopPassEffectAndSound();
        //跳关初始数据为否
        isLastScene = false;
        TimerManagerTest.Clear();

        DemoPlayerController.instance.ResetScore();
        //初始化武器与血量
        WeaponController.UnLoadCurrentWeapon();
        DemoPlayerController.instance.InitWeapon();
        DemoPlayerController.instance.ResetHp();
        //清除累计分数
        foreScore = 0;
        // SceneID 0 makes the next LoadNextLogic treat entry as coming from the initial scene.
        SceneID = 0;
        gameLevelScene.DestroySelf();
        if (fireSound)
        {
            GameObject.Destroy(fireSound.gameObject);
        }
       
        DemoPlayerController.instance.isAttack = false;
        //添加淡出淡入
        GlobalVariable.PlayScreenEffect(3f, true, LoadNewScene);
    }

    //返回任务选择界面
    public static void GoSceneById(int sceneId)
    {
       
        AudioManager.Instance.StopSound("Sounds/GaltanoSounds", 2f);
        //初始化拉弓逻辑（游戏会有两条线）
        if (initGame != null)
        {
            initGame.OpenGame(true);
        }

        //屏蔽新手提示
        DemoPlayerController.instance.HideTutorials();

        // Without a camera object, this returns after the sound, game and tutorial steps, and no
        // scene change starts.
        if (OVRCameraGob == null)
        {
            return; 
        }

        // The self object is attached to the main camera with identity rotation and hidden before
        // the player is moved to the origin.
        selfGob.transform.parent = Camera.main.transform;
        selfGob.transform.rotation = Quaternion.identity;
        selfGob.SetActive(false);
        //设置摄像机位置
        DemoPlayer.Instance.transform.position = Vector3.zero;
        DemoPlayer.Instance.transform.rotation = Quaternion.identity;
         
        // Set before reading currentSceneItem, which looks up by SceneID.
        SceneID = sceneId;
        SceneName = currentSceneItem.scenePrefab;
        // The 3-second fade hands off to LoadSceneById, which disables the tween so the zeroed
        // player position holds.
        PlayScreenEffect(3f, true, LoadSceneById);
    }

    public static void LoadSceneById()
    {
        canOpenpause = false;
        TweenPosition tp = DemoPlayer.Instance.GetComponent<TweenPosition>();
        if (tp != null)
        {
            tp.enabled = false;
        }
        
        LoadNewScene();        
    }
}
