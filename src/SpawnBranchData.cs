/*
 * Holds spawn branches in insertion order, with lookup by position, by item id, or as a group's
 * index range.
 */
using UnityEngine;
using System.Collections.Generic;


public class SpawnBranchData
{
    private List<SpawnBranchItem> data = new List<SpawnBranchItem>();


    public SpawnBranchData() { }


    public void AddItem(SpawnBranchItem item)
    {
        if (item == null)
        {
            return;
        }

        data.Add(item);
    }

    /// <summary>
    /// Returns the first index and the number of rows with this groupID, with startID -1 and count
    /// 0 when none match. The range is only right if those rows are contiguous: for groups
    /// [1,1,2,1], group 1 gives start 0 and count 3, which would take in index 2 of group 2.
    /// </summary>
    public void GetBranchRange(int groupID, out int startID, out int count)
    {
        startID = -1;
        int tmpCount = 0;

        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].groupID == groupID)
            {
                if (startID == -1)
                    startID = i;

                tmpCount++;
            }
        }

        count = tmpCount;
    }


    /// <summary>
    /// Out-of-range indexes are logged, then the List access still throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public SpawnBranchItem this[int index]
    {
        get
        {
            if (index < 0 || index >= data.Count)
            {
                Debug.LogError("SpawnBranchData: Index out of range");
            }

            return data[index];
        }
    }
    /// <summary>
    /// Returns the first branch with this itemID, or null.
    /// </summary>
    public SpawnBranchItem getItemById(int id)
    {
        SpawnBranchItem data2 = null;
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].itemID == id)
            {
                data2 = data[i];
                break;
            }
        }
        return data2;
    }
}
