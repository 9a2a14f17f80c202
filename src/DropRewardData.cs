/*
 * Holds drop reward rows keyed by id, filled by Excel_DropReward through AddItem. A null item or a
 * duplicate id is ignored, and an unknown id looks up as null.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropRewardData
{
    private Dictionary<int, DropRewardItem> data = new Dictionary<int, DropRewardItem>();

    public DropRewardData()
    {
    }
    public void AddItem(DropRewardItem item)
    {
        if (item == null)
        {
            return;
        }
        if (!data.ContainsKey(item._id))
        {
            data.Add(item._id, item);
        }
    }

    public DropRewardItem GetItemByID(int _id)
    {
        DropRewardItem item = null;
        if (data.TryGetValue(_id, out item))
        {

        }
        return item;
    }
}
