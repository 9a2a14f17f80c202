// Replacement for the Camera Path Animator asset's CameraPath and CameraPathSpeed: only what the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Speed on one segment of a path, in units per second.</summary>
[Serializable]
public class CameraPathSpeed
{
    public float speed;
}

/// <summary>
/// A polyline path. points are local to this transform, in order; speedList[i].speed is the
/// speed on the segment that starts at point i.
/// </summary>
public class CameraPath : MonoBehaviour
{
    public List<Vector3> points = new List<Vector3>();
    public List<CameraPathSpeed> speedList = new List<CameraPathSpeed>();

    /// <summary>World position at fraction t (0..1) of the path's length.</summary>
    public Vector3 GetPathPosition(float t)
    {
        List<Vector3> world = WorldPoints();
        if (world.Count == 0) return transform.position;
        float total = Length(world);
        return PositionAtDistance(world, Mathf.Clamp01(t) * total);
    }

    /// <summary>The points in world space.</summary>
    internal List<Vector3> WorldPoints()
    {
        List<Vector3> world = new List<Vector3>();
        if (points == null) return world;
        foreach (Vector3 p in points) world.Add(transform.TransformPoint(p));
        return world;
    }

    /// <summary>Speed on segment i: its entry when above 0, else the last entry above 0 before it, else 1.</summary>
    internal float SegmentSpeed(int i)
    {
        if (speedList != null)
        {
            for (int k = Math.Min(i, speedList.Count - 1); k >= 0; k--)
            {
                if (speedList[k] != null && speedList[k].speed > 0f) return speedList[k].speed;
            }
        }
        return 1f;
    }

    internal static float Length(List<Vector3> world)
    {
        float total = 0f;
        for (int i = 0; i + 1 < world.Count; i++) total += Vector3.Distance(world[i], world[i + 1]);
        return total;
    }

    internal static Vector3 PositionAtDistance(List<Vector3> world, float distance)
    {
        if (world.Count == 0) return Vector3.zero;
        for (int i = 0; i + 1 < world.Count; i++)
        {
            float seg = Vector3.Distance(world[i], world[i + 1]);
            if (distance <= seg)
            {
                return seg > 0f ? Vector3.Lerp(world[i], world[i + 1], distance / seg) : world[i];
            }
            distance -= seg;
        }
        return world[world.Count - 1];
    }
}
