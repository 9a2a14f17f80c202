/*
 * Plays touchAudio when the pointer enters and removeAudio when it leaves. If the pointer stays
 * for the full length of touchAudio, Update then plays PressAudio once at the configured volume.
 * Entering starts the timer and leaving stops it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class SoundPlayer : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public AudioClip touchAudio;
    public AudioClip removeAudio;
    public AudioClip PressAudio;

    //指示音频类型，默认为SOUND音频
    public AudioType tag = AudioType.SOUND;
    //音量，范围从0.0到1.0
    [Range(0f,1.0f)]
     public float volume = 1f;
    bool DoPlay;
    float times;
	// Use this for initialization
	void Start () {
	        
	}
	
	// Update is called once per frame
	void Update () {
        if (DoPlay)
        {
            times += Time.deltaTime;
            // touchAudio must be assigned; its length in seconds is the hover time needed before
            // PressAudio plays.
            if (times >= touchAudio.length)
            {
                DoPlay = false;
                times = 0;
                AudioManager.Instance.PlayAudio(PressAudio,AudioType.SOUND,null,false,volume,false);
            }
        }

	}

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The enter and exit sounds always play at volume 1.0; only PressAudio uses the volume
        // field.
        AudioManager.Instance.PlayAudio(touchAudio,AudioType.SOUND,null,false,1.0f,false) ;
        DoPlay = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        AudioManager.Instance.PlayAudio(removeAudio,AudioType.SOUND,null,false,1.0f,false);
        DoPlay = false;
    }
}
