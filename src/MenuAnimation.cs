/*
 * Parents four menu panels to pivots set 3.2 units around this object, then turns the object about
 * its X axis in 90-degree steps so that another panel faces forward. Init has to run before either
 * rotate method, because it caches the transform that the coroutine reads and writes. Both rotate
 * methods pick the angle the same way. RotateMainMune first snaps the object to the negated angle,
 * so its turn ends at zero rotation. OnEnable resets the rotation each time the object is enabled.
 */
using UnityEngine;
using System.Collections;


public class MenuAnimation : MonoBehaviour
{
    private Transform _transform;
	
	public float RotateTime=1f;
	
	private float _rotateAngle=90f;
	
	/// <summary>
	/// Needs at least four panels. Each panel is zeroed under its pivot, so the pivot alone places
	/// it. For example, a turn of -90 degrees about X carries pivot0's spot (0,3.2,0) to
	/// (0,0,-3.2), where pivot1 starts.
	/// </summary>
	public void Init(GameObject[] menus)
	{
		_transform=gameObject.transform;

		
		GameObject pivot0=new GameObject("pivot0");
		pivot0.transform.parent=_transform;
		pivot0.transform.localPosition=new Vector3(0,3.2f,0);
		pivot0.transform.localEulerAngles=new Vector3(90,0,0);
		menus[0].transform.parent=pivot0.transform;
		menus[0].transform.localPosition=Vector3.zero;
		menus[0].transform.localRotation=Quaternion.identity;
		
		GameObject pivot1=new GameObject("pivot1");
		pivot1.transform.parent=_transform;
		pivot1.transform.localPosition=new Vector3(0,0,-3.2f);
		pivot1.transform.localRotation=Quaternion.identity;
		menus[1].transform.parent=pivot1.transform;
		menus[1].transform.localPosition=Vector3.zero;
		menus[1].transform.localRotation=Quaternion.identity;
		
		GameObject pivot2=new GameObject("pivot2");
		pivot2.transform.parent=_transform;
		pivot2.transform.localPosition=new Vector3(0,-3.2f,0);
		pivot2.transform.localEulerAngles=new Vector3(-90,0,0);
		menus[2].transform.parent=pivot2.transform;
		menus[2].transform.localPosition=Vector3.zero;
		menus[2].transform.localRotation=Quaternion.identity;
		
		GameObject pivot3=new GameObject("pivot3");
		pivot3.transform.parent=_transform;
		pivot3.transform.localPosition=new Vector3(0,-3.2f,0);
		pivot3.transform.localEulerAngles=new Vector3(-90,0,0);
		menus[3].transform.parent=pivot3.transform;
		menus[3].transform.localPosition=Vector3.zero;
		menus[3].transform.localRotation=Quaternion.identity;
	}
	
	void OnEnable ()
	{
		gameObject.transform.localRotation=Quaternion.identity;
	}
	
	public void RotateMainMune(bool clockwise)
	{
		// clockwise gives +90 and otherwise -90. Starting at the negated angle makes the coroutine
		// end this turn exactly at identity.
		float angle=clockwise?_rotateAngle:-_rotateAngle;
		gameObject.transform.localRotation=Quaternion.Euler(new Vector3(-angle,0,0));
		StartCoroutine(RotateOverTime(Vector3.right * angle, RotateTime));
	}
	
	public void RotateAnimation(bool clockwise)
	{
		float angle=clockwise?_rotateAngle:-_rotateAngle;
		StartCoroutine(RotateOverTime(Vector3.right * angle, RotateTime));
	}
	
	IEnumerator RotateOverTime(Vector3 byAngles, float inTime)
	{
		// The target is the current Euler angles plus byAngles, so repeated calls step on from
		// wherever the last turn stopped.
		Quaternion fromAngle=_transform.localRotation;
		Quaternion toAngle=Quaternion.Euler(_transform.localEulerAngles + byAngles);
		float t = 0.0f;
		while (t < 1.0f)
	    {
			_transform.localRotation = Quaternion.Lerp(fromAngle, toAngle, t);
			yield return null;  // just return out for 1 frame, continue on next loop start
			// Unscaled time keeps the turn moving while Time.timeScale is 0. With RotateTime 1 the
			// turn takes about one second, and an inTime of 0 makes t infinite after one frame.
			t += Time.unscaledDeltaTime / inTime;  // approx +1 after time passes
		}
		// The loop exits once t reaches 1 without lerping at 1, so the exact target is set here.
		_transform.localRotation = toAngle;
	}
} 
