/*
 * Switches between game and menu states by enabling player components and toggling scene objects,
 * and briefly re-aims a UI transform in front of a target. OpenGame and GameState both show the
 * cursor only when the game is off. While isTime is set, Update calls Correct every frame for 0.3
 * seconds of real time.
 */
using UnityEngine;

public class InitGame : MonoBehaviour
{
	public DemoPlayer _DemoPlayer;
	public DemoPlayerController _DemoPlayerController;
	public Animation _Animation;
	public GameObject selfGob;
	public GameObject effectGob;
	public GameObject cursorGob;
	public GameObject warHumpGob;
	public GameObject fx_chongdongGob;
	public GameObject yunshiGob;

	bool isFirst = false;

	void Awake() {
	
	}

	Transform target = null;
	Transform UITom = null;
	float UIDistance;

	void Correct() {
		if (target == null || UITom == null) {
			return;
		}
		Vector3 lookPos = Vector3.zero;
		Vector3 tagUIPos = Vector3.zero;
		float angle = Vector3.Angle (target.forward, Vector3.up);
		// A forward exactly at 90 degrees from up moves this object, not UITom, and turns it to
		// face the target.
		if (angle == 90f) {
			lookPos = target.transform.position + target.forward * UIDistance;
			base.transform.position = lookPos;

			base.transform.LookAt (target.transform.position);
		} else {
			// For a unit forward, this cosine equals forward.y. Both branches add or subtract
			// |forward.y| along up, which removes that component and flattens the direction.
			// Example: forward (0, −0.6, 0.8) gives cos −0.6 and an offset of (0, 0, 0.8), which
			// normalizes to (0, 0, 1).
			float reangle = Mathf.Cos (angle * Mathf.PI / 180f);
			if (reangle <= 0) {
				//向上
				Vector3 downPos = target.transform.position + target.forward;
				Vector3 otherPos = downPos + Vector3.up * Mathf.Abs (reangle);
				Vector3 dirTemp = otherPos - target.transform.position;
				lookPos = target.transform.position + dirTemp.normalized * UIDistance;
				tagUIPos = target.transform.position + dirTemp.normalized * UIDistance * 2;
			} else {
				//向下
				Vector3 topPos = target.transform.position + target.forward;
				Vector3 otherPos = topPos - Vector3.up * Mathf.Abs (reangle);
				Vector3 dirTemp = otherPos - target.transform.position;
				lookPos = target.transform.position + dirTemp.normalized * UIDistance;
				tagUIPos = target.transform.position + dirTemp.normalized * UIDistance * 2;
			}
			UITom.position = lookPos;
			// The look point is at twice the distance, so UITom faces away from the target along
			// the same line.
			UITom.LookAt (tagUIPos);
		}
	}

	void Update() {
		if (isTime) {
			Correct ();
			// realtimeSinceStartup ignores timeScale, so the 0.3 second window runs out even while
			// the game is paused.
			if (Time.realtimeSinceStartup - correctStartTime >= 0.3f) {
				isTime = false;
			}
		}
	}
		
	public void OpenGame(bool state) {
		base.enabled = state;
		// The player component is only switched on here; passing false leaves it enabled.
		if (state) {
			_DemoPlayer.enabled = state;
		}
		_DemoPlayerController.enabled = state;
		_Animation.enabled = state;
		effectGob.SetActive (state);
		cursorGob.SetActive (!state);
		warHumpGob.SetActive(state);
	}

	public void GameState(bool state) {
		_DemoPlayerController.enabled = state;
		cursorGob.SetActive (!state);
		warHumpGob.SetActive(state);
	}

	public void OpenUI() {
	}

	/// <summary>
	/// 修正方向 UI
	/// </summary>
	public bool isMianUI;


	public CardboardHead cardboardHead;

	void StartTrack() {
		// The CardboardHead is looked up once in the children and cached before rotation tracking
		// is turned on.
		if (cardboardHead == null) {
			cardboardHead = GetComponentInChildren<CardboardHead>();
		}
		cardboardHead.trackRotation = true;
	}

	bool isTime = false;
	float correctStartTime;
	Transform menuPivotTom;
}
