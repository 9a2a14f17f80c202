/*
 * A meteorite receives BeHurt messages and loses 600 hit points per call. At zero or below, it
 * places an explosion effect at its position, reusing a pooled one when available. It then
 * deactivates itself through MeteoriteController.
 */
using UnityEngine;

public class Meteorite : MonoBehaviour {
	public static string[] meteoriteNames = {"Meteorite01"};
	private int curHp = 500;
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	private void BeHurt(){
		// Starting from 500, one call drops hp to -100, so a single hit destroys it.
		curHp -= 600;
		if(curHp <= 0){
			GameObject effect = CachePoolController.instance.GetCacheObjByName("FX_baozha_01");
			if(effect == null){
				effect = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_baozha_01"));
				effect.name = "FX_baozha_01";
				effect.transform.position = transform.position;
				effect.AddComponent<CachObj>().time = 2;
			}else{
				effect.SetActive(true);
				effect.transform.parent = null;
				effect.transform.position = transform.position;
				
				effect.AddComponent<CachObj>().time = 2;
				// Restarting the reused particle system replays the explosion from its beginning.
				effect.GetComponent<ParticleSystem>().Stop();
				effect.GetComponent<ParticleSystem>().Play(true);
			}
			
			MeteoriteController.instance.CacheObj(gameObject);
		}
	}
}
