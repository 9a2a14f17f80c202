/*
 * Base game state; StateManager calls EnterState, then Excute each frame, then LeaveState.
 */
using UnityEngine;

public class BaseState {
	public BaseState(){}
	
	public virtual void EnterState(){}
	public virtual void LeaveState(){}
	public virtual void Excute(){}
}
