/*
 * Sets up the loading screen when its object starts: it moves the player to the origin, spawns the
 * loading panel as a child, hands that panel the target scene and a five-second fill time, and
 * removes the player's screen-load object. Two more methods control head tracking.
 * OpenLoadingCorrent turns head rotation tracking off, points the head straight ahead and starts a
 * short real-time window. StartTrack turns rotation tracking back on.
 */
using UnityEngine;
using ProgressBar;
using DG.Tweening;
using UnityEngine.UI;

public class OpenLoading : MonoBehaviour {
	bool isTime;
	Transform target;
	Transform UITom;
	float UIDistance;
	float correctStartTime;
	Transform menuPivotTom;
	CardboardHead cardboardHead;	
	// Use this for initialization
	void Start () {
		if (DemoPlayer.Instance!=null) {
			DemoPlayer.Instance.transform.position = Vector3.zero;
			DemoPlayer.Instance.transform.rotation = Quaternion.identity;
		}
        // The panel is built from a UI resource fetched by name and parented here at zero local
        // offset, so it follows this object's position and rotation.
        GameObject LoadingUI = Object.Instantiate(ResourcesFactory.Instance.GetUIResources("PanelLoading"));
        LoadingUI.transform.parent = gameObject.transform;
        LoadingUI.transform.localPosition = new Vector3(0f, 0f, 0f);
        LoadingUI.transform.localRotation = Quaternion.identity;

        UILoading loadui = LoadingUI.GetComponent<UILoading>();
        loadui.sceneName = GlobalVariable.SceneName;
        // UILoading compares this value against seconds summed from Time.deltaTime, so the bar
        // fills for five seconds before skipping is offered.
        loadui.TargetTimes = 5;

        Transform screenLoadObj = DemoPlayer.Instance.FindInChildren<Transform>("UIScreenLoad");
        if (screenLoadObj != null)
        {
            Object.Destroy(screenLoadObj.gameObject);
        }
    }

    void Update() {
        if (isTime)
        {
            // Real time since startup is used, so the 0.1 s window ignores Time.timeScale; when it
            // ends, Update only clears the flag.
            if (Time.realtimeSinceStartup - correctStartTime >= 0.1f)
            {
                isTime = false;
            }
        }
    }
    public void OpenLoadingCorrent() {
        if (cardboardHead == null)
        {
            // The head is looked up under the player once and then cached for both methods.
            cardboardHead = DemoPlayer.Instance.transform.FindInChildren<CardboardHead>("Head");
        }
        cardboardHead.trackRotation = false;
        cardboardHead.transform.rotation = Quaternion.identity;
        isTime = true;
        correctStartTime = Time.realtimeSinceStartup;
    }
    void StartTrack()
    {
        if (cardboardHead == null)
        {
            cardboardHead = DemoPlayer.Instance.transform.FindInChildren<CardboardHead>("Head");
        }
        // Only tracking is restored here; the rotation is not reset.
        cardboardHead.trackRotation = true;
    }
}
