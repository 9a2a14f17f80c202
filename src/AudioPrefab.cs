/*
 * Drives one pooled sound object. Init reuses or adds an AudioSource, resolves the clip, sets up
 * 2D or 3D playback and starts it. After that, Update counts play time, keeps a 3D source on its
 * follow target and steps any volume fade. A non-looping sound that runs its length, or a fade
 * down to zero, ends in DestroyMySelf, which hands the component to AudioManager's cache instead
 * of destroying it. OnEnable and Reset clear per-use state so a cached instance can be configured
 * again and Init called anew.
 */
using UnityEngine;

public class AudioPrefab : MonoBehaviour
{
	public AudioType audioType;
	public string audioClipName;
	public bool loop;
	public bool isMute;
	public GameObject target;
	public float volum;
	public bool isTime;
	public float time;
	public bool is3D;
	public AudioClip clip;
	private AudioSource audioSource;
	public Vector3 targetPos = Vector3.zero;
	/// <summary>
	/// Custom rolloff, applied only to 3D sounds pinned at a fixed targetPos: full volume at the
	/// first key, 0.7 at the second.
	/// </summary>
	private AnimationCurve curve = new AnimationCurve (new Keyframe[] {
		new Keyframe (0, 1),
		new Keyframe (200.0f, 0.7f)
	});
	private float toVolume;
	private float fadeDirection;
	public bool isChangeByTime;
	public float changeTime;
	private float currentTime;
	private float dis;
	private float currentVolume;
	void OnEnable ()
	{
		// Clearing the fade flag and the play timer here keeps a reused instance from carrying on
		// a previous use's fade or ending early.
		isChangeByTime = false;
		time = 0;
	}

	// Use this for initialization
	void Start ()
	{

	}
    /// <summary>
    /// 初始化
    /// </summary>
	public  void Init ()
	{
		if (GetComponent<AudioSource> () != null) {
			audioSource = GetComponent<AudioSource> ();
		} else {
			audioSource = gameObject.AddComponent<AudioSource> ();
		}
		if (clip == null) {
			clip = Resources.Load (audioClipName) as AudioClip;
		}
		// If the field was empty and Resources has nothing under audioClipName, the object is
		// destroyed outright rather than cached.
		if (clip == null) {
			Destroy (gameObject);
			return;
		}
		time = 0;
		clip.name = audioClipName;
		transform.parent = AudioManager.Instance.transform;
		audioSource.minDistance = 0;
		audioSource.clip = clip;
		audioSource.loop = loop; 
		audioSource.mute = isMute;
		audioSource.maxDistance = 200;
		audioSource.spread = 360;
		audioSource.Play ();
		// Only non-looping sounds are timed; a looping one plays until something calls
		// DestroyMySelf or a fade reaches zero.
		if (!audioSource.loop) {
			isTime = true;
		} else {
			isTime = false;
		}
		audioSource.volume = volum;
		if (is3D) {
			audioSource.spatialBlend = 1;
            audioSource.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
			audioSource.rolloffMode = AudioRolloffMode.Custom;
			// A zero targetPos means follow target: its position is copied now and again every
			// Update. Any other value pins the sound there and applies the custom rolloff curve.
			if (targetPos == Vector3.zero) {
				transform.position = target.transform.position;
			} else {
				transform.position = targetPos;
				audioSource.SetCustomCurve (AudioSourceCurveType.CustomRolloff, curve);
			}
		} else {
			audioSource.spatialBlend = 0;
			audioSource.volume = volum;
		}

	}
    /// <summary>
    /// 销毁
    /// </summary>
	public void DestroyMySelf ()
	{
		// Unity's object test is false once the GameObject has been destroyed, so a destroyed
		// instance is not cached.
		if (gameObject) {
			AudioManager.Instance.Cache (this);
		}

	}
    /// <summary>
    /// 静音
    /// </summary>
	public void Mute ()
	{
		// The flag is stored even before Init, which copies isMute onto the AudioSource it sets
		// up.
		isMute = true;
		if (audioSource != null) {
			audioSource.mute = true;
		}

	}

    /// <summary>
    /// 开启
    /// </summary>
	public void Open ()
	{
		isMute = false;
		if (audioSource != null) {
			audioSource.mute = false;
		} 
	}

    /// <summary>
    /// 暂停
    /// </summary>
	public void Pause ()
	{
		if (audioSource != null) {
			audioSource.Pause ();
		}
	}

    /// <summary>
    /// 回复
    /// </summary>
	public void Resume ()
	{
		if (audioSource != null) {
			if (!audioSource.isPlaying) {
				audioSource.Play ();
			}
		}
	}
    /// <summary>
    /// 音频组件的重置
    /// </summary>
	public void Reset ()
	{
		// Unity also calls a method named Reset in the editor when the component is added or
		// reset; at run time it restores the defaults a cached instance needs before reuse.
		isChangeByTime = false;
		audioType = AudioType.SOUND;
		loop = false;
		isMute = false;
		target = null;
		volum = 1;
		is3D = false;
		targetPos = Vector3.zero;

	}

	// Update is called once per frame
	void Update ()
	{
		if (isTime) {
			time += Time.deltaTime;
			if (time >= clip.length) {
				DestroyMySelf ();
			}
		}
		if (is3D) {
			if (targetPos == Vector3.zero) {
				if (target != null) {
					transform.position = target.transform.position;
				}
			}
		}
		if (isChangeByTime) {
			currentTime += Time.deltaTime;
			// per runs from 0 at the start of the fade to 1 after changeTime seconds. volum keeps
			// the starting volume until the fade ends, so each frame is computed from the start
			// rather than stepped. Example: volum 1 and VolumeDownByTime(2) give dis 1; the volume
			// is 0.75 after 0.5 s and reaches 0 at 2 s, which ends the fade and caches the sound.
			float per = currentTime / changeTime;
			if (fadeDirection > 0) {
                currentVolume = volum + dis  * per;
				if (currentVolume >= toVolume) {
					isChangeByTime = false;
					volum = toVolume;
				}
			} else if (fadeDirection < 0) {
                currentVolume = volum-dis * per;
				if (currentVolume <= toVolume) {
					isChangeByTime = false;
					volum = toVolume;
					if (toVolume == 0) {
						DestroyMySelf ();

					}
				}
			}
			// Written only while a fade runs; otherwise the volume set in Init stands.
			audioSource.volume = currentVolume;
		}

	}
    /// <summary>
    /// 渐减声音
    /// </summary>
    /// <param name="time">渐变时间</param>
    /// <param name="volumePer">声音大小</param>
	public void VolumeDownByTime (float time,float volumePer=0)
	{
		fadeDirection = -1;
		isChangeByTime = true;
		toVolume = volumePer;
		// dis is the positive distance to travel; Update subtracts it, scaled by the elapsed
		// fraction, from the starting volum.
		dis = volum - volumePer;
		changeTime = time;
		currentTime = 0;

	}
    /// <summary>
    ///  渐增声音
    /// </summary>
    /// <param name="time">渐变时间</param>
    /// <param name="volumePer">声音大小</param>
	public void VolumeUpByTime (float time,float volumePer=1)
	{
		fadeDirection = 1;
		isChangeByTime = true;
		toVolume = volumePer;
		// Example: from volum 0.2 with the default target 1 over 4 s, dis is 0.8 and the volume is
		// 0.6 after 2 s.
		dis = volumePer - volum;
		changeTime = time;
		currentTime = 0;
	}
}
