/*
 * Holds drop tables keyed by id, filled by Excel_Drop. A null item or a duplicate id is ignored,
 * and GetItemByID returns null for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropData
{
    private Dictionary<int, DropItem> data = new Dictionary<int, DropItem>();

    public DropData()
    {
    }
    public void AddItem(DropItem item)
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

    public DropItem GetItemByID(int _id)
    {
        DropItem item = null;
        if (data.TryGetValue(_id, out item))
        {

        }
        return item;
    }
}
