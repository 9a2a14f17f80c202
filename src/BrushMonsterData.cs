/*
 * Stores spawn rows under a key built from the scene and the row id, and answers wave queries per
 * scene. A row id encodes the wave in its part above 10000 (wave 3, row 2 is 30002). monsterType 1
 * rows form the waves and type 2 rows are what GetCarrierItems returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrushMonsterData
{
    private Dictionary<int, BrushMonsterItem> data = new Dictionary<int, BrushMonsterItem>();

    public BrushMonsterData()
    {
    }

    private int GetID(BrushMonsterItem item)
    {
        if (item == null)
        {
            return 0;
        }
        // The scene is folded into the key so equal _id values in different scenes don't collide;
        // _id 30002 in scene 5 gives 50030002. A null item yields key 0.
        return item._id + item.sceneId * 10000000;
    }

    public void AddItem(BrushMonsterItem item)
    {
        if (item == null)
        {
            return;
        }
        int _id = GetID(item);
        // The first item stored for a key wins, and later duplicates are dropped silently.
        if (!data.ContainsKey(_id))
        {
            data.Add(_id, item);
        }
    }

    /// <summary>
    /// 通过sceneid 得到当前场景刷出波数为count 的列表
    /// </summary>
    /// <param name="count"></param>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public List<BrushMonsterItem> GetItemByCount(int count, int sceneId)
    {
        List<BrushMonsterItem> list = new List<BrushMonsterItem>();
        var wavelist = GetListBySceneAndType(sceneId, 1);
        for (int i = 0; i < wavelist.Count; i++)
        {
            // Integer division strips the row part, so _id 20003 belongs to wave 2.
            if (wavelist[i]._id / 10000 == count)
            {
                list.Add(wavelist[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// 得到指定场景最大波数
    /// </summary>
    /// <param name="sceneId"></param>
    public int GetMaxCount(int sceneId)
    {
        int index = 0;
        bool isOpen = false;
        var sceneList = GetListBySceneAndType(sceneId, 1);
        // Probes waves 1, 2, 3 and so on, looking for each wave's first row (index*10000+1), and
        // stops at the first wave that lacks it. Because the loop overshoots by one, index is
        // decremented afterwards. For example, with rows 10001 and 20001 index reaches 3, fails,
        // and 2 is returned. A scene with no type-1 rows returns 0.
        do
        {
            index += 1;
            isOpen = false;
            for (int i = 0; i < sceneList.Count; i++)
            {
                if (sceneList[i]._id == index* 10000 + 1)
                {
                    isOpen = true;
                }

            }
        } while (isOpen);
        index -= 1;
        return index;
    }


    /// <summary>
    /// 得到波数中类型为type 并且场景id 等于sceneid 的列表
    /// </summary>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public List<BrushMonsterItem> GetListBySceneAndType(int sceneId,int type)
    {
        List<BrushMonsterItem> list = new List<BrushMonsterItem>();
        foreach (var item in data)
        {
            if (item.Value.sceneId == sceneId && item.Value.monsterType == type)
            {
                list.Add(item.Value);
            }
        }
        return list;
    }


    public List<BrushMonsterItem> GetCarrierItems(int sceneId)
    {
        return GetListBySceneAndType(sceneId, 2);
    }
}
