/*
 * Fires one enemy gun on a timer. DistortionLog.DeformationAttack attaches it to a child of the
 * plane and sets its data. Update adds frame time, and each time attackRate seconds pass it calls
 * CheckAttack. CheckAttack shoots only when the node faces the camera side, then picks
 * AttackPlayer or AttackOther at random by hurtRate. Both attack methods find the muzzle position
 * the same way, take a bullet from DemoCachePool by name or create one, and end with PlayEffect at
 * that position.
 */
using UnityEngine;

public class AttackNode : MonoBehaviour
{
    /// <summary>
    /// 攻击数据
    /// </summary>
    public FireData data;

    /// <summary>
    /// 攻击节点
    /// </summary>
    public Transform firePoint = null;

    /// <summary>
    /// 攻击位置
    /// </summary>
    public Vector3 firePos = Vector3.zero;

    /// <summary>
    /// 第几个
    /// </summary>
    public int oreder = 0;

    /// <summary>
    /// 第几个触发
    /// </summary>
    public int currentTrigger = 0;

    public bool isfore = false;

    public Transform parentTom;

    private void OnEnable()
    {
    }

    private void Init()
    {
    }

    /// <summary>
    /// 攻击计时
    /// </summary>
    public float totalTime = 0;

    private void Update()
    {
        // data stays null until DeformationAttack assigns it, and DestorySelf clears it again; the
        // timer does not run while it is null.
        if (data == null)
        {
            return;
        }
        this.totalTime += Time.deltaTime;
        if (this.totalTime >= data.attackRate)
        {
            this.CheckAttack();
            // The timer goes back to zero instead of subtracting attackRate, so time past the
            // threshold in the last frame is dropped.
            this.totalTime = 0;
        }
    }

    /// <summary>
    /// 每一个随机攻击判定是否为自身
    /// </summary>
    private void CheckAttack()
    {
        Vector3 planeDir = base.transform.position - Camera.main.transform.position;
        // planeDir runs from the camera to the node, so a negative dot product means the node's
        // forward axis points back toward the camera. A zero or positive result skips the shot.
        float angle = Vector3.Dot(base.transform.forward, planeDir.normalized);
        if (angle >= 0)
        {
            isfore = false;
            return;
        }

        isfore = true;
        int rate = UnityEngine.Random.Range(0, 100);
        // Range(0, 100) returns 0 to 99. With hurtRate 0.3, values 0 to 29 hit the player, which
        // is 30 chances in 100; hurtRate 1 always hits the player and 0 never does.
        if (rate < data.hurtRate * 100)
        {
            AttackPlayer();
        }
        else
        {
            AttackOther();
        }
    }

    /// <summary>
    /// 攻击玩家
    /// </summary>
    public void AttackPlayer()
    {
        // The muzzle is looked up by fireNode under parentTom only while firePoint is null. Once
        // found, it is kept even if data is later replaced.
        if (firePoint == null) {
            firePoint = SFs.FindInChildren<Transform>(parentTom, data.fireNode);

        }

        firePos = Vector3.zero;
        if (firePoint != null) {
            firePos = firePoint.position;
        } else {
            firePos = base.transform.position + base.transform.forward * 2f;
        }
        // Pooled bullets are matched by object name, so a newly created bullet is given the
        // bulletEffect name below.
        DemoCommonBullet bullet = DemoCachePool.instance.GetCacheObjByType<DemoCommonBullet>(it => it.name.Equals(data.bulletEffect));

        Vector3 aimPoint = DemoPlayerController.instance.GetRandomAimPoint();
        Vector3 dir = (aimPoint - firePos).normalized;
        if (bullet == null)
        {
            GameObject temp = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect(data.bulletEffect));
            temp.transform.position = firePos;
            bullet = temp.AddComponent<DemoCommonBullet>();
            bullet.name = data.bulletEffect;
            // The velocity points at a random aim point on the player and is 10 times the unit
            // direction.
            bullet.direction = dir * 10f;
            bullet.lookatPos = aimPoint;
            bullet.StartAttack();
        }
        else
        {
            bullet.transform.position = firePos;
            bullet.gameObject.SetActive(true);
            bullet.direction = dir * 10f;
            bullet.lookatPos = aimPoint;
            bullet.StartAttack();
        }
        bullet.freshTime = data.hurtRate;

        bullet.hurt = data.hurt;
        this.PlayEffect();
    }

    /// <summary>
    /// 攻击其他视角
    /// </summary>
    public void AttackOther()
    {
        if (firePoint == null) {
            firePoint = SFs.FindInChildren<Transform>(parentTom, data.fireNode);
        }
        firePos = Vector3.zero;
        if (firePoint != null) {
            firePos = firePoint.position;
        } else {
            firePos = base.transform.position + base.transform.forward * 2f;
        }
        MoveForwardBullet bullet = DemoCachePool.instance.GetCacheObjByType<MoveForwardBullet>(it => it.name.Equals(data.bulletEffect));
        if (bullet == null)
        {
            GameObject temp = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect(data.bulletEffect));
            temp.transform.position = firePos;
            temp.name = data.bulletEffect;
            bullet = temp.AddComponent<MoveForwardBullet>();
        }
        else
        {
            bullet.transform.position = firePos;
            bullet.gameObject.SetActive(true);
        }
        // This bullet has no target; it copies the node's rotation, so it travels along the node's
        // facing.
        bullet.transform.rotation = base.transform.rotation;
        bullet.hurt = data.hurt;
        this.PlayEffect();
    }

    private void PlayEffect()
    {
        // The effect is placed at firePos, so PlayEffect must run after an attack method has set
        // that position.
        GameObject attackEffect = DemoCachePool.instance.InstanceAttackEffect(data.attackEffect, 0.1f);
        attackEffect.transform.position = firePos;
    }

    public void DestorySelf()
    {
        // Destroy removes the component only at frame end; clearing data first stops Update from
        // firing in between.
        this.data = null;
        UnityEngine.Object.Destroy(this);
    }

    private void OnDisable()
    {
    }
}
