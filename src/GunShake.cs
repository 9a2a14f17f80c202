/*
 * Shakes this object's local position. ShakeCamera sets a target offset and a duration. Update
 * then moves toward the offset for the first half, back for the second half, and finally snaps to
 * zero and stops.
 */
using UnityEngine;

public class GunShake : MonoBehaviour
{
    private float shakeTime;
    private float frameTime;
    public bool isShakeCamera;
    private float fps = 20.0f;
    public Vector3 screenShakePos;
    private Vector3 oriPos;
    private Vector3 speed;
    private Vector3 forePos;

    private float runTime; 

    // Use this for initialization
    void Start()
    {
        oriPos = transform.localPosition;
    }

    // Update is called once per frame

    void Update()
    {
        if(isShakeCamera)
        {
            //向左
            if(runTime <= shakeTime / 2f)
            {
                transform.localPosition = forePos + Time.deltaTime * speed;
            }
            else if(runTime > shakeTime / 2f && runTime <= shakeTime)
            {
                transform.localPosition = forePos - Time.deltaTime * speed;
            }
            else
            {
                // The shake ends at local zero, not at oriPos.
                transform.localPosition = Vector3.zero;
                isShakeCamera = false;
            }
            // Each frame steps from the previous frame's position, so the path depends on
            // accumulated deltaTime.
            forePos = transform.localPosition;
            runTime += Time.deltaTime;
        }

    }

    public void ShakeCamera(float x, float y, float z, float rate)
    {
        runTime = 0f;
        // rate is shakes per second: rate 4 gives 0.25 seconds, and offset (0.1, 0, 0) gives speed
        // 0.4 per second, reaching 0.05 at the midpoint.
        shakeTime = 1 / rate;
        screenShakePos = new Vector3(x, y, z);
        forePos = Vector3.zero;
        speed = screenShakePos / shakeTime;
        isShakeCamera = true;
    }
}
