/*
 * Holds caption rows keyed by id, filled by Excel_Caption through AddItem. A null item or a
 * duplicate id is ignored, and GetItemByID returns null for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;

public class CaptionData
{
    private Dictionary<int, CaptionItem> data = new Dictionary<int, CaptionItem>();

    public CaptionData()
    {
    }
    public void AddItem(CaptionItem item)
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

    public CaptionItem GetItemByID(int _id)
    {
        CaptionItem item = null;
        if (data.TryGetValue(_id, out item))
        {

        }
        return item;
    }
}
