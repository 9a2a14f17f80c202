/*
 * A gaze button that counts the Add calls sent by UIController. Once the count reaches 100, it
 * broadcasts ButtonDown carrying its ButtonType.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIDemoButton : MonoBehaviour
{
	[SerializeField]
	private ButtonType type;

	public GameObject slider;
	private int progress;


	private void Awake()
	{
		UIEvent.Subscribe(UIButtonEvent.ResetButton, OnResetButton);
	}



	// Update is called once per frame
	void Update ()
	{
		
	}


	void Add()
	{
		progress++;
		Debug.Log("progress:" + progress);
		// Reached on the 100th Add call; every later call broadcasts again.
		if (progress >= 100)
		{
			UIData uidata=new UIData();
			uidata.type=type;
			UIEvent.Notify(UIButtonEvent.ButtonDown,uidata);			
		}
		
	}

	public void AddButtonEvent()
	{
		
	}


	public void OnResetButton(string eventId, object para)
	{
		Debug.Log("OnResetButton:type:" + type);	}
	private void ResetButton()
	{
		
	}

	private void OnDestroy()
	{
		UIEvent.Unsubscribe(UIButtonEvent.ResetButton, OnResetButton);
	}

}
