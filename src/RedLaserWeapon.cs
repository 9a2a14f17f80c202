/*
 * Builds the laser: on the first Attack after being cleared it places one beam on each of the
 * player's fire points, configured from the weapon item, and ActivatedState later sets their
 * active state, hands them back to the cache pool and empties the list so the next Attack rebuilds
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class RedLaserWeapon : BaseWeapon
{
    private BaseWeapon _weapon;
    public List<GameObject> weapons = new List<GameObject>();

    public RedLaserWeapon(BaseWeapon weapon)
    {
        this._weapon = weapon;
    }
    public override void Attack()
    {
        base.Attack();
        // Beams persist while the list is filled, so repeated Attack calls neither duplicate them
        // nor replay the fire sound.
        if (weapons.Count == 0)
        {
            for (int i = 0; i < DemoPlayerController.FIRPOINT_NUM; i++)
            {
                // Pulls a beam from the pool by bullet name, otherwise instantiates the hit-effect
                // prefab; either way it is reparented and its local transform reset so it sits on
                // the fire point.
                GameObject weaponData = DemoCachePool.instance.GetCacheObjByName(weaponItem.bullet);
                if (weaponData == null)
                {    
                    weaponData = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect(this.weaponItem.bullet));
                }
                weaponData.transform.parent = DemoPlayerController.instance.firePoints[i];

                weaponData.transform.localPosition = Vector3.zero;
                weaponData.transform.localRotation = Quaternion.identity;
                WeaponBeam beam = weaponData.GetComponent<WeaponBeam>();
                if (beam == null)
                {
                    Debug.Log("WeaponBeam is null");
                    beam = weaponData.AddComponent<WeaponBeam>();
                }
                beam.MaxBeamLength = weaponItem.attackDis;
                beam.beamScale = 1;
                beam.hurt = weaponItem.hurt;
                beam.fireSound = weaponItem.fireSound;
                beam.hurtRate = weaponItem.hurtRate;
                beam.impactEffect = weaponItem.attackEffect;
                beam.impactSound = weaponItem.attackSound;
                weaponData.SetActive(true);
                weapons.Add(weaponData);
            }

            GlobalVariable.PlayfireSound(weaponItem.fireSound);
        }
    }
    public void ActivatedState(bool activate)
    {
        if (weapons != null && weapons.Count > 0)
        {
            for (int i = 0; i < weapons.Count; i++)
            {
                weapons[i].SetActive(activate);
                DemoCachePool.instance.CacheObj(weapons[i]);
            }
            weapons.Clear();
        }
    }
}
