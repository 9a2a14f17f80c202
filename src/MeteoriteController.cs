/*
 * Singleton pool of meteorites. On Start it finds the crosshair object under the main camera and
 * creates 50 meteorite instances as inactive children. Inactive children are the free pool:
 * GetRandomMeteorite hands one out, GetAllMeteoriteByRadius lists active ones near a transform,
 * and CacheObj returns one by deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeteoriteController : MonoBehaviour {
	public static MeteoriteController instance;
	public GameObject attackTag;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		attackTag = SFs.FindInChildren<Transform>(Camera.main.transform, "ZhunXing").gameObject;
		for(int i = 0; i < 50; i++){
			GameObject gob = GameObject.Instantiate(ResourcesFactory.Instance.Get3DFx(Meteorite.meteoriteNames[0]));
			gob.transform.parent = transform;
			CacheObj(gob);
		}
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	void OnDestroy(){
		// Clears the static reference so it does not point at a destroyed controller.
		instance = null;
	}
	
	#region 陨石管理模块
	
	/// <summary>
	/// Returns the first inactive meteorite in child order that passes the optional filter, or null
	/// when none does.
	/// </summary>
	public Meteorite GetRandomMeteorite(System.Func<Meteorite, bool> adapter = null){
		// Passing true includes inactive children, which are the free ones.
		Meteorite[] meteorites = transform.GetComponentsInChildren<Meteorite>(true);
		if(meteorites != null && meteorites.Length > 0){
			foreach(Meteorite meteorite in meteorites){
				if(!meteorite.gameObject.activeSelf){
					if(adapter == null){
						return meteorite;
					}
					
					if(adapter(meteorite)){
						return meteorite;
					}
				}
			}
		}
		return null;
	}
	
	public List<Transform> GetAllMeteoriteByRadius(Transform self, float r){
		List<Transform> tList = new List<Transform>();
		for(int i = 0; i < transform.childCount; i++){
			// Only active meteorites count, and the distance test is inclusive: with r 10, a
			// meteorite exactly 10 away is listed.
			if(transform.GetChild(i).gameObject.activeSelf && Vector3.Distance(transform.GetChild(i).position, self.position) <= r){
				tList.Add(transform.GetChild(i));
			}
		}
		return tList;
	}
	
	public void CacheObj(GameObject gob){
		gob.SetActive(false);
	}
	#endregion
}
