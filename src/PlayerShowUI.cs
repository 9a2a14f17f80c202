/*
 * Player HUD behaviour. While isRotate is set, Update eases the HUD toward the main camera's
 * rotation for 4 s, then snaps to it and stops. PlayWeaponEffect plays every assigned weapon
 * particle system for 3 s while it pauses attacking, gun shake and fire sound. A coroutine then
 * restores attacking and camera shake.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayerShowUI : MonoBehaviour {
	public GameObject[] needHideGob;
	public GameObject[] weaponLevel = new GameObject[2];
	public GunShake gunShake;
	public bool isRotate;
	/// <summary>
	/// Sized by the player's total blood count.
	/// </summary>
	public GameObject[] bloodGob = new GameObject[GlobalVariable.totalBlood];

	public ParticleSystem[] weaponPs = new ParticleSystem[2]; 
	private float time;
	void Awake(){
		
	}
	
	void OnEnable(){
		time = 0;
	}
	
	void Start () {	
		
	}
	
	void Update () {
		if (isRotate) {
			time += Time.deltaTime;
			// A factor of deltaTime*5 at 60 fps closes about 8% of the remaining angle each frame.
			transform.rotation = Quaternion.Slerp (transform.rotation,Camera.main.transform.rotation, Time.deltaTime * 5);
			if(time > 4) {
				transform.rotation = Camera.main.transform.rotation;
				isRotate = false;
				time = 0;
			}
		}

	}
	
	public void PlayWeaponEffect(WeaponType type){
		for(int i = 0; i < weaponPs.Length; i++){
			if(weaponPs[i] != null){
				ActiveByTime at = weaponPs[i].gameObject.AddComponent<ActiveByTime>();
				at.time = 3;
				weaponPs[i].gameObject.SetActive(true);
				weaponPs[i].Stop();
				weaponPs[i].Play(true);
				DemoPlayerController.instance.isAttack = false;
				DemoPlayerController.instance.StopShakeGun();
				GlobalVariable.StopFireSound();
				gunShake.isShakeCamera = false;
            	// Starts one coroutine for each non-null particle system.
            	StartCoroutine(ResetAttack(weaponPs[i].duration, type));
			}
			
		}
	}

	private IEnumerator ResetAttack(float duration, WeaponType type){
        // A zero wait resumes on a later frame, so attack and camera shake return almost at once;
        // laser guns do not restart gun shake.
        yield return new WaitForSeconds(0f);
        DemoPlayerController.instance.isAttack = true;
        bool isEnable = true;
        if (type != WeaponType.LaserGun) {
            DemoPlayerController.instance.StartShakeGun();
        }
        gunShake.isShakeCamera = true;
	}
	
	public void ShakeCamera(WeaponItem item){
		if(item == null || gunShake == null){
			return;
		}
		gunShake.ShakeCamera(item.x, item.y, item.z, item.shakeRate);
	}
	
	public void Reset(){
		gunShake.transform.localPosition = Vector3.zero;
	}
}
