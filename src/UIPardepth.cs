/*
 * Once at Start, copies SortOrder onto every Renderer on this object and its children; renderers
 * added afterwards keep their own order.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using ProgressBar;
using HTC.UnityPlugin.Vive;
using GameEvent;

public class UIPardepth : MonoBehaviour
{
    public int SortOrder = 1;
    // Use this for initialization
    void Start()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingOrder = SortOrder;
        }
    }
}
