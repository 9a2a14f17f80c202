/*
 * Keeps WeaponItem rows by id and ignores duplicate ids on add. Lookups never return null.
 */
using System.Collections.Generic;

public class WeaponData
{
	private Dictionary <int, WeaponItem> data = new Dictionary <int, WeaponItem> ();
	
	/// <summary>
	//// 构造函数
	/// </summary>
	
	public WeaponData ()
	{
	}
	
	public void AddItem (WeaponItem item)
	{
		if (item == null) {
			return;
		}
		
		if (!data.ContainsKey (item._id)) {
			data.Add (item._id, item);
		}
	}
	
	/// <summary>
	/// Scans the dictionary by key; on a miss it returns a new WeaponItem with that id and all
	/// other fields at their defaults.
	/// </summary>
	public WeaponItem GetItemByID (int _id)
	{
	
		WeaponItem item = new WeaponItem (_id);
		foreach (var i in data) {
			if (i.Key == _id)
			{
				item = i.Value;
				break;
			}
		
		}
		
		return item;
	}
}
