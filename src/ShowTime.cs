/*
 * Mirrors the animator's current time, animationTime times editorPercentage, into time for
 * display.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class ShowTime : MonoBehaviour {
    public float time = 0;
    public CameraPathAnimator animator;
	void Update () {
	}

    void OnGUI()
    {
        time = animator.animationTime*animator.editorPercentage;
    }
}
