/*
 * Indexes SceneItem rows by id and also allows lookup by scene prefab name. Adding a duplicate id
 * is ignored.
 */
using System.Collections.Generic;

public class SceneData
{
	public Dictionary <int, SceneItem> data = new Dictionary <int, SceneItem> ();
	
	/// <summary>
	//// 构造函数
	/// </summary>
	
	public SceneData ()
	{
	}
	
	public void AddItem (SceneItem item)
	{
		if (item == null) {
			return;
		}
		
		if (!data.ContainsKey (item._id)) {
			data.Add (item._id, item);
		}
	}
	
	public SceneItem GetItemByID (int _id)
	{
		SceneItem item = null;
		
		if (data.TryGetValue (_id, out item)) {
			
		}
		
		return item;
	}
	
	/// <summary>
	/// Scans every entry; if several scenes share a prefab name, the last one in dictionary
	/// enumeration order wins. The result is null when none match.
	/// </summary>
	public SceneItem GetItemByName (string name)
	{
		SceneItem item = null;
		
		foreach (var pair in data) {
			
			if (pair.Value.scenePrefab == name)
				item = pair.Value;
				
		}
		
		return item;
	}
	
	
	
	/// <summary>
	/// Finds a scene by prefab name, then returns the scene whose id equals its nextLevel. It
	/// yields null when the name is unknown or no row has that id, e.g. nextLevel -1.
	/// </summary>
	public SceneItem GetNextItemByName (string name)
	{
		SceneItem item = null;
		
		foreach (var pair in data) {
			
			if (pair.Value.scenePrefab == name)
				item = pair.Value;

		}
		
		if (item != null) {
			item = GetItemByID (item.nextLevel);
			
		}
	
		return item;
	}
}
