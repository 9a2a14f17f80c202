/*
 * Turns pointer or gaze hover into a timed selection. While the pointer stays on the object, the
 * slider grows by elapsed seconds and fires OnCompleteMethods once it reaches 1. Enter and exit
 * show or hide the background, swap the cursor material and play sounds. After touchAudio's length
 * has passed, PressAudio follows. OnJumpLevel looks up a scene by LevelID and switches to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ProgressBar;

public class VREventListener :MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public Slider _slider;          //进度条
    public Image _BgImage;          //背景
    public Utils.OnCompleteEvent OnCompleteMethods;             //进度条只要完成就触发的钩子
    public int LevelID;             //关卡ID   

    /// <summary>
    /// Set on enter and cleared on exit or jump; it gates the slider growth in Update.
    /// </summary>
    private bool m_Selected;

    public AudioClip touchAudio;
    public AudioClip removeAudio;
    public AudioClip PressAudio;

    private MenuManager _menuManager;


    /// <summary>
    /// DoPlay and Duration time the touch clip, so PressAudio starts once touchAudio's length has
    /// elapsed.
    /// </summary>
    private bool DoPlay;
    private float Duration;

    void Start()
    {
        _slider.value = 0;
        // The menu manager is found once here so that OnJumpLevel can disable it.
        _menuManager = FindObjectOfType<MenuManager>();
    }

    void Update()
    {
        if (m_Selected)
        {
            // Seconds are added, so on a 0-to-1 slider the bar fills after about one second of
            // hovering.
            _slider.value += Time.deltaTime;        //只要接触就一值变大

            if (_slider.value >= 1)
            {
                // This fires on every frame while still selected and at 1, not just once.
                // OnJumpLevel clears m_Selected, which stops the repeats.
                OnCompleteMethods.Invoke();         //只要等于1就执行
            }
        }

        if (DoPlay)
        {
            Duration += Time.deltaTime;
            // DoPlay is only set when touchAudio is assigned, so reading its length here follows
            // from that.
            if (Duration >= touchAudio.length)
            {
                DoPlay = false;
                Duration = 0;
                AudioManager.Instance.PlayAudio(PressAudio, AudioType.SOUND);
            }
        }

    }

    //进入执行方法
    public void OnPointerEnter(PointerEventData eventData)
    {
        m_Selected = true;
        _BgImage.gameObject.SetActive(true);    //显示区域背景图片
        InitGame initGame = GameObject.Find("Player").GetComponent<InitGame>();
        if (initGame != null)
        {
            // The material is loaded from Resources on every enter and exit.
            initGame.cursorGob.GetComponent<MeshRenderer>().material = Resources.Load("Materials/Focus2") as Material;         //改变光标的颜色
        }

        //进入做的动作
        if (touchAudio != null)
        {
            AudioManager.Instance.PlayAudio(touchAudio, AudioType.SOUND);

            DoPlay = true;
        }

    }

    //离开执行方法
    public void OnPointerExit(PointerEventData eventData)
    {
        m_Selected = false;
        // Resetting the slider makes the next hover start from zero.
        _slider.value = 0;
        _BgImage.gameObject.SetActive(false);
        InitGame initGame = GameObject.Find("Player").GetComponent<InitGame>();
        if (initGame != null)
        {
            initGame.cursorGob.GetComponent<MeshRenderer>().material = Resources.Load("Materials/Focus") as Material;          //更换回光标颜色
        }
        //离开做的动作
        if (removeAudio != null)
        {
            AudioManager.Instance.PlayAudio(removeAudio, AudioType.SOUND);
            // The pending press sound is cancelled only in this branch, that is, when a
            // removeAudio clip is set.
            DoPlay = false;
            Duration = 0;
        }
    }

    public void OnJumpLevel()
    {
        // These global flags are set before the lookup, so they stay set even when no scene item
        // matches LevelID.
        GlobalVariable.isSelectLevel = true;
        GlobalVariable.LevelAccount = false;
        m_Selected = false;

        SceneItem sceneItem = GlobalConfig._SceneData.GetItemByID(LevelID);
        if (sceneItem == null)
        {
            return;
        }

        GlobalVariable.GoSceneById(sceneItem._id);
        // The menu manager is disabled only after a scene was found and requested.
        _menuManager.enabled = false;
    }

}
