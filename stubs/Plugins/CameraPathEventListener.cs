// Replacement for the Camera Path Animator asset's CameraPathEventListener: only what the game's scripts call.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passes the finished event of the CameraPathAnimator on this GameObject or a parent to the
/// handlers added here. Handlers are removed from the animator when this component is destroyed.
/// </summary>
public class CameraPathEventListener : MonoBehaviour
{
    private readonly List<CameraPathAnimator.AnimationFinishedEventHandler> handlers =
        new List<CameraPathAnimator.AnimationFinishedEventHandler>();
    private CameraPathAnimator animator;

    public void AddAnimationFinishedEvent(CameraPathAnimator.AnimationFinishedEventHandler handler)
    {
        if (handler == null) return;
        handlers.Add(handler);
        Attach();
    }

    private void Update()
    {
        // An animator added after the handlers still gets them.
        if (animator == null && handlers.Count > 0) Attach();
    }

    private void Attach()
    {
        if (animator == null)
        {
            animator = GetComponentInParent<CameraPathAnimator>();
            if (animator == null) return;
            animator.AnimationFinishedEvent += OnFinished;
        }
    }

    private void OnFinished()
    {
        foreach (CameraPathAnimator.AnimationFinishedEventHandler h in handlers.ToArray()) h();
    }

    private void OnDestroy()
    {
        // Unity's == treats a destroyed animator as null; the event is removed from the object anyway.
        if ((object)animator != null) animator.AnimationFinishedEvent -= OnFinished;
        handlers.Clear();
    }
}
