// Replacement for the iTween asset: only what the game's scripts call (ShakePosition, gizmo drawing, EaseType).
using UnityEngine;

public class iTween
{
    /// <summary>Type of the ease a path can carry (PathData.type); no ease value is named or read.</summary>
    public enum EaseType
    {
    }

    /// <summary>Shakes the object's localPosition randomly within amount for time seconds, then puts it back.</summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        if (target == null) return;
        iTweenShake shake = target.GetComponent<iTweenShake>();
        if (shake == null)
        {
            shake = target.AddComponent<iTweenShake>();
            shake.start = target.transform.localPosition;
        }
        else if (!shake.enabled)
        {
            shake.start = target.transform.localPosition;
        }
        shake.amount = amount;
        shake.time = time;
        shake.elapsed = 0f;
        shake.enabled = true;
    }

    /// <summary>Editor gizmo drawing: nothing to draw here.</summary>
    public static void DrawLine(Transform[] line, Color color) { }

    /// <summary>Editor gizmo drawing: nothing to draw here.</summary>
    public static void DrawPath(Transform[] path, Color color) { }
}

/// <summary>Driver put on the shaken object by iTween.ShakePosition.</summary>
internal class iTweenShake : MonoBehaviour
{
    public Vector3 start;
    public Vector3 amount;
    public float time;
    public float elapsed;

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= time)
        {
            transform.localPosition = start;
            enabled = false;
            return;
        }
        // The shake dies down as its time runs out.
        float strength = 1f - elapsed / time;
        Vector3 offset = new Vector3(
            Random.Range(-amount.x, amount.x),
            Random.Range(-amount.y, amount.y),
            Random.Range(-amount.z, amount.z)) * strength;
        transform.localPosition = start + offset;
    }
}
