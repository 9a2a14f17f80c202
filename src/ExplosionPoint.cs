/*
 * Handles one spawned formation moving along a camera path. MExplosion sets item, delayTime and
 * parentMe, adds a CameraPathAnimator, and then calls OnInit. OnInit attaches a listener, fills
 * each child slot under "points" with a pooled or new monster, and plays the animation. The group
 * goes back to DemoCachePool when the animation finishes, when item.maxLifespan elapses, or (for
 * monster groups) when every tracked enemy is gone. OnDisable destroys the animator and listener
 * and clears per-use data, so the pooled object can be set up again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionPoint:MonoBehaviour
{
    public MExplosion parentMe;
    public float delayTime;
    public SpawnBranchItem item;
    private CameraPathAnimator animator;
    public CameraPathEventListener listener;
    /// <summary>
    /// Holds the spawned objects that received enemy AI. It is filled only when item.isMonster is
    /// set.
    /// </summary>
    public List<GameObject> inArrayList=new List<GameObject>();
    public   Transform pointTom;
    public int count;
    /// <summary>
    /// Fresh sets this and CacheAction clears it. While it is true, Update polls CheckRemove.
    /// </summary>
    private bool isCheck;
    private void Awake()
    {

    }
    public void OnInit()
    {
        // Depends on the CameraPathAnimator that MExplosion adds just before calling OnInit.
        animator=gameObject.GetComponent<CameraPathAnimator>();
        var obj = transform.FindChild("listener").gameObject;
        listener = obj.AddComponent<CameraPathEventListener>();
        pointTom = transform.FindChild("points");
        animator.animationObject = pointTom;
        animator._delayTime = delayTime;
        animator.orientationMode = CameraPathAnimator.orientationModes.followpath;
      
        // The lifespan timer and the animation-finished event both call EndAction, so whichever
        // comes first returns the group.
        StartCoroutine(CallDelay(item.maxLifespan,EndAction));

        listener.AddAnimationFinishedEvent(new CameraPathAnimator.AnimationFinishedEventHandler(EndAction));
        Fresh();
    }

   

    private void OnEnable()
    {

    }
    private void OnDisable()
    {
        // Both components are destroyed because each reuse gets a fresh animator from MExplosion
        // and a fresh listener from OnInit.
        if (animator!=null)
        {
            Destroy(animator);
        }
        if (listener!=null)
        {
            Destroy(listener);
        }
        delayTime = 0;
        item = null;
        inArrayList.Clear();
    }
    private void Update()
    {

        if (isCheck)
        {
            CheckRemove();
        }
    }
    IEnumerator CallDelay(float time,Action call)
    {
        // WaitForSeconds uses scaled time, so pausing delays the lifespan timer.
        yield return new WaitForSeconds(time);
        if (call!=null)
        {
            call();
        }
    }


    /// <summary>
    /// 动画结束后执行
    /// </summary>
    private void EndAction()
    {
        if (animator != null)
        {
            animator.Stop();
        }

        if (animator != null)
        {
            Destroy(animator);
        }
        if (listener != null)
        {
            Destroy(listener);
        }
        // OnDisable nulls item once the object has been pooled. A call that arrives after that
        // stops here instead of caching the object again.
        if (item == null)
        {
            return;
        }
        CacheAction();
       
    }

    private void CacheAction()
    {
        // Stops polling and unregisters from the parent, which pools the whole MExplosion once its
        // list empties. It then pools the child planes and finally this object.
        isCheck = false;
        count = 0;
        if (parentMe != null)
        {
            parentMe.RemovePoint(this);
        }
        NotActivePlane();
        DemoCachePool.instance.CacheObj(gameObject);
    }

    /// <summary>
    /// 检查敌人是否被打死，或者飞机飞到最后一个节点时消失
    /// </summary>
    private void CheckRemove()
    {
        for (int i = 0; i < inArrayList.Count;i++ )
        {
            // An enemy counts as gone once it is inactive and re-parented under the pool. Stepping
            // i back keeps the element that shifts into slot i from being skipped.
            if(inArrayList[i].gameObject.activeSelf==false&&inArrayList[i].transform.parent==DemoCachePool.instance.transform)
            {
               EnemyPlane plane= inArrayList[i].GetComponent<EnemyPlane>();
               if (plane != null)
               {
                   plane.CacheSelf();
               }
              inArrayList.RemoveAt(i);
              i--;
            }
        }

        // Non-monster groups never end here; they end only through the animation or the lifespan
        // timer.
        if (inArrayList.Count==0 && item.isMonster == true)
        {
            CacheAction();
        }
    }
    /// <summary>
    /// 资源回收，关闭 飞机AI
    /// </summary>
    private void NotActivePlane()
    {
        if (pointTom != null)
        {
            int length = pointTom.childCount;
            for (int i = 0; i < length; i++)
            {
                // Only the first child of each slot is treated as the plane. Its EnemyPlane or
                // FriendlyPlane AI is destroyed before pooling, so the next use can attach new AI.
                if (pointTom.GetChild(i).transform.childCount != 0)
                {
                    Transform rocket = pointTom.GetChild(i).transform.GetChild(0);
                    if (rocket!= null)
                    {
                       
                      EnemyPlane enemyPlane=  rocket.GetComponent<EnemyPlane>();
                      if (enemyPlane != null)
                      {
                          Destroy(enemyPlane);
                      }
                      FriendlyPlane friendlyPlane = rocket.GetComponent<FriendlyPlane>();
                      if (friendlyPlane != null)
                      {
                          Destroy(friendlyPlane);
                      }
                      DemoCachePool.instance.CacheObj(rocket.gameObject);
                    }
                }  
            }
           
        }
    }
    public void Fresh()
    {
        if (pointTom != null)
        {
            for (int i = 0; i < pointTom.childCount; i++)
            {
                // Slot i gets monsterList[i], and slots past the end reuse the last ID; for
                // example, 5 slots with list [7,8] give 7,8,8,8,8. Slot 0 requires a non-empty
                // list.
                if (i == 0)
                {
                    if (item != null && item.monsterList != null && item.monsterList.Count > 0)
                    {
                        Instance(item.monsterList[i], i);
                    }
                    else
                    {
                        Debug.LogError("item is null");
                    }
                }
                else if (item != null && item.monsterList != null)
                {
                    if (item.monsterList.Count > i)
                    {
                        Instance(item.monsterList[i], i);
                    }
                    else
                    {
                        Instance(item.monsterList[item.monsterList.Count -1], i);
                    }
                }
            }
        }

        isCheck = true;
        pointTom.gameObject.SetActive(false);
        animator.Play();
    }
    private void Instance(int monsterId,int count)
    {
        MonsterItem monsterItem = GlobalConfig._MonsterData.GetItemByID(monsterId);
        if (monsterItem == null)
        {
            Debug.LogError("monsterItem modelPerfab is null:"+monsterId);
            return;
        }
       // A new object is named after its prefab, which is the name the pool looks it up by later.
       GameObject obj = DemoCachePool.instance.GetCacheObjByName(monsterItem.modelPerfab);
       if (obj == null)
       {
           obj = Instantiate(ResourcesFactory.Instance.Get3DFx(monsterItem.modelPerfab));
           obj.name = monsterItem.modelPerfab;
       }
        obj.transform.parent = pointTom.GetChild(count);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localEulerAngles = new Vector3(0, 0,item.rollDegree);
        obj.SetActive(true);
  
        // The fly sound is skipped when flySound is empty or holds the literal text "null".
        if (monsterItem.flySound != "null" && monsterItem.flySound != string.Empty)
        {
            AudioManager.Instance.PlayAudio("Sounds/" + monsterItem.flySound, false, AudioType.SOUND, obj, false, 1, true);
        }
        // Only monster groups get enemy AI and are tracked. If AddPlaneAI returns null, the object
        // stays in its slot but is not tracked.
        if (item.isMonster)
        {
            EnemyPlane plane = PlaneOperate.AddPlaneAI(obj, monsterItem.script);
            if (plane == null)
            {
                Debug.Log("plane Ai is null");
                return;
            }
            plane.item = monsterItem;
            inArrayList.Add(obj);
        }
       
    }
    /// <summary>
    /// Drops the plane's object from the tracked list, and pools the group at once when no tracked
    /// enemy remains.
    /// </summary>
    public void RemoveEnemy(EnemyPlane plane)
    {
        for (int i = 0; i < inArrayList.Count; i++)
        {
            if (inArrayList[i].Equals(plane.gameObject))
            {
                inArrayList.RemoveAt(i);
            }
        }
        if (inArrayList.Count == 0)
        {
            CacheAction();
        }
    }
}
