/*
 * Fades a black overlay by setting the alpha of the material's _TintColor each frame, and calls
 * action once duration has elapsed.
 */
using UnityEngine;
using System;

public class UIScreenLoad : MonoBehaviour
{


	public float duration = 0;
	float time = 0f;
	float minimum = 0f;
	float maxmum = 1f;

	public bool transparencyToBlack = false;

	MeshRenderer render;

	public Action action;

	public bool isEn = false;

	// Use this for initialization
	void Start ()
	{
		time = 0;
		render = GetComponent<MeshRenderer>();
		gameObject.name = "UIScreenLoad";
	}
	
	// Update is called once per frame
	float progress;
	
	void Update ()
	{		
		transform.localRotation=Quaternion.identity;
		
		if (transparencyToBlack) {
						time += Time.deltaTime;
						if (time >= duration && !isEn) {
							if (action != null) {
								action();
							}
							isEn = true;
						}
			
						// Alpha rises from 0 to 0.5 at duration and reaches 1 at twice duration,
						// where Lerp clamps. isEn makes action fire only once.
						progress = time / duration / 2.0f;
				} else {
						time += Time.deltaTime;
						if (duration <= time) {
							if (action != null)
							{
								action();
							}else {
								GlobalVariable.canOpenpause = true;
							}

							Destroy(gameObject);
						}
						// Alpha falls from 1 to 0; with duration 2, it is 0.5 at time 1. Destroy
						// only takes effect after this frame, so the colour is still set once
						// more.
						progress = (duration - time) / duration;
				}
		
		
		
		Color color = new Color (0, 0, 0, Mathf.Lerp (minimum, maxmum, progress));
		render.material.SetColor ("_TintColor", color);
	}


}
