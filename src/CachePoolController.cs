/*
 * Acts as a pool whose children are the stored objects. CacheObj parents an object under it and
 * deactivates it. The lookups hand back inactive children, matched by component type and an
 * optional predicate or by exact name, for callers to reactivate. instance points to the live pool
 * between Awake and OnDestroy.
 */
using UnityEngine;

public class CachePoolController : MonoBehaviour
{
  
    public static CachePoolController instance;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
      
    }
    public T GetCacheObjByType<T>(System.Func<T,bool> adapter=null) where T:MonoBehaviour
    {
        // The true argument includes inactive children, and only those are returned as free.
        T[] arr = transform.GetComponentsInChildren<T>(true);
        if (arr != null && arr.Length>0)
        {
            foreach(T item in arr)
            {
                if(!item.gameObject.activeSelf)
                {
                    if(adapter==null)
                    { 
                        return item;
                    }
                    else
                    {
                        if(adapter(item))
                        {
                            return item;
                        }
                    }
                }
            }
           
        }
        return null;
    }
   public GameObject GetCacheObjByName(string name)
    {
        // Only direct children are checked, and the first inactive one with a matching name wins,
        // so pooled objects must keep the names their creators gave them.
        for (int i=0;i<transform.childCount;i++)
        {
           Transform item= transform.GetChild(i);
            if(item.name.Equals(name)&&!item.gameObject.activeSelf)
            {
                return item.gameObject;
            }
        };
        return null;
    }
    public void ClearCachedObjByType<T>() where T : MonoBehaviour
    {
        // Destroys every matching child, active or not.
        T[] arr = transform.GetComponentsInChildren<T>(true);
        if(arr!=null&&arr.Length>0)
        { 
            foreach(T item in arr)
            {
                Destroy(item.gameObject);
            }
        }
    }
    public void CacheObj(GameObject cacheItem)
    {
        cacheItem.transform.parent = gameObject.transform;
        cacheItem.transform.localPosition = Vector3.zero;
        cacheItem.transform.localRotation = Quaternion.identity;
        // Deactivating last marks the object as free for both lookups.
        cacheItem.transform.gameObject.SetActive(false);
    }
    public void CacheParticle(GameObject cacheItem)
    {
        SFs.SetParentNotChangScale(cacheItem.transform, gameObject.transform);
    }
 
	void OnDestroy(){
        instance = null;
	}
}
