/*
 * Runs the intro sequence as a game state. EnterState parents the player object to the VR camera,
 * starts looping music at half volume, hides the crosshair, enables scene objects it finds by
 * path, and arms the countdown. Excute, called each frame, steps through timed phases: after 1.728
 * s it spawns the countdown effect, then plays numbered countdown clips once per second from 5
 * down to 0, starts the ship effect, hides the effect after 0.5 s, and after 4 s more disables the
 * tunnel object and switches music. LeaveState undoes the camera parenting, clears pending timers
 * and resets the countdown fields.
 */
using UnityEngine;

public class Appear : BaseState {
	private enum AppearState{
		None,
		CountdownEffect,
		CountdownSound,
		Move,
		GoToWorld
	}
	
	/// <summary>
	/// Selects the branch Excute runs; None makes Excute do nothing.
	/// </summary>
	private AppearState state;
	private float time;
	private System.Action action;
	
	private GameObject effect;
	
	/// <summary>
	/// The clip name is this prefix followed by count, so count 5 plays the clip ending in "05".
	/// </summary>
	private string sound = "Sounds/Vocoder_Countdown0";
	private int count = 5;
	/// <summary>
	/// While true, the CountdownSound branch waits; it is cleared only when the countdown effect
	/// spawns.
	/// </summary>
	private bool isCountDown = true;
	public GameObject light;
	public GameObject suiDao;
	public GameObject world;
	
	public override void EnterState ()
	{
		DemoPlayerController.instance.ShowTutorials();
		DemoPlayerController.instance.ShowDialog(1);
		if (GlobalVariable.initGame != null) {
			GlobalVariable.initGame.isMianUI = true;
		}
		GlobalVariable.selfGob.transform.parent = GlobalVariable.OVRCameraGob.transform;
		GlobalVariable.selfGob.transform.localPosition = new Vector3(0, 0.2f, 0.2f);
		GlobalVariable.selfGob.transform.localRotation = Quaternion.identity;
		state = AppearState.None;
		AudioManager.Instance.Play2DSound("Sounds/NamcoSounds", true, true);
		AudioManager.Instance.MusicDownToPercent("Sounds/NamcoSounds", 0.5f);
		DemoPlayerController.instance.CrossHairState(false);
		
		light  = GameObject.Find("SPACE_01/Light/Light_outside");
		if(light == null){
			Debug.LogError("light is null");
		}
		suiDao = GameObject.Find("SPACE_01/SuiDao");
		if(suiDao != null){
			suiDao.SetActive(true);
		}
		if(light != null){
			light.SetActive(true);
		}
		world  = GameObject.Find("SPACE_01/OUT/OUT_obj");
		if(world == null){
			Debug.LogError("world is null");
		}else {
			
			world.SetActive(true);
		}
		
		AudioManager.Instance.PlayAudio("Sounds/Vocoder_ProgramAccepted01", false, AudioType.SOUND, null, false, 1, false);
		// State is set last, so Excute starts the sequence only after all setup above has run.
		state = AppearState.CountdownEffect;
	}
	
	public override void LeaveState ()
	{
		AudioManager.Instance.StopCurrentMusic();
		TimerManagerTest.Clear();
		DemoPlayerController.instance.CrossHairState(true);
		if(DemoPlayer.Instance.ship_start != null){
			DemoPlayer.Instance.ship_start.Stop();
		}
		count = 5;
		isCountDown = true;
		time = 0;
		DemoPlayerController.instance.HideDialog();
		// Without the VR camera, the main-camera reparenting and the effect destroy below are
		// skipped.
		if(GlobalVariable.OVRCameraGob == null){
			
			return;
		}
		GlobalVariable.selfGob.transform.parent = Camera.main.transform;
		GlobalVariable.selfGob.transform.rotation = Quaternion.identity;
		if(effect != null){
			GameObject.Destroy(effect);
		}
	}
	
	public override void Excute ()
	{
		if(state == AppearState.CountdownEffect){
			time += Time.deltaTime;
			if(time >= 1.728f){
				effect = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_daojishi"));
				effect.transform.position = new Vector3(0, -0.35f, -10.1f);
				effect.SetActive(true);
				isCountDown = false;
				state = AppearState.CountdownSound;
				time = 0;
			}
			
		}else if(state == AppearState.CountdownSound){
			if(!isCountDown){
				// The first frame of this phase plays clip 5 at once. Each full second after that
				// plays the next clip: 4 at 1 s and so on down to 0 at 5 s, after which count is
				// -1.
				if(count == 5){
					AudioManager.Instance.PlayAudio(sound + count, false, AudioType.SOUND, null, false, 1, false);
					count--;
				}
				time += Time.deltaTime;
				if(time >= 1){
					// Keeps the overshoot, so 1.02 becomes 0.02 and the one-second cadence does
					// not drift.
					time %= 1;
					AudioManager.Instance.PlayAudio(sound + count, false, AudioType.SOUND, null, false, 1, false);
					count--;
				}
				// Reached only after clip 0 has played.
				if(count == -1){
					DemoPlayer.Instance.ship_start.Play();
					AudioManager.Instance.Play2DSound("Sounds/SpaceShip_Powerup", false, false);
					time = 0;
					state = AppearState.Move;
				}
			}
			
		}else if(state == AppearState.Move){
			time += Time.deltaTime;
			if(time >= 0.5f){
                if(effect != null) effect.SetActive(false);
				time = 0;
				state = AppearState.GoToWorld;
			}
			
		}else if(state == AppearState.GoToWorld){
			time += Time.deltaTime;
			if(time >= 4)
            {
                ShowOutWorld(null);
				GlobalVariable.PlayBgMusic("Space01");
                state = AppearState.None;
			}
			
		}
		
		
	}
	
	private void ShowOutWorld(object param){
		if(suiDao != null){
			suiDao.SetActive(false);
		}
		
	}
}
