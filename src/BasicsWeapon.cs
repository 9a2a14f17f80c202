/*
 * Wraps a weapon and builds one BasicBeam per fire point on the first Attack. Each beam is taken
 * from the cache pool by effect name or instantiated from the weapon's effect prefab. Every Attack
 * after that plays each beam's muzzle effect and fires a bullet. UnLoadEffectAndSound returns the
 * beams to the pool and empties the list, so the next Attack builds them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasicsWeapon : BaseWeapon {
	
	private BaseWeapon _weapon;
	private List<BasicBeam> weaponsBeam = new List<BasicBeam>();
	
	public int foreWeaponId;
	
	public BasicsWeapon(BaseWeapon weapon){
		_weapon = weapon;
	}
	
	
	public override void Attack ()
	{
		base.Attack ();
		
		// Beams are built once per load; the fire sound plays only when they are built.
		if(weaponsBeam.Count == 0){
			
			for(int i = 0; i < DemoPlayerController.FIRPOINT_NUM; i ++){
				BasicBeam bb = DemoCachePool.instance.GetCacheObjByType<BasicBeam>(it => {return it.name.Equals(weaponItem.effect);});
				
				if(bb == null){
					GameObject effect = ResourcesFactory.Instance.GetHitEffect(weaponItem.effect);
					GameObject firePoint = GameObject.Instantiate(effect);
					firePoint.name = weaponItem.effect;
					bb = firePoint.AddComponent<BasicBeam>();
				}
				
				bb.transform.parent = DemoPlayerController.instance.firePoints[i];
				bb.parentTom = DemoPlayerController.instance.firePoints[i];
				bb.transform.localPosition = Vector3.zero;
				// Reset so the beam faces along its own forward in world space right after
				// attaching.
				bb.transform.rotation = Quaternion.identity;
				bb.weaponItem = weaponItem;
				bb.effect = bb.gameObject.GetComponent<ParticleSystem>();
				bb.gameObject.SetActive(true);
				bb.impactEffect = weaponItem.attackEffect;
				bb.impactSound = weaponItem.attackSound;
				weaponsBeam.Add(bb);
 
			}
			GlobalVariable.PlayfireSound(weaponItem.fireSound);
		}
		// Indexes the list up to FIRPOINT_NUM, relying on the build loop above having added that
		// many beams.
		for(int i = 0; i < DemoPlayerController.FIRPOINT_NUM; i++){
			weaponsBeam[i].PlayEffect();
				weaponsBeam[i].Fire();
			
			
		}
		
	}
	/// <summary>
	/// 卸载武器特效音效
	/// </summary>
	public void UnLoadEffectAndSound(){
		
		if(weaponsBeam != null && weaponsBeam.Count > 0){
			for(int i = 0; i < weaponsBeam.Count; i++){
				DemoCachePool.instance.CacheObj(weaponsBeam[i].gameObject);
			}
			weaponsBeam.Clear();
		}
	}
}
