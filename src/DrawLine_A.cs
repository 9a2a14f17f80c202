/*
 * Draws a closed, smoothed loop through this object's child transforms as editor gizmos. Start
 * copies the children into points in hierarchy order. OnDrawGizmos then joins each point to the
 * next with a cubic Bezier curve and wraps the last point back to the first. Because the class
 * runs in edit mode, the loop appears in the Scene view outside play mode.
 */
using UnityEngine;
using Pathfinding;

[ExecuteInEditMode]

public class DrawLine_A : MonoBehaviour {

    public Transform[] points;

    public float tangentLengths = 5f;

    // Use this for initialization
    void Start() {
        points = new Transform[this.transform.childCount];

        for (int i = 0; i < this.transform.childCount; ++i) {
            points[i] = this.transform.GetChild(i);
        }
    }

    // Update is called once per frame
    void Update() {

    }
	
	void OnDrawGizmos()
    {	
	    // Needs at least three points, and the next loop draws nothing at all if any entry is
	    // null.
	    if (points.Length < 3) return;

        for (int i = 0; i < points.Length; i++) {
            if (points[i] == null) return;
        }

        for (int i = 0; i < points.Length; i++) {
            int numPoints = points.Length;

            // The tangent at point i is the unit vector toward the next point minus the unit
            // vector toward the previous one, so it runs roughly parallel to the line from
            // previous to next. Adding numPoints before the modulo keeps the index non-negative;
            // for example, with 4 points, i = 0 uses previous index 3.
            Vector3 tan0 = (points[(i + 1) % numPoints].position - points[i].position).normalized
                        - (points[(i - 1 + numPoints) % numPoints].position - points[i].position).normalized;
            tan0.Normalize();

            // Builds the same tangent at the segment's end point i+1. For i = 3 of 4 it uses
            // points 1, 0 and 3, so the last segment closes the loop onto point 0.
            Vector3 tan1 = (points[(i + 1 + 1) % numPoints].position - points[(i + 1) % numPoints].position).normalized
                        - (points[(i + 0 + numPoints) % numPoints].position - points[(i + 1) % numPoints].position).normalized;
            tan1.Normalize();

            Vector3 previous = points[i].position;
            // Samples t from 0.01 to 1.00 in 100 steps, drawing each piece from the previous
            // sample. tangentLengths sets how far the two inner control points sit from the
            // segment's ends.
            for (int l = 1; l <= 100; l++) {
                Vector3 p = AstarMath.CubicBezier(points[i].position,
                                                    points[i].position + tan0 * tangentLengths,
                                points[(i + 1) % numPoints].position - tan1 * tangentLengths, points[(i + 1) % numPoints].position, l / 100f);
                Gizmos.DrawLine(previous, p);
                previous = p;
            }
        }
    }
	
}
