/*
 * Static registry of game states keyed by GameStage. StateTransition leaves the current state and
 * enters the registered one. UpdateState ticks the current state only while isStart is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateManager {
	public static Dictionary<GameStage, BaseState> stateDic = new Dictionary<GameStage, BaseState>();
	
	public static BaseState currentState;
	public static GameStage currentGameState;
	private static bool isStart;
	
	public void UpdateState(){
		if(currentState != null && isStart){
			
			currentState.Excute();
		}
	}
	
	/// <summary>
	/// For an unregistered stage, the state just left stays current and Excute resumes on it.
	/// </summary>
	public static void StateTransition(GameStage stage){
		if(currentState != null){
			isStart = false;
			currentState.LeaveState();
		
		}
		if(stateDic.ContainsKey(stage)){
			currentState = stateDic[stage];
			currentGameState = stage;
			currentState.EnterState();
		}
		isStart = true;
	}
	
	public static void AddState(GameStage stage, BaseState state){
		if(stateDic == null){
			stateDic = new Dictionary<GameStage, BaseState>();
		}
		// The first registration for a stage is kept; later ones are ignored.
		if(stateDic.ContainsKey(stage)){
			return;
		}
		stateDic.Add(stage, state);
	}
	
}
