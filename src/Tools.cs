/*
 * Plays game audio through AudioPrefab objects parented under one manager object, reusing finished
 * ones through a pool of queues keyed by clip name. Each play method takes a pooled instance for
 * the name, or creates one through MonoInstancePool, then sets its type, its mute flag from
 * PlayerPrefs, looping, volume and target, and calls Init last. Cache deactivates an instance and
 * enqueues it under its audioClipName, and GetCacheByName dequeues from there. Bulk operations
 * such as mute, open, pause and stop find instances by scanning the manager's children and
 * filtering on audio type, clip name or object name.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// The type decides which PlayerPrefs mute key an instance reads and which bulk operations reach
/// it.
/// </summary>
public enum AudioType
{
    MUSIC,
    SOUND,
}

public class AudioManager : MonoBehaviour {

	AudioListener _mListener;
	
	/// <summary>
	/// Pool of parked instances keyed by audioClipName; Cache fills it and GetCacheByName drains
	/// it.
	/// </summary>
	Dictionary<string, Queue<AudioPrefab>> aclips = new Dictionary<string,Queue<AudioPrefab>>();
	private GameObject targetObj;
	private static AudioManager instance;
	/// <summary>
	/// Instances played with isFire set, kept so ClearFireClip can recycle them together; entries
	/// stay until ClearFireClip empties the list.
	/// </summary>
	List<AudioPrefab> fireSoundList = new List<AudioPrefab>();
	
    public static AudioManager Instance
	{
		get
		{
			if(instance == null)
			{
				// Created on first access; OnDestroy sets instance back to null, so the next
				// access creates a new manager.
				instance = MonoInstancePool.getInstance<AudioManager>(true,"_AudioManager");
				if(instance.mListener==null)
				{
				}
			}
			return instance;
		}
	}
	/// <summary>
	/// 判断声音是否静音
	/// </summary>
	/// <value><c>true</c> if is mute music; otherwise, <c>false</c>.</value>
	public static bool isMuteMusic {
		get {
			
			// PlayerPrefs.GetInt returns 0 for a missing key, so an unset preference counts as not
			// muted.
			return PlayerPrefs.GetInt("MuteMusic")==1;
		}
	
	}
	
	
	public static bool isMuteSound {
		get {
			return PlayerPrefs.GetInt("MuteSound")==1;
		}
	}
	
	public AudioListener mListener { 
		get {
			if( _mListener==null)
			{
				// Cached after the first lookup; a destroyed listener compares equal to null in
				// Unity, which triggers a fresh lookup on the main camera.
				_mListener=Camera.main.gameObject.GetComponent<AudioListener>();
			} 
			return _mListener;
		}
	}
	void Start () {
		name="__AudioManager";
        // Pre-warms the pool: each call parks one inactive instance, so the first play of these
        // paths reuses it instead of creating one.
        CacheSound("Sounds/Space01");
        CacheSound("Sounds/music_01");
        CacheSound("Sounds/music_02");
        CacheSound("Sounds/music_03");
	}
	/// <summary>
	/// 切换场景时如果有正在播放的声音自动回收
	/// </summary>
	public void CloseAll()
	{ 
		// Cache only deactivates, so the child count stays fixed during the loop; the activeSelf
		// check keeps already parked instances from being enqueued again.
		int childCount = transform.childCount;
		for(int i=0;i<childCount;i++)
		{
			GameObject obj = transform.GetChild(i).gameObject;
			if(obj.activeSelf)
			{
				AudioPrefab audioPrefab = obj.GetComponent<AudioPrefab>();
				if(audioPrefab!=null)
				{
					Cache(audioPrefab);
				}
			}
		}
	}
	public void CacheSound(string audioName)
	{
		AudioPrefab audioPrefab = MonoInstancePool.CreateNewInstance<AudioPrefab>(false,audioName);
		audioPrefab.transform.parent = this.transform;
		audioPrefab.audioType = AudioType.SOUND;
		audioPrefab.audioClipName = audioName;
		audioPrefab.isMute = true;
		audioPrefab.loop = false;
		audioPrefab.clip = Resources.Load(audioName) as AudioClip;
		audioPrefab.volum = 1.0f;
		// The new instance ends up inactive in the queue for audioName, with its clip already
		// loaded from Resources.
		Cache(audioPrefab);
	}
	
	public AudioPrefab PlayAudio(string audioName ,bool isFire=false,AudioType type=AudioType.SOUND,GameObject target=null,bool isUnique=false,float volum=1,bool loop=false)
	{
		AudioPrefab result =null;
		if(audioName == string.Empty) return null;
		// GetComponentsInChildren without arguments returns only active children, so parked
		// instances never block a new play; any playing SOUND whose clip name equals audioName
		// makes the call return null.
		if(isUnique)
		{
			AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
			foreach(AudioPrefab ap in audios)
			{
				if(ap.audioType == AudioType.SOUND&&ap.clip!=null&&ap.clip.name == audioName)
				{
					return null;
				}
			}
		}
		AudioPrefab ap2 = GetCacheByName(audioName);
		if(ap2==null)
			ap2 = MonoInstancePool.CreateNewInstance<AudioPrefab>(false,audioName);
		else
			ap2.gameObject.SetActive(true);
		
		// Volume comes from the sound table using the segment after the first '/': for
		// "Sounds/music_01" it looks up "music_01". Without a '/', the volum argument is used; if
		// the table has no entry, volum keeps whatever the instance already held.
		string[] audions=audioName.Split(new char[]{'/'});
		if(audions !=null && audions.Length>1)
		{
			SoundItem si = GlobalConfig._SoundData.GetItemByName(audions[1]);
			if(si!=null)
			{
				ap2.volum = si.volume;
			}
		}
		else
		{
			ap2.volum=volum;
		}
		
		ap2.audioType = type;
		ap2.audioClipName = audioName;
		// Music and sound are muted independently according to their own PlayerPrefs keys.
		ap2.isMute = type==AudioType.MUSIC?isMuteMusic:isMuteSound;
		ap2.loop =loop;
		ap2.is3D = true;
        result = ap2;
		// Without a target, the instance is bound to the listener's GameObject.
		if(target == null)
		{
			
			ap2.target = mListener.gameObject;
		}
		else
		{
			ap2.target = target;
		}
        // Cleared because a reused instance may still hold a position from the positional
        // overload.
        ap2.targetPos = Vector3.zero;
		if(isFire)
		{
			fireSoundList.Add(ap2);
		}
		// Init runs after every field is set, so it sees this call's values rather than those from
		// earlier use.
		ap2.Init();
        return result;
	}
    /// <summary>
    /// 播放指定位置的声音
    /// </summary>
    /// <param name="audioName"></param>
    /// <param name="pos"></param>
    public void PlayAudio(string audioName, Vector3 pos) {
        // Unlike the overload above, this one sets no target, uses targetPos for placement and
        // returns nothing.
        if (audioName == string.Empty) return;
        AudioPrefab ap2 = GetCacheByName(audioName);
        if (ap2 == null)
            ap2 = MonoInstancePool.CreateNewInstance<AudioPrefab>(false, audioName);
        else
            ap2.gameObject.SetActive(true);
        ap2.audioType = AudioType.SOUND;
        ap2.audioClipName = audioName;
        ap2.isMute = isMuteSound;
        ap2.loop = false;

        string[] audions = audioName.Split(new char[] { '/' });
        if (audions != null && audions.Length > 1)
        {
            SoundItem si = GlobalConfig._SoundData.GetItemByName(audions[1]);
            if (si != null)
            {
                ap2.volum = si.volume;
            }
        }
        else
        {
            ap2.volum = 1;
        }
        ap2.targetPos = pos;
        ap2.is3D = true;
        ap2.Init();
    } 
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="audioName"></param>
    public AudioPrefab PlayBgMusic(string audioName) {
        // Background music loops and is 2D; a missing table entry falls back to volume 1 here.
        // Music that is already playing is not stopped; StopCurrentMusic does that.
        if (audioName == string.Empty) return null;
        AudioPrefab ap2 = GetCacheByName(audioName);
        if (ap2 == null)
            ap2 = MonoInstancePool.CreateNewInstance<AudioPrefab>(false, audioName);
        else
            ap2.gameObject.SetActive(true);
        ap2.audioType = AudioType.MUSIC;
        ap2.audioClipName = audioName;
        ap2.isMute = isMuteMusic;
        ap2.loop = true;

        string[] audions = audioName.Split(new char[] { '/' });
        if (audions != null && audions.Length > 1)
        {
            SoundItem si = GlobalConfig._SoundData.GetItemByName(audions[1]);
            if (si != null)
            {
                ap2.volum = si.volume;
            }
            else
            {
                ap2.volum = 1;
            }
        }
        else
        {
            ap2.volum = 1;
        }
        ap2.is3D = false;
        ap2.Init();
        return ap2;
    }
    /// <summary>
    /// 播放2D音效
    /// </summary>
    /// <param name="audioName"></param>
	public AudioPrefab Play2DSound(string audioName,bool isLoop=false,bool isUnique=false)
	{
		if(audioName == string.Empty) return null ;
		// Same uniqueness rule as in PlayAudio: an active SOUND with a matching clip name cancels
		// the call.
		if(isUnique)
		{
			AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
			foreach(AudioPrefab ap in audios)
			{
				if(ap.audioType == AudioType.SOUND&&ap.clip!=null&&ap.clip.name == audioName)
				{
					return null;
				}
			}
		}
		
		AudioPrefab ap2 = GetCacheByName(audioName);
		if(ap2==null)
			ap2 = MonoInstancePool.CreateNewInstance<AudioPrefab>(false,audioName);
		else
			ap2.gameObject.SetActive(true);
		ap2.audioType = AudioType.SOUND;
		ap2.isMute = isMuteSound;
		ap2.audioClipName = audioName;
		ap2.loop =isLoop;
		
		string[] audions=audioName.Split(new char[]{'/'});
		if(audions !=null && audions.Length>1)
		{
			SoundItem si = GlobalConfig._SoundData.GetItemByName(audions[1]);
			if(si!=null)
			{
                ap2.volum = si.volume;
			}
			else
			{
				ap2.volum = 1;
			}
		}
		else
		{
			ap2.volum = 1;
		}
		
		ap2.is3D = false;
		ap2.Init();
		return ap2;
	}
	/// <summary>
	/// 清除boss狂暴状态音效
	/// </summary>
    public void ClearFireClip() {

		if(fireSoundList!=null)
		{
			for(int i=0;i<fireSoundList.Count;i++)
			{
				// Inactive entries are skipped because they are already parked; active ones go to
				// DemoCachePool, not to this class's Cache, so they do not return to aclips.
				if(fireSoundList[i].gameObject.activeSelf)
				{
					DemoCachePool.instance.CacheObj(fireSoundList[i].gameObject);
				}
			}
		}
		fireSoundList.Clear();
	}
	public void PlayAudio(AudioClip audioClip ,AudioType type=AudioType.SOUND,GameObject target=null,bool isUnique=false,float volum=1,bool loop=false)
	{
		// The clip is assigned directly and the volume always comes from the argument, with no
		// sound-table lookup. is3D and targetPos are left as a reused instance held them.
		if(audioClip == null) return ;
		if(isUnique)
		{
			AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
			foreach(AudioPrefab ap in audios)
			{
				if(ap.audioType == AudioType.SOUND&&ap.clip!=null&&ap.clip.name == audioClip.name)
				{
					return ;
				}
			}
		}
		// The pool key here is the clip's own name, not a Resources path.
		AudioPrefab ap2 = GetCacheByName(audioClip.name);
		if(ap2==null)
			ap2 = MonoInstancePool.CreateNewInstance<AudioPrefab>(false,audioClip.name);
		else
			ap2.gameObject.SetActive(true);
		
		ap2.audioType = type;
		ap2.clip = audioClip;
		ap2.isMute = type==AudioType.MUSIC?isMuteMusic:isMuteSound;
		ap2.loop =loop;
		ap2.volum = volum;
		ap2.audioClipName = audioClip.name;
		
		if(target == null)
		{
			ap2.target = mListener.gameObject;
		}
		else
		{
			ap2.target = target;
		}

		ap2.Init();
		return;
	}
	
	public void StopCurrentMusic()
	{
		// Only active music is reached; DestroyMySelf on each instance decides what happens to it.
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
			if(ap.audioType == AudioType.MUSIC)
			{
				ap.DestroyMySelf();
			}
		} 
	}
    /// <summary>
    /// 通过名字停止播放声音
    /// </summary>
    /// <param name="name"></param>
    /// <param name="time"></param>
	public void StopSound(string name,float time=1)
	{
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
			// Matches by clip name regardless of type, so music and sound effects can both be
			// stopped.
			if(ap.clip!=null&&ap.clip.name == name)
			{
				ap.DestroyMySelf();
			}
		} 
	}
	
	public void MuteMusic()
	{
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
			if(ap.audioType == AudioType.MUSIC)
			{
				ap.Mute();
			}
		}
	}
	
	public void MuteSound()
	{
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
			if(ap.audioType == AudioType.SOUND)
			{
				ap.Mute();
			}
		}
	}
	
	public void OpenMusic()
	{
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
			if(ap.audioType == AudioType.MUSIC)
			{
				ap.Open();
			}
		}
	}
	
	public void OpenSound()
	{
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
            // Looping sounds are skipped here; SetLoopSound sets them according to the MuteSound
            // preference.
            if (ap.audioType == AudioType.SOUND && !ap.loop)
            {
				ap.Open();
			}
		}
	}
	
	public void SetLoopSound()
	{
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
            if (ap.audioType == AudioType.SOUND && ap.loop)
            {
                if (PlayerPrefs.GetInt("MuteSound", 0) == 1)
                {
                    ap.Mute();
                } 
                else
                {
                    ap.Open();
                }
			}
		}
	}
	
	public void StopEffect(AudioClip clip)
	{
		if(clip==null) return ;
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
			// Matches the GameObject name, not the clip name, and destroys the object outright
			// instead of pooling it.
			if(ap.name==clip.name)
			{
				Destroy(ap.gameObject);
			}
		} 
	}
	
	public void StopEffect(string clipName)
	{
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
			if(ap.name==clipName)
			{
				Destroy(ap.gameObject);
			}
		} 
	}
	
	/// <summary>
	/// 暂停播放
	/// </summary>
	public void PauseMusic()
	{
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
			if(ap.audioType == AudioType.MUSIC)
			{
				ap.Pause();
			}
		}
	}
	/// <summary>
	/// 回复播放
	/// </summary>
	public void ResumMusic()
	{
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
			if(ap.audioType == AudioType.MUSIC)
			{
				ap.Resume();
			}
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnDestroy()
	{
		// Empties the pool and drops the static reference, so Instance builds a new manager on
		// next access.
		aclips.Clear();
		instance = null;
	}
	/// <summary>
	/// Step for the global AudioListener.volume. From 0.95, VolumeUp gives 1.05, which is clamped
	/// to 1.
	/// </summary>
	public float VolumeIncrement=0.1f;
	/// <summary>
	/// 声音调大
	/// </summary>
	public void VolumeUp()
	{
		float audioVolume = AudioListener.volume;
		audioVolume += VolumeIncrement;
		AudioListener.volume = Mathf.Clamp01(audioVolume);
	}
	/// <summary>
	/// 声音调小
	/// </summary>
	public void VolumeDown()
	{
		float audioVolume = AudioListener.volume;
		// From 0.05 this gives -0.05, which Mathf.Clamp01 raises to 0.
		audioVolume-=VolumeIncrement;
		AudioListener.volume = Mathf.Clamp01(audioVolume);
	}
	
	
	public void MusicDownToPercent(string name,float percent)
	{
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
			if(ap.clip!=null&&ap.clip.name == name)
			{
				// Applies to every active instance whose clip name matches, passing 1 and percent
				// to VolumeDownByTime.
				ap.VolumeDownByTime(1,percent);
			}
		} 
	}
	
	public void MusicUpToPercent(string name,float percent)
	{
		AudioPrefab[] audios = this.transform.GetComponentsInChildren<AudioPrefab>();
		foreach(AudioPrefab ap in audios)
		{
			if(ap.clip!=null&&ap.clip.name == name)
			{
				ap.VolumeUpByTime(1,percent);
			}
		} 
	}
	
	/// <summary>
	/// 回收声音到缓存
	/// </summary>
	/// <param name="audio">Audio.</param>
    public void Cache(AudioPrefab audio) {
		// Deactivating first removes the instance from every active-children scan. An instance
		// with an empty audioClipName has no pool key and is destroyed instead.
		audio.gameObject.SetActive(false);
		if(audio.audioClipName == string.Empty)
		{
			Destroy(audio.gameObject);
			return ;
		}
		
		Queue<AudioPrefab> aps = null;
		if(aclips.ContainsKey(audio.audioClipName))
		{
			aps = aclips[audio.audioClipName];
			aps.Enqueue(audio);
		}
		else
		{
			aps = new Queue<AudioPrefab>();
			aps.Enqueue(audio);
			aclips.Add(audio.audioClipName,aps);
		}
		// Reset runs after the instance has been enqueued.
		audio.Reset();
	}
	
	/// <summary>
	/// 根据名称获取声音
	/// </summary>
	/// <returns>The cache by name.</returns>
	/// <param name="name">Name.</param>
	public AudioPrefab GetCacheByName(string name)
	{
		AudioPrefab result = null;
		// Returns null for an unknown name or an empty queue. Queues are first in, first out, so
		// the instance parked earliest comes back first. It is still inactive, so callers activate
		// it themselves.
		if(aclips.ContainsKey(name))
		{
			Queue<AudioPrefab> aps = aclips[name];
			if(aps.Count>0)
			{
				result = aps.Dequeue();
			}
		}
		return result;
	}
    public void Clear() {
		// Destroying the manager object also destroys its child audio objects and triggers
		// OnDestroy, which clears the pool and the static reference.
		Destroy(this.gameObject);	
	}
}
