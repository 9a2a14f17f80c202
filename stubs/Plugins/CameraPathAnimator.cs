// Replacement for the Camera Path Animator asset's CameraPathAnimator: only what the game's scripts call.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// After Play() and _delayTime seconds, moves animationObject along the CameraPath on this
/// GameObject or a parent, at the path's segment speeds (units per second). The object is
/// activated when it starts to move. At the last point it stops and raises AnimationFinishedEvent.
/// </summary>
public class CameraPathAnimator : MonoBehaviour
{
    public enum orientationModes
    {
        none,
        followpath
    }

    public delegate void AnimationFinishedEventHandler();

    /// <summary>Raised once when the object reaches the end of the path.</summary>
    public event AnimationFinishedEventHandler AnimationFinishedEvent;

    public Transform animationObject;
    public float _delayTime;
    public orientationModes orientationMode = orientationModes.none;

    /// <summary>Fraction (0..1) of animationTime played so far.</summary>
    public float editorPercentage;

    private bool playing;
    private bool paused;
    private bool started;
    private float delayTimer;
    private float playedTime;
    private int segment;
    private float segmentDistance;
    private CameraPath path;

    public bool isPlaying
    {
        get { return playing; }
    }

    /// <summary>Seconds the whole path takes at its speeds (0 without a path).</summary>
    public float animationTime
    {
        get
        {
            CameraPath p = FindPath();
            if (p == null) return 0f;
            List<Vector3> world = p.WorldPoints();
            float total = 0f;
            for (int i = 0; i + 1 < world.Count; i++)
            {
                total += Vector3.Distance(world[i], world[i + 1]) / p.SegmentSpeed(i);
            }
            return total;
        }
    }

    /// <summary>Starts from the beginning, or goes on after Pause().</summary>
    public void Play()
    {
        if (paused)
        {
            paused = false;
            playing = true;
            return;
        }
        ResetProgress();
        playing = true;
    }

    /// <summary>Stops and forgets the progress; the object stays where it is.</summary>
    public void Stop()
    {
        playing = false;
        paused = false;
        ResetProgress();
    }

    /// <summary>Holds the object where it is until Play().</summary>
    public void Pause()
    {
        if (!playing) return;
        playing = false;
        paused = true;
    }

    private void ResetProgress()
    {
        started = false;
        delayTimer = 0f;
        playedTime = 0f;
        segment = 0;
        segmentDistance = 0f;
        editorPercentage = 0f;
    }

    private CameraPath FindPath()
    {
        if (path == null) path = GetComponentInParent<CameraPath>();
        return path;
    }

    private void Update()
    {
        if (!playing) return;
        CameraPath p = FindPath();
        if (p == null) return;

        float dt = Time.deltaTime;
        if (!started)
        {
            delayTimer += dt;
            if (delayTimer < _delayTime) return;
            dt = delayTimer - _delayTime;
            started = true;
            if (animationObject != null && !animationObject.gameObject.activeSelf)
            {
                animationObject.gameObject.SetActive(true);
            }
        }

        List<Vector3> world = p.WorldPoints();
        playedTime += dt;

        // Walk on along the segments, spending dt at each segment's speed.
        while (segment + 1 < world.Count && dt > 0f)
        {
            float length = Vector3.Distance(world[segment], world[segment + 1]);
            float speed = p.SegmentSpeed(segment);
            float left = length - segmentDistance;
            if (speed * dt < left)
            {
                segmentDistance += speed * dt;
                dt = 0f;
            }
            else
            {
                dt -= left / speed;
                segment++;
                segmentDistance = 0f;
            }
        }

        bool finished = segment + 1 >= world.Count;
        float total = animationTime;
        editorPercentage = finished || total <= 0f ? 1f : Mathf.Clamp01(playedTime / total);
        Place(world, finished);

        if (finished)
        {
            playing = false;
            paused = false;
            started = false;
            if (AnimationFinishedEvent != null) AnimationFinishedEvent();
        }
    }

    private void Place(List<Vector3> world, bool finished)
    {
        if (animationObject == null || world.Count == 0) return;
        Vector3 position;
        Vector3 direction = Vector3.zero;
        if (finished)
        {
            position = world[world.Count - 1];
            if (world.Count >= 2) direction = world[world.Count - 1] - world[world.Count - 2];
        }
        else
        {
            Vector3 a = world[segment];
            Vector3 b = world[segment + 1];
            float length = Vector3.Distance(a, b);
            position = length > 0f ? Vector3.Lerp(a, b, segmentDistance / length) : a;
            direction = b - a;
        }
        animationObject.position = position;
        if (orientationMode == orientationModes.followpath && direction.sqrMagnitude > 0f)
        {
            animationObject.rotation = Quaternion.LookRotation(direction.normalized);
        }
    }
}
