/*
 * Beam attached to a fire point. Each frame it casts a ray forward up to the weapon's attack
 * distance and sends BeHurt with the weapon's damage to any BeAttackedGameObject it hits. Repeated
 * damage to the same target is limited to once per hurtRate through isHadAttack and time, while a
 * new target is damaged at once. Fire separately launches a bullet 12 units ahead, reusing one
 * from the cache pool when it can.
 */
using UnityEngine;

public class BasicBeam : MonoBehaviour
{
	public Transform parentTom;
	private RaycastHit hitPoint;	
	private float beamLength;	
	public ParticleSystem effect;
	
	public string impactEffect;
	public string impactSound;
	public WeaponItem weaponItem;
	public Vector3 impactPos;
	
	private bool isHadAttack;
	private float time;
	
	private Ray ray;
	private Transform currentHit;
	
	private System.DateTime dt = System.DateTime.Now;
	void Update()
	{
		if(weaponItem == null){
			return;
		}
		Raycast();
		
		if(isHadAttack){
			time += Time.deltaTime;
			if(time >= weaponItem.hurtRate){
				time = 0;
				isHadAttack = false;
			}
		}
	}
	
	private void Raycast()
	{
		// Resetting local rotation each frame keeps the beam pointed along its parent fire point.
		transform.localRotation = Quaternion.identity;
		hitPoint = new RaycastHit();
		ray = new Ray(transform.position, transform.forward);
		if(Physics.Raycast(ray, out hitPoint, weaponItem.attackDis))
		{
			beamLength = Vector3.Distance(transform.position, hitPoint.point);
			
			// The impact point is pulled 0.5 units back toward the beam origin.
			impactPos = hitPoint.point - transform.forward * 0.5f;
			
			BeAttackedGameObject hitGameObject = hitPoint.transform.GetComponent<BeAttackedGameObject>();
			if(hitGameObject != null){
				EnemyPlane enemyPlane = hitGameObject as EnemyPlane;
				// Same target as last frame: damage waits for the cooldown. A different target is
				// damaged immediately and becomes currentHit.
				if(currentHit == hitGameObject.transform)
				{
					if(!isHadAttack){	
						// The impact effect plays only for an EnemyPlane whose blood exceeds the
						// hurt value; other targets still receive BeHurt.
						if(enemyPlane != null && enemyPlane.item.blood > weaponItem.hurt){
							PlayImpactEffect(impactPos);
						}	
						currentHit.SendMessageUpwards("BeHurt", weaponItem.hurt);
						isHadAttack = true;
					}
				}else{
					if(enemyPlane != null && enemyPlane.item.blood > weaponItem.hurt){
							PlayImpactEffect(impactPos);
					}
					currentHit = hitGameObject.transform;
					currentHit.SendMessageUpwards("BeHurt", weaponItem.hurt);
					isHadAttack = true;
				}
			}
				
			
		}else{
			// A miss clears currentHit, so the next hit on the same object counts as a new target
			// and is damaged at once.
			currentHit = null;
			beamLength = weaponItem.attackDis;
			impactPos = transform.position + transform.forward * beamLength;
		}
	}
	
	void OnDrawGizmos(){
		Gizmos.DrawLine(transform.position, impactPos);
	}
	
	public void PlayEffect(){
		if(effect != null){
			effect.transform.position = parentTom.position;
			effect.Stop();
			effect.Play(true);
		}else{
			Debug.Log("fire effect is null");
		}
		
	}
	
	private void PlayImpactEffect(Vector3 pos){
		// An empty name or the literal "null" skips the visual effect, but the impact sound still
		// plays.
		if(impactEffect != string.Empty && impactEffect != "null"){
			GameObject effect = DemoCachePool.instance.InstanceAttackEffect(impactEffect,1f);
			effect.transform.position = pos;
		}
		AudioManager.Instance.PlayAudio("Sounds/" + impactSound, pos);
	}
	
	public void Fire(){
		// Reuses a cached bullet whose name matches the weapon's bullet prefab name.
		DemoPlayerBullet buttle = DemoCachePool.instance.GetCacheObjByType<DemoPlayerBullet>(item => {return item.name == weaponItem.bullet;});
		Vector3 initPos = transform.position + transform.forward * 12;
		
		if(buttle == null){
			
			GameObject buttleGameObject = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect(weaponItem.bullet));
			
			buttleGameObject.transform.position = initPos;
			buttle = buttleGameObject.AddComponent<DemoPlayerBullet>();
			buttle.name = weaponItem.bullet;
			buttle.direction = transform.forward;
		}else{
			buttle.transform.position = initPos;
			buttle.gameObject.SetActive(true);
			buttle.direction = transform.forward;
		}
		buttle.speed = weaponItem.speed;
		buttle.attackDis = 30;
		
	}
}
