/*
 * Holds spawn-group rows in file order and answers level queries over them: a level's index range,
 * its highest monster item id and a total wait time. GetWaitTime reads GlobalConfig.BranchData, so
 * branch data must be loaded first.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnGroupData
{
    private List<SpawnGroupItem> data = new List<SpawnGroupItem>();


    public SpawnGroupData() { }


    public void AddItem(SpawnGroupItem item)
    {
        if (item == null)
        {
            return;
        }

        data.Add(item);
    }


    /// <summary>
    /// Same scan as SpawnBranchData.GetBranchRange, keyed on levelID, with startID -1 when the
    /// level has no rows and the same need for contiguous rows.
    /// </summary>
    public void GetGroupRange(int levelID, out int startID, out int count)
    {
        startID = -1;
        int tmpCount = 0;

        for (int i = 0; i < data.Count; i++)
        {
            if(data[i].levelID == levelID)
            {
                if(startID == -1)
                    startID = i;

                tmpCount++;
            }
        }

        count = tmpCount;
    }


    /// <summary>
    /// Returns the largest itemID among the level's Monster rows, or 0 when there are none.
    /// Reference rows are left out.
    /// </summary>
    public int GetMaxCount(int levelID)
    {
        int maxCount = 0;

        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].levelID == levelID && data[i].groupType == SpawnGroupItem.GroupType.Monster)
            {
                if (data[i].itemID > maxCount)
                    maxCount = data[i].itemID;
            }
        }

        return maxCount;
    }

   /// <summary>
   /// 计算一个 level 所有刷怪组所需的时间
   /// </summary>
    public float GetWaitTime(int levelID)
    {
        // Adds up the spawnDelay of every Monster row with itemID 1 in this level. It then adds
        // the spawnInterval of the branch whose itemID equals the last matched groupID. For
        // example, delays 2 and 3 with a final groupID of 7 and branch 7's interval of 1.5 give
        // 6.5.
        float time = 0f;
        int groupID = 0;

        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].levelID == levelID && 
                data[i].groupType == SpawnGroupItem.GroupType.Monster &&  // 指定刷怪器组
                data[i].itemID == 1)// 指定刷怪器组第一个刷怪器
            {
                groupID = data[i].groupID;

                time += data[i].spawnDelay;
            }
        }

        // groupID stays 0 when no row matched, so no branch lookup happens; a nonzero id with no
        // branch makes getItemById return null.
        if (groupID != 0)
        {
            time += GlobalConfig.BranchData.getItemById(groupID).spawnInterval;
        }

        return time;
    }

    /// <summary>
    /// Logs an out-of-range index, then the List access throws.
    /// </summary>
    public SpawnGroupItem this[int index]
    {
        get
        {
            if (index < 0 || index >= data.Count)
            {
                Debug.LogError("SpawnGroupData: Index out of range");
            }

            return data[index];
        }
    }
}
