/*
 * Moves an object either straight toward targetPos or along a closed curve through the points
 * transforms, built from one cubic Bezier segment per pair of neighbouring points. In straight
 * mode, speed grows by addSpeed every second. Each Update moves the object in the chosen mode,
 * then CheckMove snaps it to its end and disables the component once it is within minDistance;
 * cyclic curve movement never stops this way. Disabling runs every queued end action and then
 * clears the list. Plot turns a curve parameter into a position, and Move binary-searches that
 * parameter to advance about speed units per second.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Pathfinding;

public class PlayerMove : MonoBehaviour
{
    public bool isStraightLine;
    public Vector3 targetPos;
    public bool isCycle;
    public Transform[] points;
    public float addSpeed;
    private float time;
    public bool isRecovreView;
    public float minDistance = 0.1f;
    public float tangentLengths = 5f;
    public float speed = 1f;
    public bool isMove = true;
    public List<Action> endActionList = new List<Action>();

    public float MoveTime
    {
        // Returns a curve parameter, not seconds: it steps from 5 by 0.001 until Plot lies within
        // minDistance of the last point. With six points, Plot(5) starts segment 5 at points[5],
        // so the result is 5 at once.
        get
        {
            float step = 0.001f;
            float moveTime = 5f;
            while (Vector3.Distance(Plot(moveTime), points[points.Length - 1].position) > minDistance)
            {
                moveTime += step;
            }
            return moveTime;
        }
    }

    public Transform pointsParent
    {
        get
        {
            // With no points there is no parent to report, so null is returned.
            if (points.Length == 0)
                return null;
            return points[0].parent;
        }
    }

    void OnEnable()
    {
    }

    void Update()
    {
        if (isMove)
        {
            // The two checks are complementary, so exactly one movement mode runs per frame.
            if (isStraightLine)
                StraightMove();
            if (!isStraightLine)
                Move(true);
            CheckMove();
        }
    }

    void OnDisable()
    {
        endActionList.ForEach(item => item());
        endActionList.Clear();
    }

    void StraightMove()
    {
        // Speed accumulates every frame; with addSpeed 2, speed rises by 2 each second.
        speed += Time.deltaTime * addSpeed;
        transform.LookAt(targetPos);
        // LookAt first turns the object toward the target, so the local forward translation heads
        // straight at it.
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
    }

    void CheckMove()
    {
        if (!isMove)
            return;

        if (!isStraightLine)
        {
            // A curve only ends when it is not cyclic and the object is within minDistance of the
            // last point.
            if (!isCycle && points != null && points.Length > 0 &&
                Vector3.Distance(transform.position, points[points.Length - 1].position) < minDistance)
            {
                transform.position = points[points.Length - 1].position;
                // Disabling triggers OnDisable, which runs the queued end actions.
                enabled = false;
                isMove = false;
            }
        }
        else if (Vector3.Distance(transform.position, targetPos) < minDistance)
        {
            transform.position = targetPos;
            enabled = false;
            isMove = false;
        }
    }

    public Vector3 Plot(float t)
    {
        int count = points.Length;
        // The integer part of t picks the segment and the fraction is the position along it. The
        // modulo wraps the index, so with 4 points t = 5.25 gives segment points[1] to points[2],
        // a quarter of the way along.
        int index = Mathf.FloorToInt(t);
        Vector3 start = points[index % count].position;
        Vector3 end = points[(index + 1) % count].position;

        // Each tangent is the direction to the next point minus the direction to the previous one,
        // normalized. Because neighbouring segments share this rule at a common point, the curve
        // passes through each point smoothly.
        Vector3 startTangent = ((end - start).normalized - (points[(index - 1 + count) % count].position - start).normalized).normalized;
        Vector3 endTangent = ((points[(index + 2) % count].position - end).normalized - (points[(index + count) % count].position - end).normalized).normalized;

        Debug.DrawLine(start, start + startTangent * tangentLengths, Color.red);
        Debug.DrawLine(end - endTangent * tangentLengths, end, Color.green);

        return AstarMath.CubicBezier(start, start + startTangent * tangentLengths, end - endTangent * tangentLengths, end, t - index);
    }

    void Move(bool progress)
    {
        // The search window is [time, time + 1]; halving it until it is narrower than 0.0001 takes
        // about 14 passes. The search keeps the parameter whose point lies about step away from
        // the current position.
        float low = time;
        float high = time + 1f;
        float step = speed * Time.deltaTime;
        while (high - low > 0.0001f)
        {
            float mid = (low + high) / 2f;
            Vector3 pos = Plot(mid);
            if ((pos - transform.position).sqrMagnitude > step * step)
                high = mid;
            else
                low = mid;
        }

        time = (low + high) / 2f;
        Vector3 current = Plot(time);
        // The rotation faces a point 0.001 further along the curve, so the object looks along its
        // path.
        Vector3 ahead = Plot(time + 0.001f);
        transform.position = current;
        transform.rotation = Quaternion.LookRotation(ahead - current);
    }

    public void OnDrawGizmos()
    {
        if (points == null)
            return;

        // Drawing needs at least three points, and nothing is drawn if any point is null.
        if (points.Length >= 3)
        {
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i] == null)
                    return;
            }

            int count = points.Length;
            // Each segment, including the one closing from the last point back to the first, is
            // drawn as 100 straight pieces with the same tangent rule as Plot.
            for (int i = 0; i < count; i++)
            {
                Vector3 start = points[i].position;
                Vector3 end = points[(i + 1) % count].position;
                Vector3 startTangent = ((end - start).normalized - (points[(i - 1 + count) % count].position - start).normalized).normalized;
                Vector3 endTangent = ((points[(i + 2) % count].position - end).normalized - (points[(i + count) % count].position - end).normalized).normalized;

                Vector3 previous = start;
                for (int step = 1; step <= 100; step++)
                {
                    Vector3 next = AstarMath.CubicBezier(start, start + startTangent * tangentLengths, end - endTangent * tangentLengths, end, step / 100f);
                    Gizmos.DrawLine(previous, next);
                    previous = next;
                }
            }
        }
    }
}
