using UnityEngine;

/// <summary>
/// Plays its audioClip through AudioManager when the event chosen by trigger happens: start, a
/// delay after start, enable, a Player-tagged collider entering its trigger, or the hover, press,
/// release and click messages it receives. OnDisable stops the clip for the enable trigger, and
/// OnDestroy cancels a pending delayed play.
/// </summary>
public class MySoundPlay : MonoBehaviour
{

	public enum Trigger
	{
		OnStart,
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDelay,
		OnEnable,
		OnTrigerIn
	}

	public GameObject followTarget;
	[RangeAttribute (0, 1)]
	public float volume = 1f;
	public bool isLoop;
	public bool isUnique = false;
	public AudioType tag = AudioType.SOUND;
	public AudioClip audioClip;
	public Trigger trigger;
    public float delay;
    void OnHover(bool isOver)
	{
		// Messages sent with SendMessage still reach disabled components, so the handlers check
		// enabled themselves.
		if (!enabled)
			return;
		if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))
		{
			PlayEffect(); 
		}
	}
	void OnEnable()
	{
		if (!enabled)
			return;
		if (trigger == Trigger.OnEnable)
		{
			PlayEffect();

		}
	}
	void OnPress(bool isPressed)
	{
		if (!enabled)
			return;
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
		{
			PlayEffect();
		}
	}
	void OnClick() 
	{
		if (!enabled)
			return;
		if (trigger == Trigger.OnClick)
			PlayEffect();
	}

	void Start()
	{
		if (!enabled)
			return;
		if (trigger == Trigger.OnStart)
		{
			PlayEffect();
		}else if(enabled && trigger == Trigger.OnDelay){
			// Cancelling any pending call first leaves only one delayed play scheduled.
			if (IsInvoking ("PlayEffect")) {
				CancelInvoke("PlayEffect");
			}
			Invoke("PlayEffect", delay);
		}
	}
	void PlayEffect(){
		AudioManager.Instance.PlayAudio (audioClip, tag, followTarget, isUnique, volume, isLoop);
	}
    void OnDisable()
    {
        if(trigger==Trigger.OnEnable)
        {
            AudioManager.Instance.StopEffect(audioClip);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag=="Player" && trigger == Trigger.OnTrigerIn)
        {
            PlayEffect();
        }
    }
	void OnDestroy(){
		if (IsInvoking ("PlayEffect")) {
			CancelInvoke("PlayEffect");
		}
	}
}
