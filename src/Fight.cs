/*
 * Main combat state. EnterState resets time scale and pending timers, shows the player, and
 * schedules GameEnter after 5 s through TimerManagerTest. GameEnter starts scene music and score
 * UI, reads the wave wait time, then runs Move immediately after a restart or after 4 s otherwise.
 * Move schedules StartFire after delayTime, which enables attacking and arrow checks. While the
 * pass effect plays, Excute counts 6 s and then stops it.
 */
using UnityEngine;

public class Fight : BaseState {
	/// <summary>
	/// Set in GameEnter from the scene's group data and consumed by Move; LeaveState resets it to
	/// 0.
	/// </summary>
	private float delayTime;
	private System.Action action;
	private float time;
	private bool isTime;
	public override void EnterState ()
	{
		
		if(GlobalVariable.initGame != null){
			GlobalVariable.initGame.isMianUI = false;
		}
		Time.timeScale = 1;
		// Drops callbacks scheduled by the previous state before GameEnter is registered.
		TimerManagerTest.Clear();
		GlobalVariable.selfGob.SetActive(true);
		TimerManagerTest.Register(5, GameEnter, null);
	}
	
	private void GameEnter(object param){
		SceneItem item = GlobalConfig._SceneData.GetItemByID(GlobalVariable.SceneID);
		if(item == null){
			Debug.LogError("SceneItem is null");
		}
		GlobalVariable.PlayBgMusic(item.bgMusic);
		GlobalVariable.SetCamera();
		if(GlobalVariable.passAudio != null){
			GameObject.Destroy(GlobalVariable.passAudio.gameObject);
		}
		DemoPlayerController.instance.selfUI.isRotate = true;
		DemoPlayerController.instance.AddScore(0);
		DemoPlayerController.instance.ShowScore(true);
		
		MyNPCController.instance.StartCheckNPCNew();
		int maxCount = GlobalConfig.GroupData.GetMaxCount(GlobalVariable.SceneID);
		delayTime = GlobalConfig.GroupData.GetWaitTime(GlobalVariable.SceneID);	
		DemoPlayerController.instance.ShowTips(0, maxCount);
		// isRest is set by Fly when the next level has no fly prefab; it is consumed and cleared
		// here.
		if(GlobalVariable.isRest){
			Move(null);
			GlobalVariable.isRest = false;
		}else{
			
			// With the pass effect already running, no screen effect is started; Excute stops the
			// pass effect after 6 s instead.
			if(GlobalVariable.isPlayPassEffect){
			time = 0;
			TimerManagerTest.Register(4, Move, null);
			isTime = true;
			}else{
			GlobalVariable.PlayScreenEffect(4, false, null);	
				TimerManagerTest.Register(4, Move, null);
			}
			
		}
		
	}
	
	public override void LeaveState ()
	{
		GlobalVariable.StopPassEffectAndSound();
		// Clearing prevents a pending Move or StartFire from running after the state is left.
		TimerManagerTest.Clear();
		MyNPCController.instance.isRestarting = true;
		DemoEnemyArrowController.instance.isCheck = false;
		DemoEnemyArrowController.instance.ClearArrow();
		DemoArrowController.instance.isCheck = false;
		DemoArrowController.instance.ClearArrow();
		DemoPlayerController.instance.ShowMissileNum(0);
		DemoPlayerController.instance.missileAim.SetActive(false);
		DemoPlayerController.instance.CountdownUIState(false);
		DemoPlayerController.instance.ShowScore(false);
		DemoPlayerController.instance.HideTips();
		delayTime = 0;
	}
	
	public override void Excute ()
	{
		if(isTime){
			time += Time.deltaTime;
			if(time >= 6){
				StopPassEffect();
				isTime = false;
			}
		}
	}

	private void Move(object param){
		DemoPlayerController.instance.CrossHairState(true);
		TimerManagerTest.Register(delayTime, StartFire, null);
		GlobalVariable.yunshiEffect.gameObject.SetActive(true);
		GlobalVariable.yunshiEffect.Play();
		
	}
	
	private void StartFire(object param){
		
		DemoPlayerController.instance.isAttack = true;
		DemoPlayerController.instance.StartShakeGun();
		DemoEnemyArrowController.instance.isCheck = true;
		DemoArrowController.instance.isCheck = true;
	}
	
	private void StopPassEffect(){
		
		if(GlobalVariable.isPlayPassEffect){
			GlobalVariable.StopPassEffectAndSound();
			GlobalVariable.isPlayPassEffect = false;
			GlobalVariable.canOpenpause = true;
		}
		
		
	}
}
