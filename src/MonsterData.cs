/*
 * Stores MonsterItem rows by id; adding an existing id is ignored and lookups return null when the
 * id is absent.
 */
using System.Collections.Generic;

public class MonsterData
{
	private Dictionary <int, MonsterItem> data = new Dictionary <int, MonsterItem> ();
	
	/// <summary>
	//// 构造函数
	/// </summary>
	
	public MonsterData ()
	{
	}
	
	public void AddItem (MonsterItem item)
	{
		if (item == null) {
			return;
		}
		
		if (!data.ContainsKey (item._id)) {
			data.Add (item._id, item);
		}
	}
	
	/// <summary>
	/// TryGetValue leaves item null on a miss, so callers must check for null.
	/// </summary>
	public MonsterItem GetItemByID (int _id)
	{
		MonsterItem item = null;
		
		if (data.TryGetValue (_id, out item)) {
			
		}
		
		return item;
	}
}
