/*
 * Base class for hittable objects, with an overridable hit handler and self-return to the cache
 * pool.
 */
using UnityEngine;

public class BeAttackedGameObject : MonoBehaviour
{
    public virtual void CacheSelf()
    {
        DemoCachePool.instance.CacheObj(gameObject);
    }

    public virtual void BeHurt(int hurt)
    {

    }
}
