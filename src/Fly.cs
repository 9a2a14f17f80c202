/*
 * Transition between levels. It stops firing and advances SceneID to the current scene's
 * nextLevel. When that scene's flyPrefab is the literal "null", it hides the player, fades the
 * music, runs a 2 s screen effect that then loads the scene, and sets isRest so Fight skips its
 * entry delay. It also flags the new scene as last when its nextLevel is -1.
 */
using UnityEngine;

public class Fly : BaseState {
	private CameraPathEventListener listener;
	private CameraPathAnimator animator;
	private System.Action action;
	public override void EnterState ()
	{
		GlobalVariable.StopFire();
		SceneItem item = GlobalConfig._SceneData.GetItemByID(GlobalVariable.SceneID);
		// SceneID is overwritten before the second lookup, so nextItem describes the level being
		// entered.
		GlobalVariable.SceneID = item.nextLevel;
		
		SceneItem nextItem = GlobalConfig._SceneData.GetItemByID(GlobalVariable.SceneID);
		if(nextItem == null){
			Debug.LogError("///////SceneItem is null/////////");
			return;
		}
		if(nextItem.flyPrefab == "null"){
			if(GlobalVariable.selfGob == null){
				Debug.LogError("selfGob is null");
			}
			GlobalVariable.selfGob.SetActive(false);
			AudioManager.Instance.StopSound("Sounds/" + item.bgMusic, 2);
			GlobalVariable.PlayScreenEffect(2, true, GlobalVariable.LoadScene);
			GlobalVariable.isRest = true;
			
		}
		if(nextItem.nextLevel == -1){
			GlobalVariable.isLastScene = true;
		}else{
			GlobalVariable.isLastScene = false;
		}
	}
	
	public override void LeaveState ()
	{
	}
	
	public override void Excute ()
	{
	}
}
