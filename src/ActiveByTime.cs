/*
 * Counts the public time field down by each frame's deltaTime. At zero or below it deactivates the
 * GameObject and removes this component, so the countdown stops.
 */
using DG.Tweening;
using UnityEngine;


public class ActiveByTime : MonoBehaviour
{
    public float time = 0;

    void Start ()
    {
	}

    private void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            OnActive();
        }
    }

    private void OnActive()
    {
        gameObject.SetActive(false);
        Destroy(this);
    }

}
