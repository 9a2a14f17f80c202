/*
 * Fills a UI Slider while the pointer stays over this object and empties it on exit, showing
 * BreakGround only during hover.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VRSliderListener : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool isSelect=false;
    public Slider _slider;
    public Image BreakGround;
    public float speed = 0.02f;

    void Start()
    {
        _slider.value = 0;
    }

    void Update()
    {
        if (isSelect == true)
        {
            // Adds speed once per frame, so fill time follows frame rate; with 0.02 on a 0 to 1
            // slider, about 50 frames fill it.
            _slider.value += speed;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isSelect = true;
        BreakGround.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isSelect = false;
        _slider.value = 0;
        BreakGround.gameObject.SetActive(false);
    }



}
