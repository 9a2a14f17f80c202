/*
 * Drives gaze-style button presses. While isCheck is set, each frame casts a ray from the main
 * camera along its forward direction. Hitting a UIDemoButton sends it Add, and hitting nothing
 * broadcasts ResetButton through UIEvent. When a button later broadcasts ButtonDown, OnButtonDown
 * turns checking off and dispatches on the button's type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{

	private static UIController instance;

	RaycastHit hitPoint;
	Ray ray;

	public static UIController Instance
	{
		// The instance is fetched lazily from MonoInstancePool on first access. OnDestroy clears
		// the cached reference, so a later access fetches it again.
		get
		{
			if (instance == null)
			{
				instance = MonoInstancePool.getInstance<UIController>(false, "_UIController");
			}
			return instance;
		}

	}

	public bool isCheck;
	[SerializeField]
	private float checkDis = 50;
	
	// Use this for initialization
	void Start ()
	{
		
	}

	private void Awake()
	{

		UIEvent.Subscribe(UIButtonEvent.ButtonDown, OnButtonDown);

	}


	// Update is called once per frame
	void Update ()
	{
		if (isCheck)
		{
			Raycast();
		}
	}

	//射线检测
	private void Raycast()
	{
		transform.localRotation=Quaternion.identity;

		//射线的发射点  Camera.main为公共摄像机
		hitPoint = new RaycastHit();
		ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
		// Only hits within checkDis units count. A hit on an object without UIDemoButton neither
		// adds progress nor resets the buttons.
		if (Physics.Raycast(ray, out hitPoint, checkDis))
		{
			Debug.Log("name:" + hitPoint.transform.name);
			UIDemoButton uiButton = hitPoint.transform.GetComponent<UIDemoButton>();
			if (uiButton != null)
			{
				// SendMessage reaches Add even though Add is private on UIDemoButton.
				uiButton.SendMessage("Add");
            }
		}
		else
		{
			RestButton();
		}
	}

	private void RestButton()
	{
		UIEvent.Notify(UIButtonEvent.ResetButton, null);
	}


	public void OnButtonDown(string eventId, object para)
	{
		Debug.LogError("OnButtonDown");
		isCheck = false;
		if (para == null) {
			return;
		}
		UIData uiData = para as UIData;
		switch (uiData.type) {
			case ButtonType.UIStart:
				OnUIStart ();
				break;
			default:
				Debug.LogError ("=====ButtonType.UIStart is null=====");
				break;
		}
	}

	/// <summary>
	/// 显示游戏界面
	/// </summary>
	void OnUIStart() {
		Debug.LogError ("OnUIStart");
	}


	private void OnDestroy()
	{
		UIEvent.Unsubscribe(UIButtonEvent.ButtonDown, OnButtonDown);
		instance = null;
	}


}
