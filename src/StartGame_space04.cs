/*
 * Loads the space_01 scene after time seconds, starting a 2 s screen effect 2 s earlier so it ends
 * as the load begins; with the default 10, the effect starts at 8 s.
 */
using UnityEngine;

public class StartGame_space04 : MonoBehaviour {
	public float time = 10; 
	// Use this for initialization
	void Start () {
		Invoke("PlayEffect", time - 2);
		Invoke("EnterGame", time);
	}
	
	private void EnterGame(){
		Application.LoadLevel("space_01");
	}
	
	private void PlayEffect(){
        GlobalVariable.PlayScreenEffect(2f, true, null);
	}
}
