/*
 * Pools reusable GameObjects as children of one scene-wide component, which a lazily created
 * static instance exposes. CacheObj reparents, resets and deactivates an object, and CacheParticle
 * only reparents one; both then put it in a holding list with a frame countdown. LateUpdate
 * decrements each countdown once per frame and moves expired entries into available, so a returned
 * object can't be handed out again for about cacheFrame frames. Callers take objects back by
 * component type or by name, which removes them from available, and InstanceAttackEffect builds on
 * the name lookup to reuse or instantiate hit effects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DemoCachePool : MonoBehaviour
{
    /// <summary>
    /// Backing field for the property below: Awake sets it, OnDestroy clears it, and the property
    /// fills it on demand.
    /// </summary>
    private static DemoCachePool Instance;
    /// <summary>
    /// With 10, an entry added before a frame's LateUpdate reaches 0 on its tenth LateUpdate, and
    /// only then joins available.
    /// </summary>
    private int cacheFrame = 10;
    // record the available and destroyed GameObject
    private List<GameObject> available = new List<GameObject>();

    //record the cached GameObject in the last several frames
    private List<CacheGob> cacheThisFrame = new List<CacheGob>(); 


    /// <summary>
    /// When no pool is registered, it asks MonoInstancePool for one named "_DemoCachePool".
    /// </summary>
    public static DemoCachePool instance
    {
        get {

            if (Instance == null)
            {
                Instance = MonoInstancePool.getInstance<DemoCachePool>(true, "_DemoCachePool");
            }

            return Instance;
        
        }
    }

    public void ClearPool()
    {
        Destroy(this);
    }

    /// <summary>
    /// Caches each active child; inactive children are left as they are.
    /// </summary>
    public void HideAll()
    {
        for(int i=0;i<transform.childCount;i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf)
            {
                CacheObj(t.gameObject);
            }
        }
    }
    private string[] models = new string[] { "FeiJi_01", "FeiJi_02", "MJ_03_dao", "MJ_03_zheng", "posun_01" };
    /// <summary>
    /// Registering here makes the property return this scene object instead of requesting a new
    /// one.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Prefills the pool with 10 explosion effects, then five instances of each of the five models
    /// (25 objects, 35 in all). Each object is named after its resource so GetCacheObjByName can
    /// match it later.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject old = Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_baozha_01"));
            old.name = "FX_baozha_01";
            CacheObj(old);
        }
        for (int j = 0; j < models.Length; j++ )
        {
            for (int i = 0; i < 5; i++)
            {
                GameObject old = Instantiate(ResourcesFactory.Instance.Get3DFx(models[i]));
                old.name = models[i];
                CacheObj(old);
            }
        }
    }

    /// <summary>
    /// Clears both lists and the static reference, so the next access to the property requests a
    /// new pool.
    /// </summary>
    void OnDestroy()
    {
        cacheThisFrame.Clear();
        available.Clear();
        Instance = null;
    }

    void LateUpdate()
    {
        if (cacheThisFrame.Count == 0)
        {
            return;
        }

        // Iterates backwards so RemoveAt does not skip the entry that shifts into the removed
        // slot.
        for (int i = cacheThisFrame.Count - 1; i >= 0; i--)
        {
            CacheGob cg = cacheThisFrame[i];
            // CacheGob is a class, so this decrement changes the entry stored in the list.
            cg.frame--;
            if (cg.frame <= 0)
            {
                available.Add(cg.gob);
                cacheThisFrame.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Returns the first available object that has component T and, if adapter is given, passes it.
    /// The object is taken out of available, so the caller then owns it; null is returned if
    /// nothing matches. Entries for destroyed objects are skipped but left in the list.
    /// </summary>
    public T GetCacheObjByType<T>(Func<T, bool> adapter = null) where T : MonoBehaviour
    {
        for (int i = 0; i < available.Count; i++)
        {
            if (available[i] == null)
            {
                continue;
            }
            T t = available[i].GetComponent<T>();
            if (t != null)
            {
                if (adapter == null)
                {
                    available.RemoveAt(i);
                    return t;
                }
                else
                {
                    if (adapter(t))
                    {
                        available.RemoveAt(i);
                        return t;
                    }
                }
            }
           
        }

        return null;
    }

    /// <summary>
    /// Returns the first available object whose name equals name, removing it from the list; it is
    /// still inactive, so callers must activate it. Entries that are destroyed or no longer
    /// parented under the pool are pruned on the way, and i-- keeps the index on the element that
    /// shifted into the removed slot.
    /// </summary>
    public GameObject GetCacheObjByName(string name)
    {
        for (int i = 0; i < available.Count; i++)
        {
            if (available[i] == null || !available[i].transform.parent.Equals(transform))
            {
                available.RemoveAt(i);
                i--;
            }
            else if (available[i].name == name)
            {
                GameObject temp = available[i];
                available.RemoveAt(i);
                return temp;
            }
        }

        return null;
    }

    /// <summary>
    /// Destroys every available object carrying T; walking backwards keeps RemoveAt from disturbing
    /// later indices.
    /// </summary>
    public void ClearCachedObjByType<T>() where T : MonoBehaviour
    {
        for (int i = available.Count-1; i>=0; i--)
        {
            if (available[i] == null)
            {
                continue;
            }
            T t = available[i].GetComponent<T>();
            if (t != null )
            {
                available.RemoveAt(i);
                Destroy(t.gameObject);
            }
           
        }
    }

    /// <summary>
    /// Local position is reset to zero except on objects with a CameraPath, which keep theirs.
    /// Rotation is always reset and the object deactivated before its countdown starts.
    /// </summary>
    public void CacheObj(GameObject cacheItem)
    {
            cacheItem.transform.parent = gameObject.transform;
            CameraPath cameraPath = cacheItem.GetComponent<CameraPath>();
            if (cameraPath == null)
            {
                cacheItem.transform.localPosition = Vector3.zero;
            }
            
            cacheItem.transform.localRotation = Quaternion.identity;
            cacheItem.transform.gameObject.SetActive(false);
            CacheByFrame(cacheItem);
    }

    private void CacheByFrame(GameObject cacheGob)
    {
        // A fresh entry per call, starting at cacheFrame frames.
        CacheGob tempGob = new CacheGob();
        tempGob.frame = cacheFrame;
        tempGob.gob = cacheGob;
        cacheThisFrame.Add(tempGob);
    }

    /// <summary>
    /// Same as the other CacheObj overload, but places the object at the given local position and
    /// does this for every object.
    /// </summary>
    public void CacheObj(GameObject cacheItem, Vector3 position)
    {
            cacheItem.transform.parent = gameObject.transform;
            cacheItem.transform.localPosition = position;
            cacheItem.transform.localRotation = Quaternion.identity;
            cacheItem.transform.gameObject.SetActive(false);
            CacheByFrame(cacheItem);
    }

    /// <summary>
    /// Unlike CacheObj, it does not deactivate the object or reset its rotation. It only reparents
    /// it through SFs.SetParentNotChangScale and starts the countdown.
    /// </summary>
    public void CacheParticle(GameObject cacheItem)
    {
        SFs.SetParentNotChangScale(cacheItem.transform, gameObject.transform, false);
        CacheByFrame(cacheItem);
    }

    public GameObject InstanceAttackEffect(string name, float time = 0.1f)
    {
        // The literal string "null" is treated like a missing name, and no effect is made.
        if (name == null || name == "null")
        {
            return null;
        }

         // A cached effect is reactivated; otherwise a new one is instantiated and named so it can
         // be found by name once cached. Both paths add a DemoCachObj carrying time.
         GameObject go = instance.GetCacheObjByName(name);
         if (go == null)
            {

                go = Instantiate(ResourcesFactory.Instance.GetHitEffect(name));
                go.name = name;
                go.AddComponent<DemoCachObj>().time = time;

            }
            else
            {
                go.SetActive(true);
                go.AddComponent<DemoCachObj>().time = time;
            }
        ParticleSystem ps = go.GetComponent<ParticleSystem>();
        if (ps != null)
        {

            // Stop before Play(true) makes a reused effect restart from its beginning, together
            // with its child systems.
            go.GetComponent<ParticleSystem>().Stop();
            go.GetComponent<ParticleSystem>().Play(true);
        }
        else
        {
            Debug.Log("ParticleSystem is null");
        }
        return go;
    }
    public void DestroySelf()
    {
        // Unity's overloaded comparison makes this false once the component has been destroyed, so
        // Destroy is skipped then.
        if (this != null)
        {
            Destroy(gameObject);
        }
    }
}

/// <summary>
/// Holding-list entry: the frames left before gob becomes available.
/// </summary>
public class CacheGob
{
    public int frame;
    public GameObject gob;
}
