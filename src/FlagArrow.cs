/*
 * Places this arrow each frame on a circle of radius radiu around a point dis in front of the
 * camera, offset toward its target and rotated about z to point that way. It asks
 * DemoArrowController to remove it once the target is gone, inactive or in view.
 */
using UnityEngine;

public class FlagArrow : MonoBehaviour
{
    public GameObject target;
    public float dis;
    private Vector3 centerPos;
    public float radiu = 0.2f;
    public Vector3 aimScale = new Vector3(0.05f, 0.05f, 0.05f);

    private Quaternion rotation = Quaternion.identity;

    // Update is called once per frame
    void Update()
    {
        OffSet();
    }

    //偏移
    void OffSet()
    {
        // Removal is requested for a missing, inactive or visible target, but only a null target
        // stops the rest of this frame's positioning.
        if(target == null || target.activeSelf == false || DemoArrowController.instance.IsInView(target))
        {
            DemoArrowController.instance.RemoveArrow(this);
            if(target == null)
            {
                return;
            }
        }

        centerPos = Camera.main.transform.position + Camera.main.transform.forward * dis;

        Vector3 targetDirection = target.transform.position - Camera.main.transform.position;
        float angle = Vector3.Angle(targetDirection, Camera.main.transform.forward);
        Vector3 faceDirection = (target.transform.position - Camera.main.transform.position).normalized;
        // Distance along the target direction to the plane dis ahead of the camera: dis 1 and
        // angle 60 give 2. Past 90 degrees the cosine goes negative, facePoint lands behind the
        // camera, and Mathf.Sign below flips offsetDir back toward the target's side.
        float faceDis = dis / Mathf.Cos(angle * Mathf.PI / 180f);
        Vector3 facePoint = Camera.main.transform.position + faceDis * faceDirection;
        Vector3 offsetDir = (facePoint - centerPos).normalized * Mathf.Sign(faceDis);

        transform.position = centerPos+ offsetDir * radiu;
        float angleOff = OffAngle(offsetDir);
        transform.localEulerAngles = new Vector3(0, 0, angleOff);
        transform.localScale = aimScale;
    }

    float OffAngle(Vector3 vect)
    {
        float angle = 0;
        float radio = Mathf.Sqrt(vect.x * vect.x + vect.y * vect.y);
        // Angle of vect from the y axis using only x and y: (0,1) gives 0, and (1,0) gives 90,
        // then 270 after the final +180.
        float tempAngle = Mathf.Acos(vect.y / radio) * 180 / Mathf.PI;
        if(vect.x > 0)
        {
            angle = -tempAngle + 180;
        }
        if(vect.x <= 0)
        {
            angle = tempAngle - 180;
        }
        angle += 180;
        return angle;
    }
}
