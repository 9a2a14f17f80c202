/*
 * Runs one enemy plane's life. After Start, CheckAttack repeats every item.freshTime seconds. When
 * the plane is ahead of the headset camera, facing back toward it and within attackRange, it fires
 * one of two shots: a bullet aimed at a random point on the player (AttackPlayer), or a straight
 * bullet along its own heading (AttackOther). Player bullets entering its trigger feed BeHurt,
 * which sums damage into totalHurt. The hit that reaches item.blood plays the death effect, rolls
 * a drop, adds score, plays a death sound, may shake the player and recycles the plane. The attack
 * methods write firePos before PlayEffect reads it, and trails stay hidden for half a second after
 * each enable.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 普通飞机
/// </summary>
public class CommonPlane : EnemyPlane
{
    /// <summary>
    /// 死亡的时候取的
    /// </summary>
    private int totalHurt;
    //默认的开火点
    public Transform firePoint;
    /** 尾巴 */
    private TrailRenderer[] renders;
    /// <summary>
    /// Muzzle position set by AttackPlayer or AttackOther and then read by PlayEffect, so
    /// PlayEffect must run after one of them.
    /// </summary>
    private Vector3 firePos;
    public float r = 5f;
    void Awake()
    {
        // Trail renderers are gathered once here so RenderState can switch them on every re-enable
        // without searching again.
        renders = GetComponentsInChildren<TrailRenderer>();
    }

    void Start()
    {
        firePoint = transform.FindChild("firePoint");
        // Reads item.freshTime, so item must be assigned before Start; the first check comes 1
        // second later, and OnDisable cancels the repetition.
        InvokeRepeating("CheckAttack", 1f, item.freshTime);
    }

    void OnEnable()
    {
        totalHurt = 0;
        // Trails stay off for the first 0.5 seconds of each enable, then StartRender turns them
        // back on.
        RenderState(false);
        Invoke("StartRender", 0.5f);
    }

    void Update()
    {
    }

    void OnDisable()
    {
        // Takes this plane out of its owning ExplosionPoint when it is disabled.
        if(parentPoint != null)
        {
            parentPoint.RemoveEnemy(this);
        }
        CancelInvoke("CheckAttack");
    }

    void CheckAttack()
    {
        if(item == null)
        {
            return;
        }
        float dis = Vector3.Distance(transform.position, DemoPlayerController.instance.bodyObj.position);
        //判断是否是在眼前
        Vector3 direction = transform.position - Camera.main.transform.position;
        // Negative when the plane's nose points back toward the camera: a plane straight ahead
        // flying at the player has direction and forward opposed, giving about -1.
        float isForward = Vector3.Dot(transform.forward, direction.normalized);
        // Also requires the plane to be at or beyond the headset camera's z, so planes that have
        // passed it do not fire.
        if(isForward < 0 && transform.position.z >= GlobalVariable.OVRCameraGob.transform.position.z)
        {
            if(dis <= item.attackRange)
            {
                // An integer 0 to 99 compared with attackChance scaled to percent: attackChance
                // 0.3 sends values 0 to 29 to AttackPlayer, a 30 percent chance, and the rest to
                // AttackOther.
                int changce = Random.Range(0, 100);
                if(changce < item.attackChance * 100)
                {
                    AttackPlayer();
                }
                else
                {
                    AttackOther();
                }

            }
        }
    }

    public override void BeHurt(int hurt)
    {
        base.BeHurt(hurt);
        // Damage counts only while the plane is still alive: with blood 10 and hits of 4, totals
        // go 4, 8, 12, the third hit runs the death block, and later hits fail this test.
        if(item.blood > totalHurt)
        {
            totalHurt += hurt;
            if(item.blood <= totalHurt)
            {
                //爆炸
                GameObject go = DemoCachePool.instance.GetCacheObjByName(item.deadEffect);
                if(go == null)
                {
                    go = Object.Instantiate(ResourcesFactory.Instance.GetHitEffect(item.deadEffect));
                    go.name = item.deadEffect;
                    go.transform.position = transform.position;
                    go.AddComponent<DemoCachObj>().time = 4f;
                }
                else
                {
                    go.SetActive(true);
                    go.transform.position = transform.position;
                    go.AddComponent<DemoCachObj>().time = 4f;
                }
                    
                ParticleSystem ps = go.GetComponent<ParticleSystem>();
                // Stopping before Play(true) restarts a reused effect and its child systems from
                // the beginning.
                ps.Stop();
                ps.Play(true);

                JudgeDrop();
                DemoPlayerController.instance.AddScore(item.score);

                int deadSoundCount = item.deadSound.Length;
                string clipName = string.Empty;
                // With several clips one is picked at random, the upper bound being exclusive, so
                // three clips give index 0, 1 or 2.
                if (deadSoundCount > 1)
                {
                    clipName = item.deadSound[Random.Range(0, deadSoundCount)];
                }
                else
                {
                    clipName = item.deadSound[0];
                }

                AudioManager.Instance.PlayAudio("Sounds/" + clipName, transform.position);

                IsShake();

                // Recycling comes last, after every read of item and position.
                CacheSelf();
            }
        }
    }

    //是否震动
    public void IsShake()
    {
        int random = Random.Range(0, 100);
        // random runs 0 to 99 and the test is inclusive, so shakeChange 20 shakes on 21 of 100
        // values.
        if(random <= item.shakeChange)
        {
            DemoPlayerController.instance.EnemyShake();
        }
    }

    //攻击其他物体
    public void AttackOther()
    {
        firePos = Vector3.zero;
        if(firePoint != null)
        {
            firePos = firePoint.position;
        }
        else
        {
            // Without a firePoint child the shot starts 2 units ahead of the plane.
            firePos = transform.position + transform.forward * 2f;
        }
        // Pooled bullets are matched by object name, which is why new ones are named after
        // item.bulletEffect.
        MoveForwardBullet bullet = DemoCachePool.instance.GetCacheObjByType<MoveForwardBullet>(it => it.name.Equals(item.bulletEffect));
        if(bullet == null)
        {
            //还没有实例对象
            GameObject go = Object.Instantiate(ResourcesFactory.Instance.GetHitEffect(item.bulletEffect));
            go.transform.position = firePos;
            go.name = item.bulletEffect;
            bullet = go.AddComponent<MoveForwardBullet>();
        }
        else
        {
            bullet.transform.position = firePos;
            bullet.gameObject.SetActive(true);
        }

        // The bullet takes the plane's rotation, so it flies along the plane's heading.
        bullet.transform.rotation = transform.rotation;
        bullet.freshTime = item.hurtRate;
        bullet.hurt = item.hurt;

        PlayEffect();
    }

    //攻击玩家自身
    public void AttackPlayer()
    {
        firePos = Vector3.zero;
        if(firePoint != null)
        {
            firePos = firePoint.position;
        }
        else
        {
            firePos = transform.position + transform.forward * 2f;
        }
        DemoCommonBullet bullet = DemoCachePool.instance.GetCacheObjByType<DemoCommonBullet>(it => it.name.Equals(item.bulletEffect));
        Vector3 target = DemoPlayerController.instance.GetRandomAimPoint();
        //子弹 
        Vector3 direction = (target - firePos).normalized;
        if(bullet == null)
        {
            //没有
            GameObject go = Object.Instantiate(ResourcesFactory.Instance.GetHitEffect(item.bulletEffect));
            go.transform.position = firePos;
            bullet = go.AddComponent<DemoCommonBullet>();
            // Setting the component's name renames its GameObject, which the pool lookup above
            // matches on.
            bullet.name = item.bulletEffect;
            bullet.direction = direction*10f;
            bullet.lookatPos = target;
            bullet.StartAttack();
        }
        else
        {
            //已经存在了
            bullet.transform.position = firePos;
            bullet.gameObject.SetActive(true);
            bullet.direction = direction*10f;
            bullet.lookatPos = target;
            bullet.StartAttack();
        }
        
        bullet.freshTime = item.hurtRate;
        bullet.hurt = item.hurt;

        PlayEffect();
    }

    private void PlayEffect()
    {
        // Spawns the attack effect at firePos, so this relies on the caller having just set it.
        GameObject go = DemoCachePool.instance.InstanceAttackEffect(item.attackEffect, 0.1f);
        go.transform.position = firePos;
        //播放攻击音效
        AudioManager.Instance.PlayAudio("Sounds/" + item.fireSound, transform.position);
    }


    /// <summary>
    /// 回收自己，更新相关数据
    /// </summary>
    public override void CacheSelf()
    {
        base.CacheSelf();
        // Destroy(this) removes only this component; the GameObject is not destroyed here.
        Destroy(this);
    }

    /// <summary>
    /// 碰撞
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerEnter(Collider other)
    {
        // A player bullet may carry its component on the hit collider or on a parent, so both are
        // checked.
        DemoPlayerBullet target = other.GetComponent<DemoPlayerBullet>();
        if(target == null)
        {
            target = other.GetComponentInParent<DemoPlayerBullet>();
        }
        if(target != null)
        {
            BeHurt(target.hurt);
            // The bullet is returned to the pool after a single hit.
            DemoCachePool.instance.CacheObj(target.gameObject);
        }
        
    }

    public void OnTriggerExit(Collider other)
    {
    }

    //拖尾渲染
    private void RenderState(bool isActive)
    {
        if(renders != null)
        {
            for(int i = 0; i < renders.Length; i ++)
            {
                renders[i].enabled = isActive;
            }
        }
    }

    private void StartRender()
    {
        RenderState(true);
    }

}
