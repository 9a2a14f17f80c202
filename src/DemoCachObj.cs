/*
 * Counts time each frame and, once totalTime reaches time, removes this component and gives its
 * GameObject to DemoCachePool. Because OnEnable resets time to 0, the hand-off happens on the
 * first Update unless time is raised after enabling.
 */
using UnityEngine;

public class DemoCachObj : MonoBehaviour
{
    //延迟时间
    public float time;
    //总时间、
    public float totalTime;

    private void OnEnable()
    {
        time = 0;
    }

    private void Start()
    {
    }

    private void Update()
    {
        totalTime += Time.deltaTime;

        if (totalTime >= time)
        {
            CacheDelay();
        }
    }

    private void CacheDelay()
    {
        Destroy(this);

        DemoCachePool.instance.CacheObj(transform.gameObject);
    }

    private void OnDisable()
    {
        Destroy(this);
    }
}
