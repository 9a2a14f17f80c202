/*
 * Keeps SoundItem rows by id, ignoring duplicate ids, and offers lookup by id or by name.
 */
using System.Collections.Generic;

public class SoundData
{
    private Dictionary<int, SoundItem> data = new Dictionary<int, SoundItem>();

    /// <summary>
    //// 构造函数
    /// </summary>
    /// 
    public SoundData()
    {

    }

    public void AddItem(SoundItem item)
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


    public SoundItem GetItemByID(int _id)
    {
        SoundItem item = null;

        if (data.TryGetValue(_id, out item))
        {

        }

        return item;
    }
    
    /// <summary>
    /// Linear scan over all sounds; the last name match in enumeration order is returned, or null
    /// if there is none.
    /// </summary>
    public SoundItem GetItemByName(string name)
    {
        SoundItem item = null;

        foreach (var pair in data)
        {

            if (pair.Value.name == name)
                item = pair.Value;

        }

        return item;
    }
}
