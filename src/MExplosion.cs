/*
 * Spawns one wave branch along a CameraPath. OnInit runs after item is assigned: it places
 * item.spawnEffect at the path start, applies the configured speeds, and creates ExplosionPoint
 * formations from item.formation. Each formation reports back through RemovePoint. When the last
 * one is removed, this object notifies MyNPCController and returns itself to DemoCachePool.
 * OnDisable clears the branch list and item for pooled reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MExplosion : MonoBehaviour
{
    public CameraPath path;
    public float delay;
    public SpawnBranchItem item;
    public List<ExplosionPoint> branchList = new List<ExplosionPoint>();
    public bool isInitPathSpeed = false;
    void OnEnable()
    {
        
    }
    public void OnInit()
    {
        path = gameObject.GetComponent<CameraPath>();
      
        // Path position 0 is the start point, where the spawn effect is placed.
        var position = path.GetPathPosition(0.0f);
        if (item != null)
        {
            //开始点特效
            if (item.spawnEffect != string.Empty && item.spawnEffect != "null")
            {
                string name = item.spawnEffect;
                GameObject obj = DemoCachePool.instance.GetCacheObjByName(name);
                if (obj == null)
                {
                    obj = Instantiate(ResourcesFactory.Instance.GetHitEffect(name));
                    obj.name = name;
                    obj.AddComponent<DemoCachObj>().time = 5;
                }
                else
                {
                    obj.SetActive(true);
                    obj.AddComponent<DemoCachObj>().time = 5;
                }
                obj.transform.position = position;
            }
            FreshBranchItem();
        }
        else
        {
            Debug.Log("MExplosion item is null");
        }
    }
    /// <summary>
    /// 回收资源时执行
    /// </summary>
    private void OnDisable()
    {
        branchList.Clear();
        item = null;
    }
    /// <summary>
    /// 初始化路径速度
    /// </summary>
    public void InitSpeed()
    {
        // Speeds are looked up by this object's name and copied once. isInitPathSpeed becomes true
        // even when no entry matches, and OnDisable leaves it set.
        if (!isInitPathSpeed && GlobalConfig._pathData.Contains(gameObject.name))
        {
            var path = GlobalConfig._pathData[gameObject.name] as PathItem;
            if (path.reverse == 0)
            {
                for (int i = 0; i < path.speedList.Count; i++)
                {
                    this.path.speedList[i].speed = path.speedList[i];
                }
            }
            else
            {
                // A non-zero reverse writes the list backwards, so configured speeds [1,2,3]
                // become path speeds [3,2,1].
                for (int i = path.speedList.Count - 1; i >= 0; i--)
                {
                    this.path.speedList[path.speedList.Count - 1 - i].speed = path.speedList[i];
                }
            }
        }
        isInitPathSpeed = true;
    }
    /// <summary>
    /// 初始化分支子节点
    /// </summary>
    private void FreshBranchItem()
    {
        if (item != null)
        {
            InitSpeed();
            float delayTime = 0;
            // OneByOne creates repeatTimes formations spaced by spawnInterval; for example, 3
            // times with interval 2 gives delays 0, 2 and 4. Any other type creates a single
            // formation delayed by spawnInterval.
            if (item.spawnType == SpawnBranchItem.SpawnType.OneByOne)
            {
                for (int i = 0; i < item.repeatTimes; i++)
                {
                    if (i != 0)
                    {
                        delayTime += item.spawnInterval;
                    }
                    InstanceBranchItem(delayTime);
                }
            }
            else
            {
                delayTime += item.spawnInterval;
                InstanceBranchItem(delayTime);
            }
        }
    }

    /// <summary>
    /// Takes a pooled formation by name or makes a new one, and places it at this object's origin.
    /// The animator is added before OnInit because ExplosionPoint fetches it with GetComponent
    /// there.
    /// </summary>
    private void InstanceBranchItem(float delayTime)
    {
      
        GameObject obj = DemoCachePool.instance.GetCacheObjByName(item.formation);
        if (obj==null)
        {
            obj= Instantiate(ResourcesFactory.Instance.GetPath(item.formation));
            obj.name = item.formation;
        }
        else
        {
            obj.gameObject.SetActive(true);
        }
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        var branchItem = obj.gameObject.GetComponent<ExplosionPoint>();
  
           if (branchItem == null)
           {
             branchItem = obj.gameObject.AddComponent<ExplosionPoint>();
           }

           obj.AddComponent<CameraPathAnimator>();
        branchItem.delayTime = delayTime;
        branchItem.item = item;
        branchItem.parentMe = this;
        branchItem.OnInit();

        branchList.Add(branchItem);
    }

 

    /// <summary>
    /// Each formation calls this from CacheAction. Once the list is empty, the NPC controller is
    /// told and this object is pooled.
    /// </summary>
    public void RemovePoint(ExplosionPoint point)
    {
        for (int i = 0; i < branchList.Count; i++)
        {
            if (branchList[i].Equals(point))
            {
                branchList.RemoveAt(i);
            }
        }

        if (branchList.Count == 0)
        {
            MyNPCController.instance.RemoveExploson(this);
            DemoCachePool.instance.CacheObj(gameObject);
        }
    }

}
