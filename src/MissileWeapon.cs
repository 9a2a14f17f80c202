/*
 * Drives the missile slot: each Attack call, while missiles remain, keeps or reacquires a lock on
 * the nearest NPC near the camera's forward view, moves the player's missile aim onto it, and
 * fires a pooled missile at it once the firing interval has passed. FireMissile calls
 * CheckLockMissile, which falls back to LockMissile, and both rely on IsInView; the locked
 * transform and the last-shot time persist between calls. Nothing happens until isHaveMissle is
 * set, and running out of missiles clears it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissileWeapon : BaseWeapon
{
    private BaseWeapon _weapon;
    /// <summary>
    /// Current lock; null means nothing is locked and the aim is hidden.
    /// </summary>
    private Transform missileLockTom;
    /// <summary>
    /// Time of the last shot, starting at construction, so the first missile also waits the full
    /// interval.
    /// </summary>
    private System.DateTime dt = System.DateTime.Now;
    public bool isHaveMissle;

    public MissileWeapon(BaseWeapon weapon)
    {
        this._weapon = weapon;
    }

    public override void Attack()
    {
        FireMissile();
    }
    /// <summary>
    /// 分批连界开火
    /// </summary>
    void FireMissile()
    {
        if (this.weaponItem != null && isHaveMissle)
        {
            // An empty magazine hides the aim and disarms the slot, so later calls do nothing
            // until missiles are loaded again.
            if (this.weaponItem.missileCount <= 0)
            {
                DemoPlayerController.instance.missileAim.SetActive(false);
                isHaveMissle = false;
                return;
            }
            CheckLockMissile();
            if (missileLockTom != null)
            {
                DemoPlayerController.instance.missileAim.SetActive(true);
                DemoPlayerController.instance.MissileAim(missileLockTom.position);
                // Interval gate in milliseconds: with continuedTime 0.5, a missile leaves at most
                // every 500 ms while the lock holds.
                if ((System.DateTime.Now - dt).TotalMilliseconds > this.weaponItem.continuedTime * 1000)
                {
                    FireMissileBullet(missileLockTom.gameObject);
                    this.weaponItem.missileCount -= 1;

                    DemoPlayerController.instance.ShowMissileNum(this.weaponItem.missileCount);
                    dt = System.DateTime.Now;
                }
            }
            else
            {
                DemoPlayerController.instance.missileAim.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 检查当前锁定对象跟踪
    /// </summary>
    void CheckLockMissile()
    {
        if (missileLockTom != null&&missileLockTom.gameObject.activeSelf)
        {
            // A target that leaves the view cone is dropped without relocking here, so the aim
            // hides on this call and LockMissile runs on the next.
            if (!IsInView(missileLockTom.gameObject))
            {
                missileLockTom = null;
            }
        }
        else
        {
            LockMissile();
        }

    }
    /// <summary>
    /// 锁定导弹目标
    /// </summary>
    void LockMissile()
    {
        List<Transform> all = MyNPCController.instance.GetAllNpcByRadius(Camera.main.transform, this.weaponItem.attackDis, 0f);
        if (all == null || all.Count == 0)
        {
            missileLockTom = null;
            return;
        }
        List<Transform> allVisiable = new List<Transform>();
        for (int i = 0; i < all.Count; i++)
        {
            GameObject gob=all[i].gameObject;
            if (gob.activeSelf && IsInView(gob))
            {
                allVisiable.Add(gob.transform);
            }
        }
        // Linear scan for the visible candidate closest to the camera; the first candidate seeds
        // the comparison.
        if (allVisiable != null && allVisiable.Count > 0)
        {
            for (int i = 0; i < allVisiable.Count; i++)
            {
                if (i == 0)
                {
                    missileLockTom = allVisiable[i];
                }
                else
                {
                    if (Vector3.Distance(Camera.main.transform.position, allVisiable[i].position) < Vector3.Distance(Camera.main.transform.position, missileLockTom.position))
                    {
                        missileLockTom = allVisiable[i];
                    }
                }
            }
        }
    }
    /// <summary>
    /// 判断是否进入可视范围
    /// </summary>
    /// <param name="gob"></param>
    /// <returns></returns>
    bool IsInView(GameObject gob)
    {

        Vector3 dir = gob.transform.position - Camera.main.transform.position;
        float angle = Vector3.Angle(dir, Camera.main.transform.forward);

        // Cone test against the camera's forward direction: with a 60 degree field of view,
        // targets within 40 degrees count as in view.
        if (angle < Camera.main.fieldOfView - 20)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 发射导弹子弹
    /// </summary>
    /// <param name="target"></param>
    void FireMissileBullet(GameObject target)
    {
        // Reuses a cached missile whose name matches the weapon item's bullet; otherwise one is
        // built from the effect prefab and given that name so the pool can match it later.
        DemoPlayerMissile bullet =DemoCachePool.instance.GetCacheObjByType<DemoPlayerMissile>(delegate (DemoPlayerMissile item) 
        {
            return item.name==weaponItem.bullet;
        });
        if (bullet == null)
        {
            GameObject obj = GameObject.Instantiate(ResourcesFactory.Instance.Get3DFx(this.weaponItem.bullet));
            obj.transform.position = DemoPlayerController.instance.bodyObj.transform.position + new Vector3(0, -2, 0);
            bullet = obj.AddComponent<DemoPlayerMissile>();
            bullet.name = weaponItem.bullet;
        } 
        else
        {
            bullet.transform.position = DemoPlayerController.instance.bodyObj.transform.position + new Vector3(0, -2, 0);
            bullet.gameObject.SetActive(true);
        }
        // These are written on every shot because a reused missile still holds the values from its
        // previous firing.
        bullet.hurt = this.weaponItem.hurt;
        bullet.targetGob = target;
        bullet.impactEffect = this.weaponItem.attackEffect;
        bullet.impactSound = this.weaponItem.attackSound;
    }
}
