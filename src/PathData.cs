/*
 * Per-path settings: an iTween ease type and the plane speed, 5 by default.
 */
using UnityEngine;

public class PathData : MonoBehaviour
{
    public iTween.EaseType type;
    public float PlaneSpeed = 5f;
}
