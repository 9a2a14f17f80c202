/*
 * Keeps a marker mesh on its target, turned toward the main camera and scaled with camera
 * distance. It hands itself back to the enemy arrow controller once the target is gone, inactive,
 * or closer to the player body than GlobalConfig.aimMinDis.
 */
using UnityEngine;

public class DemoArrow : MonoBehaviour
{
    public GameObject target;
    public float dis;
    public string lockIcon;
    public float radiu = 0.6f;
    public Vector3 aimScale = new Vector3(0.25f, 0.25f, 0.25f);

    void OnEnable()
    {
        // The material is loaded on every enable, so setting lockIcon before activation decides
        // the look.
        gameObject.GetComponent<MeshRenderer>().material = Resources.Load("Materials/" + lockIcon) as Material;
    }

    void Update()
    {
        OffSet();
    }

    private void OffSet()
    {
        if (target == null || !target.activeSelf || Vector3.Distance(target.transform.position, DemoPlayerController.instance.bodyObj.transform.position) < GlobalConfig.aimMinDis)
        {
            DemoEnemyArrowController.instance.RemoveArrow(this);
            return;
        }
        transform.position = target.transform.position;
        transform.LookAt(Camera.main.transform.position);
        float dis = Vector3.Distance(target.transform.position, Camera.main.transform.position);

        // Scale grows linearly with camera distance, e.g. 10 units gives 5 × 0.25 = 1.25 per axis,
        // which keeps the apparent size roughly steady.
        float offsetDis = dis / 2;

        transform.localScale = aimScale * offsetDis;
    }
}
