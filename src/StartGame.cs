/*
 * Idle starting state that marks the main UI as active and logs on entry; its other callbacks do
 * nothing.
 */
using UnityEngine;

public class StartGame : BaseState {
    public override void EnterState()
    {
        if(GlobalVariable.initGame != null){
			GlobalVariable.initGame.isMianUI = true;
		}
        Debug.Log("EnterState");

    }

    public override void Excute()
    {
    }

    public override void LeaveState()
    {
    }
}
