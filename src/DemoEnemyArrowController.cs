/*
 * Keeps indicator arrows for enemies near the player, pooling arrow objects in an active and an
 * inactive list. While isCheck is set, Update asks MyNPCController for targets within the current
 * weapon's attack distance. It adds an arrow for each target inside the camera's view cone that
 * has none, and removes the arrow of each returned target that falls outside the cone. New arrows
 * are clones of this object's first child, made only when no inactive arrow can be reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemoEnemyArrowController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; unlike the pool, nothing creates it on demand.
    /// </summary>
    public static DemoEnemyArrowController instance;
    public bool isCheck = false;
    public GameObject arrow;
    public List<DemoArrow> activeArrow = new List<DemoArrow>();
    public List<DemoArrow> notActiveArrow = new List<DemoArrow>();
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The first child is the arrow template. Start runs before any clone is parented here, so
        // index 0 is the template.
        arrow = transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (isCheck)
            AddArrow();
    }

    /// <summary>
    /// Null is ignored; otherwise the arrow is hidden and moved from the active list to the
    /// inactive one.
    /// </summary>
    public void RemoveArrow(DemoArrow arrow)
    {
        if (arrow == null)
        {
            return;
        }
        arrow.gameObject.SetActive(false);
        notActiveArrow.Add(arrow);
        activeArrow.Remove(arrow);
    }

    /// <summary>
    /// Objects without a DemoArrow component are ignored.
    /// </summary>
    public void RemoveArrow(GameObject gob)
    {
        DemoArrow arrow = gob.GetComponent<DemoArrow>();
        if (arrow != null)
        {
            RemoveArrow(arrow);
        }
    }

    void AddArrow()
    {
        // Without a weapon, or with a zero attack distance, no targets are gathered this frame.
        if (DemoPlayerController.instance.weapon == null)
        {
            return;           
        }
        float attackRadiu = DemoPlayerController.instance.weapon.weaponItem.attackDis;


        if (attackRadiu == 0)
        {
            Debug.Log("attackRadiu is 0");
            return;
        }
        // Targets nearer than GlobalConfig.aimMinDis or farther than the weapon range are left
        // out. Arrows whose targets are not in this list keep their state this frame.
        List<Transform> list = MyNPCController.instance.GetAllNpcByRadius(DemoPlayerController.instance.bodyObj, attackRadiu, GlobalConfig.aimMinDis);
        for (int i = 0; i < list.Count;i++)
        {
            GameObject gob = list[i].gameObject;
            if (IsInView(gob))
            {
                if (!isHaveAdd(gob))
                {
                    InstanceArrow(gob);
                }
            }
            else
            {
                if (isHaveAdd(gob))
                {
                    RemoveArrow(gob);
                }
            }
        }
    }

    DemoArrow InstanceArrow(GameObject target)
    {
        // Only targets with a CommonPlane get an arrow, because its item supplies the lock icon.
        CommonPlane cp = target.GetComponent<CommonPlane>();
        if (cp == null)
        {
            return null;
        }
        DemoArrow tempArrow = null;
        // Reuses notActiveArrow[0] when one exists; otherwise it clones the template at the origin
        // under this controller and adds a DemoArrow.
        if (notActiveArrow.Count == 0)
        {
            GameObject clone = (Instantiate(arrow, Vector3.zero, Quaternion.identity)) as GameObject;
            clone.transform.parent = transform;
            tempArrow = clone.AddComponent<DemoArrow>();
            activeArrow.Add(tempArrow);

        }
        else
        {
            tempArrow = notActiveArrow[0];
            activeArrow.Add(tempArrow);
            notActiveArrow.Remove(tempArrow);
        }
        tempArrow.target = target;
        // Each arrow is given a dis of 6 for its target.
        tempArrow.dis = 6;
        tempArrow.lockIcon = cp.item.lockIcon;
        tempArrow.gameObject.SetActive(true);
        return tempArrow;
    }

    /// <summary>
    /// Vector3.Angle gives 0 to 180 degrees between the camera's forward and the direction to the
    /// target. For example, with fieldOfView 60, targets within 40 degrees of forward count as in
    /// view.
    /// </summary>
    bool IsInView(GameObject gob)
    {
        Vector3 target = gob.transform.position - Camera.main.transform.position;
        float angle = Vector3.Angle(target, Camera.main.transform.forward);
        if (angle < Camera.main.fieldOfView - 20)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Linear search of active arrows by target, so it costs one pass per call.
    /// </summary>
    bool isHaveAdd(GameObject gob)
    {
        for (int i = 0; i < activeArrow.Count; ++i)
        {
            if (activeArrow[i].target.Equals(gob))
            {
                return true;
            }
        }
        return false;

    }

    void OnDestroy()
    {
        instance = null;
    }

    public void ClearArrow()
    {
        // Checking stops first, so Update does not add arrows while the pools are destroyed. Null
        // entries, such as arrows already destroyed, are skipped.
        isCheck = false;
        for (int i=0;i<activeArrow.Count;i++)
        {
            if(activeArrow[i] != null)
            {
                Destroy(activeArrow[i].gameObject);
            }
        }
        activeArrow.Clear();
        for (int i = 0; i < notActiveArrow.Count; i++)
        {
            if (notActiveArrow[i] != null)
            {
                Destroy(notActiveArrow[i].gameObject);
            }
        }
        notActiveArrow.Clear();
    }
}
