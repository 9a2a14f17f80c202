/*
 * Records for drop tables: an id, a total value and a list of entries, each holding an id and a
 * weight.
 */
using System.Collections.Generic;
public class DropItem
{
	public int _id;
	public int totalChange;
	public List <DropChange> chanceList; 
	public DropItem (int id)
	{
		this._id = id;
	}
}

public class DropChange
{
	public int id;
	public int weight;
	
	public DropChange ()
	{
		
	}
}
