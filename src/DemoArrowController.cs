/*
 * Pools FlagArrow markers for nearby NPCs that the main camera is not facing. While isCheck is
 * set, each Update gets NPCs around the player body and gives each out-of-view NPC without a
 * marker a new one. It returns markers to the pool once their NPC comes into view. Markers move
 * between activeArrow and notActiveArrow instead of being destroyed; ClearArrow ends the cycle and
 * destroys both pools.
 */
using System.Collections.Generic;
using UnityEngine;

public class DemoArrowController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; callers must not use it before Awake or after the
    /// controller is destroyed.
    /// </summary>
    public static DemoArrowController instance;

    public bool isCheck;
	public GameObject arrow;
    //正在活跃的状态
    public List<FlagArrow> activeArrow = new List<FlagArrow>();

    //未活跃的状态
    public List<FlagArrow> notActiveArrow = new List<FlagArrow>();

    private void Awake()
    {
        instance = this;
    }

	private void Start ()
	{
	    // The first child is the template for every new marker, so the prefab needs at least one
	    // child at index 0.
	    arrow=transform.GetChild(0).gameObject;
	}
	
	private void Update ()
	{
	    if (isCheck)
	    {
	        AddArrow();
	    }

	}

    /// <summary>
    /// Objects without a FlagArrow component are ignored.
    /// </summary>
    public void RemoveArrow(GameObject gob)
    {
        FlagArrow arrow = gob.GetComponent<FlagArrow>();
		
        if (arrow != null)
        {
            RemoveArrow(arrow);
        }
    }

    /// <summary>
    /// Hiding and moving the marker to notActiveArrow lets InstanceArrow reuse it.
    /// </summary>
    public void RemoveArrow(FlagArrow arrow)
    {
        if (arrow == null)
            return;

        arrow.gameObject.SetActive(false);
        notActiveArrow.Add(arrow);
        activeArrow.Remove(arrow);
    }


    private void AddArrow()
    {
        // The 300 is the radius passed to the NPC query around the player body.
        List<Transform> npcList = MyNPCController.instance.GetAllNpcByRadius(DemoPlayerController.instance.bodyObj,300,0);
        for (int i = 0; i < npcList.Count; i++)
        {
            var gob = npcList[i].gameObject;
            if (!IsInView(gob))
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


    /// <summary>
    /// Takes the first pooled marker if one exists; otherwise it clones the template under this
    /// transform and adds a FlagArrow. In both cases it retargets and shows the marker.
    /// </summary>
    private FlagArrow InstanceArrow(GameObject target)
    {
        FlagArrow FlagArrow = null;
        if (notActiveArrow.Count == 0)
        {
            var GO = Instantiate(arrow, Vector3.zero, Quaternion.identity) as GameObject;
            GO.transform.parent = transform;
            FlagArrow = GO.AddComponent<FlagArrow>();
            activeArrow.Add(FlagArrow);
        }
        else
        {
            FlagArrow = notActiveArrow[0];
            activeArrow.Add(FlagArrow);
            notActiveArrow.Remove(FlagArrow);
        }

        FlagArrow.target = target;
        FlagArrow.dis = 1;
        FlagArrow.gameObject.SetActive(true);
        return FlagArrow;
    }

    /// <summary>
    /// 判断物体是否在摄像机内
    /// </summary>
    /// <param name="gob"></param>
    /// <returns></returns>
    public bool IsInView(GameObject gob)
    {
        // An object counts as in view only if the angle between the camera's forward and the
        // direction to it is below half of Camera.fieldOfView, which Unity measures vertically.
        // For example, a 60° field gives a 30° cone; everything else returns false.
        Vector3 dir = gob.transform.position - Camera.main.transform.position;
        float angle = Vector3.Angle(dir, Camera.main.transform.forward);
        if (angle < Camera.main.fieldOfView / 2)
            return true;

        float angle2 = Vector3.Dot(Camera.main.transform.forward,dir.normalized);

        if(angle2 < 0){
            return false;
        }
        return false;

    }

    /// <summary>
    /// A linear scan over active markers comparing each target with gob.
    /// </summary>
    private bool isHaveAdd(GameObject gob)
    {
        for (int i = 0; i < activeArrow.Count; i++)
        {
            if (activeArrow[i].target.Equals(gob))
                return true;
        }
        return false;
    }


    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Turns checking off first so Update stops adding markers, then destroys pooled objects in
    /// both lists; afterwards InstanceArrow clones fresh markers.
    /// </summary>
    public void ClearArrow ()
    {
        isCheck = false;
        
        for (int i = 0; i < activeArrow.Count; i++) {
            if (activeArrow[i] != null) {
                Destroy (activeArrow[i].gameObject);
                
            }

        }
        
        activeArrow.Clear ();
        for (int i = 0; i < notActiveArrow.Count; i++) {
            if (notActiveArrow[i] != null) {
                
                Destroy (notActiveArrow[i].gameObject);
                
            }
        }
        
        notActiveArrow.Clear ();
    }



}
