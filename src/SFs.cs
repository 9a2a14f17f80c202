/*
 * Static helpers that find a Transform or component under a host by exact object name. Extension
 * methods here also reparent a transform and reset its local pose. A search returns the first
 * match in GetComponentsInChildren order, which includes the host itself. It returns null on a
 * null host or when nothing matches.
 */
using System;
using UnityEngine;

public static class SFs
{

    public static Transform FindInChildren(Transform tr, string name, bool includeInactive = false)
    {
        if (null == tr)
        {
            return null;
        }
        // Inactive objects are skipped unless includeInactive is true, while the other two
        // overloads always include them.
        Transform[] trs = tr.GetComponentsInChildren<Transform>(includeInactive);

        for (int i = 0, count = trs.Length; i < count; i++)
        {
            Transform t = trs[i];
            if (name == t.name)
            {
                return t;

            }

        }
        return null;

    }

    public static Component FindInChildren(string typeStr, Component host, string name = null)
    {
        if (host != null)
        {
            // A short name that doesn't resolve is retried as a UnityEngine type: Renderer becomes
            // UnityEngine.Renderer in the UnityEngine assembly.
            Type t = Type.GetType(typeStr);
            if (t == null)
                t = Type.GetType(string.Format("UnityEngine.{0},UnityEngine", typeStr));

            // With no name, only the host's own component is returned, and children aren't
            // searched.
            if (string.IsNullOrEmpty(name))
            {
                return host.GetComponent(t);
            }
            Component[] temp = host.GetComponentsInChildren(t, true);
            for (int i = 0; i < temp.Length; i++)
            {
                if (name == temp[i].name)
                {
                    return temp[i];
                }
            }
        }
        return null;
    }

    public static T FindInChildren<T>(this Component host, string name = null) where T : Component
    {
        if (host == null)
        {
            return null;
        }
        if (string.IsNullOrEmpty(name))
        {
            return host.GetComponent<T>();
        }
        T[] temp = host.GetComponentsInChildren<T>(true);
        for (int i = 0; i < temp.Length; i++)
        {
            if (name == temp[i].name)
            {
                return temp[i];
            }
        }
        return null;
    }

    public static void SetParentAndReset(this Transform child, Transform parent, bool ifActive = true)
    {
        if (child == null || parent == null)
        {
            return;
        }
        // Assigning parent keeps the world pose, so local position, rotation and scale are then
        // overwritten to sit exactly on the parent.
        child.parent = parent.transform;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
        child.gameObject.SetActive(ifActive);
    }

    /// <summary>
    /// 设置父物体，但是不隔绝缩放
    /// </summary>
    /// <param name="child"></param>
    /// <param name="parent"></param>
    /// <param name="ifActive"></param>
    public static void SetParentNotChangScale(this Transform child, Transform parent, bool ifActive = true)
    {
        if (child == null || parent == null)
        {
            return;
        }
        // Works like SetParentAndReset, except localScale stays as Unity recomputed it, so the
        // child keeps its world scale.
        child.parent = parent.transform;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.gameObject.SetActive(ifActive);
    }

    /// <summary>
    /// UI专用，不隔绝scale
    /// </summary>
    /// <param name="child"></param>
    /// <param name="parent"></param>
    /// <param name="ifActive"></param>
    public static void SetParentNotChangScale(this Transform child, Vector3 parentPos, bool ifActive = true)
    {
        if (child == null)
        {
            return;
        }
        // No parenting happens: the child moves to the world position, and only its local rotation
        // is reset.
        child.position = parentPos;
        child.localRotation = Quaternion.identity;
        child.gameObject.SetActive(ifActive);


    }


}
