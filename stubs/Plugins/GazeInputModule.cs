// Replacement for Google Cardboard's GazeInputModule: only what the game's scripts call.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Each frame (Process) casts a ray along Camera.main's forward from its position. When the hit
/// object changes, the objects left (the old hit object and its parents that are not parents of
/// the new one) get OnPointerExit, and the objects entered (the new hit object and its parents
/// that were not hovered already) get OnPointerEnter, on their active and enabled
/// IPointerExitHandler / IPointerEnterHandler behaviours.
/// </summary>
public class GazeInputModule : BaseInputModule
{
    private readonly List<GameObject> hovered = new List<GameObject>();

    /// <summary>The object the gaze hit in the last Process(), or null.</summary>
    public GameObject GazeObject { get; private set; }

    public override void Process()
    {
        GameObject target = null;
        Camera cam = Camera.main;
        if (cam != null)
        {
            Ray ray = new Ray(cam.transform.position, cam.transform.forward);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, float.MaxValue) && hit.transform != null)
            {
                target = hit.transform.gameObject;
            }
        }
        if (target == GazeObject && target != null) return;
        if (target == null && hovered.Count == 0)
        {
            GazeObject = null;
            return;
        }
        GazeObject = target;

        List<GameObject> chain = new List<GameObject>();
        for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
        {
            chain.Add(t.gameObject);
        }

        PointerEventData data = new PointerEventData(EventSystem.current);

        foreach (GameObject old in hovered.ToArray())
        {
            if (old == null || chain.Contains(old)) continue;
            foreach (MonoBehaviour b in Receivers(old))
            {
                IPointerExitHandler h = b as IPointerExitHandler;
                if (h != null) h.OnPointerExit(data);
            }
        }

        foreach (GameObject go in chain)
        {
            if (hovered.Contains(go)) continue;
            foreach (MonoBehaviour b in Receivers(go))
            {
                IPointerEnterHandler h = b as IPointerEnterHandler;
                if (h != null) h.OnPointerEnter(data);
            }
        }

        hovered.Clear();
        hovered.AddRange(chain);
    }

    private static List<MonoBehaviour> Receivers(GameObject go)
    {
        List<MonoBehaviour> list = new List<MonoBehaviour>();
        if (go == null || !go.activeInHierarchy) return list;
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
        {
            if (b != null && b.enabled) list.Add(b);
        }
        return list;
    }
}
