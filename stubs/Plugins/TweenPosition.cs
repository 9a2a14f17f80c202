// Replacement for NGUI's TweenPosition: only what the game's scripts call.
using UnityEngine;

/// <summary>
/// While enabled, moves localPosition from `from` to `to` over `duration` seconds of game time.
/// Once: stops at `to` and disables itself. Loop: starts over. PingPong: goes back and forth.
/// </summary>
public class TweenPosition : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;
    public Style style = Style.Once;

    private float factor;
    private float direction = 1f;

    /// <summary>Goes back to the start: factor 0, moving forward, localPosition = from.</summary>
    public void ResetToBeginning()
    {
        factor = 0f;
        direction = 1f;
        transform.localPosition = from;
    }

    private void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        factor += step * direction;

        if (style == Style.Loop)
        {
            if (factor > 1f) factor -= Mathf.Floor(factor);
        }
        else if (style == Style.PingPong)
        {
            if (factor > 1f) { factor = 2f - factor; direction = -1f; }
            else if (factor < 0f) { factor = -factor; direction = 1f; }
            factor = Mathf.Clamp01(factor);
        }
        else
        {
            factor = Mathf.Clamp01(factor);
        }

        transform.localPosition = Vector3.Lerp(from, to, factor);

        if (style == Style.Once && factor >= 1f)
        {
            enabled = false;
        }
    }
}
