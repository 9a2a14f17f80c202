/*
 * Drives a gaze-fill button. While the pointer rests on the object, Update steps the attached
 * ProgressBarBehaviour up by 4 at intervals, and leaving resets it to zero. Enter and exit also
 * toggle the FillerBg highlight, swap the Player cursor material and play touch or remove sounds,
 * with the press sound queued to follow the touch sound. SetValue locks the bar full and ignores
 * later enters until the object is re-enabled. Awake needs a main camera and an object named
 * EventSystem, and adds the raycaster and input modules that deliver the pointer callbacks.
 */
using DG.Tweening;
using HTC.UnityPlugin.Vive;
using Invector;
using Invector.vCharacterController;
using ProgressBar;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;


[RequireComponent(typeof(ProgressBarBehaviour))]
public class VRProgressBar : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// True while the pointer is over the object; Update reads it every frame to grow or clear the
    /// bar.
    /// </summary>
    [SerializeField] private bool m_Selected;
    public float m_IncreaseTime = 0.2f;
    public Sprite m_ActiveSprite;
    public Sprite m_InactiveSprite;
    private GameObject m_HighlightBg;
    private Image m_Background;
    private ProgressBarBehaviour m_ProessBar;
    private float m_Timer;
    public AudioClip touchAudio;
    public AudioClip removeAudio;
    public AudioClip PressAudio;
    public AudioType tag = AudioType.SOUND;

    [Range(0f, 1f)]
    public float volume = 1.0f;

    /// <summary>
    /// DoPlay and times form a one-shot delay: set on enter, counted in Update, and PressAudio
    /// plays once times reaches the touch clip length.
    /// </summary>
    private bool DoPlay = false;
    private float times = 0.0f;

    /// <summary>
    /// Set by SetValue to keep the bar locked; only OnEnable clears it.
    /// </summary>
    private bool isEnd = false;

    private void Awake()
    {
        //用于检测射线类碰撞器，只有加上该组件才能与UI交互
        GameObject main = Camera.main.gameObject;
        if (main.GetComponent<PhysicsRaycaster>() == null)
        {
            main.AddComponent<PhysicsRaycaster>();
        }
        GameObject eventSystem = GameObject.Find("EventSystem");
        if (eventSystem.GetComponent<GazeInputModule>() == null)
        {
            eventSystem.AddComponent<GazeInputModule>();
        }

        if (eventSystem.GetComponent<TouchInputModule>() == null)
        {
            eventSystem.AddComponent<TouchInputModule>();
        }

        Transform fillerBg = transform.Find("FillerBg");
        m_HighlightBg = fillerBg != null ? fillerBg.gameObject : null;
        if (m_HighlightBg == null)
        {
            Debug.LogWarning("FillerBg not found");
        }

        m_Background = GetComponent<Image>();
        if (m_Background == null)
        {
            Debug.LogWarning("Bg not found");
        }

        m_ProessBar = GetComponent<ProgressBarBehaviour>();
    }

    void OnEnable()
    {
        isEnd = false;
        OnSelected(false);
    }

    private void Update()
    {
        if (m_Selected)
        {
            // Unscaled time keeps the bar filling while Time.timeScale is zero. With the default
            // 0.2, the value rises by 4 on the first frame past 0.2 s and the timer restarts at
            // zero, so each step takes slightly more than 0.2 s.
            m_Timer += Time.unscaledDeltaTime;

            if (m_Timer > (m_IncreaseTime))
            {
                m_ProessBar.IncrementValue(4);
                m_Timer = 0f;
            }
        }
        else
        {
            m_Timer = 0f;
            // Cleared on every unselected frame, so a gaze that leaves early loses all progress.
            m_ProessBar.Value = 0;
        }

        if (DoPlay == true)
        {
            // Scaled time here, unlike the fill timer, so pausing also holds back the press sound.
            times += Time.deltaTime;
            if (times >= touchAudio.length)
            { 
                DoPlay = false;
                times = 0.0f;
                AudioManager.Instance.PlayAudio(PressAudio, AudioType.SOUND, null, false, volume, false);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {

        if (isEnd)
        {
            return;
        }
        OnSelected(true);
        InitGame initgame = GameObject.Find("Player").GetComponent<InitGame>();
        if (initgame != null)
        {
            initgame.cursorGob.GetComponent<MeshRenderer>().material = Resources.Load("Materials/Focus2") as Material;
        }
        if (touchAudio != null)
        {
            AudioManager.Instance.PlayAudio(touchAudio, AudioType.SOUND , null, false, 1.0f, false);
            DoPlay = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnSelected(false);

        InitGame initgame = GameObject.Find("Player").GetComponent<InitGame>();
        if (initgame != null)
        {
            initgame.cursorGob.GetComponent<MeshRenderer>().material = Resources.Load("Materials/Focus") as Material;
        }
        if (removeAudio != null)
        {
            AudioManager.Instance.PlayAudio(removeAudio, AudioType.SOUND , null, false, 1.0f, false);
            // The pending press sound is cancelled only here, that is, only when removeAudio is
            // assigned.
            DoPlay = false;
            times = 0.0f;
        }
    }

    public void TurnOn()
    {
        m_Background.sprite = m_ActiveSprite;
    }

    public void TurnOff()
    {
        m_Background.sprite = m_InactiveSprite;
    }

    public void Reset()
    {
        m_ProessBar.Value = 0f;
        m_ProessBar.SetFillerSize(0f);
    }

    private void OnSelected(bool selected)
    {
        m_Selected = selected;

        if (m_HighlightBg != null)
            m_HighlightBg.SetActive(selected);
    }

    public void SetValue()
    {
        // From now on OnPointerEnter returns early until OnEnable clears isEnd.
        isEnd = true;
        m_Selected = false;
        m_ProessBar.SetFillerSize(1.0f);
    }
}
