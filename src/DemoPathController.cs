/*
 * Looks up path transforms by name among this object's hierarchy, through a static instance set in
 * Awake.
 */
using UnityEngine;

public class DemoPathController : MonoBehaviour
{
    public static DemoPathController instance;
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Inactive children and this transform itself are searched. It returns the first match in
    /// GetComponentsInChildren order, or null.
    /// </summary>
    public Transform GetPathByName(string name)
    {
        Transform t = null;
        Transform[] ts = transform.GetComponentsInChildren<Transform>(true);
        if (ts!= null && ts.Length > 0)
        {
            for (int i = 0; i < ts.Length; i++)
            {
                if (ts[i].name == name)
                {
                    return ts[i];
                }
            }
        }
        return t;
    }
}
