/*
 * A pickup that switches the player's weapon to weaponType and returns itself to DemoCachePool. A
 * player bullet entering its trigger does this for any non-Ordinary type and caches the bullet as
 * well. BeHurt does it for any type and adds a hit effect and sound. Update also returns the
 * pickup once it has been enabled for GlobalConfig.dropGoodTime seconds.
 */
using UnityEngine;

public class DropGood : BeAttackedGameObject
{
	/// <summary>
	/// 武器是常规变成什么武器
	/// </summary>
	public WeaponType weaponType;

    public string soundName;
	/// <summary>
	///设置消褪时间
	/// </summary>
	public float speed = 2f;
	/// <summary>
	/// 缓存时间
	/// </summary>
	public float cacheTime = 10f;

    /// <summary>
    /// Resetting the timer gives a reused pickup its full lifetime again.
    /// </summary>
    void OnEnable()
    {
        time = 0;
    }

    /// <summary>
    /// Cancels any pending Invoke of CacheSelf so it cannot fire after the pickup is pooled.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("CacheSelf");
    }

	/// <summary>
	/// 消褪时间
	/// </summary>
	float durator = 1f;
	float startTiem = 0;

    bool IsTrigger;

	float check = 0;
	int CurNum = 0;
	int BeforNum = 0;
	float CheckTime = 0.5f;
	bool CanChanged;
    float time;

    void Update()
    {
        time += Time.deltaTime;
        // CacheObj deactivates the pickup, so Update stops and this fires once per enable.
        if (time >= GlobalConfig.dropGoodTime)
        {
            CacheSelf();
        }
        if (IsTrigger)
        {
            startTiem += Time.deltaTime; 
            check += Time.deltaTime;
            if (check >= CheckTime)
            {
                check = 0;
                BeforNum += 10;

            }
            if (startTiem >= durator && CurNum >= BeforNum)
            {
                CanChanged = true;
                IsTrigger = false;
              
                startTiem = 0;
                CurNum = 0;
                BeforNum = 0 ;
            }
        }
    }

	void OnTriggerEnter(Collider other)
	{
        // Only colliders carrying DemoPlayerBullet count as hits.
        DemoPlayerBullet bullet = other.GetComponent<DemoPlayerBullet>();
        if (bullet != null)
        {
            if (weaponType == WeaponType.Ordinary)
            {
                return;
            }
            WeaponController.ChangeaWeapon(weaponType, false);
            AudioManager.Instance.PlayAudio("Sounds/"+ soundName, transform.position);
            CacheSelf();
            AudioManager.Instance.PlayAudio("Sounds/Monster_Lv", false, AudioType.SOUND);
            // The bullet is returned to the pool as well, which deactivates it.
            DemoCachePool.instance.CacheObj(other.gameObject);
        }
	}

	void OnTriggerExit ()
	{
	}

    public override void BeHurt(int hurt)
    {
        base.BeHurt(hurt);
        CurNum += 10;
        IsTrigger = false;
        CanChanged = false;
        // The blue effect spawns at the pickup's position with a DemoCachObj time of 3 and is
        // restarted from its beginning.
        GameObject hitEffectPrefanb = Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_nengliangqiu_lan"));
        hitEffectPrefanb.transform.position = gameObject.transform.position;
        hitEffectPrefanb.AddComponent<DemoCachObj>().time = 3f;
        hitEffectPrefanb.GetComponent<ParticleSystem>().Stop();
        hitEffectPrefanb.GetComponent<ParticleSystem>().Play(true);
        AudioClip clip = Resources.Load("Sounds/Die_box") as AudioClip;
        AudioManager.Instance.PlayAudio(clip, AudioType.SOUND, null, false, 1);
        // Unlike the trigger path, this switch happens even for Ordinary.
        WeaponController.ChangeaWeapon(weaponType, false);
        CacheSelf();
    }

}
