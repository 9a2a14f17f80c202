/*
 * Holds the flight paths as children: each child is one path, and its own children are the
 * waypoints in order. Both getters return a new array of one path's waypoints. GetRandeomPath
 * picks from all children, active or not, while GetPathByActive picks only among active ones.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PathController : MonoBehaviour {
    public static PathController instance;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {
    }
    private void OnDestroy()
    {
        instance = null;
    }
   
    /// <summary>
    /// 随机取出所有路径中的一条
    /// </summary>
    /// <returns></returns>
    public Transform[] GetRandeomPath()
    {
        int rad = Random.Range(0, transform.childCount);
        Transform t = transform.GetChild(rad);
        Transform[] rs = new Transform[t.childCount];
        for (int i = 0; i < t.childCount; i++)
        {
            rs[i] = t.GetChild(i);
        }
        return rs;
    }

    public Transform[] GetPathByActive()
    {
        List<Transform> listT = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i).gameObject.activeSelf) listT.Add(transform.GetChild(i));
        // Needs at least one active path; with none, the range is 0 and indexing the empty list
        // throws.
        int rad = Random.Range(0, listT.Count);
        Transform t = listT[rad];
        Transform[] rs = new Transform[t.childCount];
        for (int i = 0; i < t.childCount; i++)
        {
            rs[i] = t.GetChild(i);
        }
        return rs;
    }
}
