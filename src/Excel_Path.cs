/*
 * PathItem holds a string-keyed path row with a reverse value and a list of speeds. Excel_Path
 * fills these from the path table after its header line and stores each in GlobalConfig._pathData
 * under its id. Unlike the int-keyed tables, it has no -1 skip.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class PathItem
{
	public string _id;//id
	public int reverse;//是否进行旋转
	public List<float> speedList;
	
	public PathItem (string id)
	{
		this._id = id;
		this.speedList = new List<float> ();
	}
}

public class Excel_Path : Excel_Base<Excel_Path>
{
	public Excel_Path () { }


	public override void LoadData (string fileTxt)
	{
		string[] line = ReadExcelLine (fileTxt);
		int lineLen = line.Length;
		
		//从第二行开始
		for (int i = 1; i < lineLen; i++) {
			string[] row = ReadExcelRow (line[i]);
			
			//如果这行里没东西
			if (row.Length == 0) {
				continue;
			}
			
			int index = 0;
			
			string id = Convert.ToString (row[index]);
			PathItem item = new PathItem (id);
			// Column 1 is not read; reverse comes from column 2.
			index += 2;
			item.reverse = Convert.ToInt32 (row[index]);
			index++;

            // All columns after reverse are optional speeds. Cells that do not parse are dropped,
            // e.g. "1.5", "", "2" gives [1.5, 2].
            for (; index < row.Length; index++)
            {   
                float speed;
                if (float.TryParse(row[index],out speed))
                {
                    item.speedList.Add(speed);
                }
            }
		

			GlobalConfig._pathData.Add (item._id, item);
		}
	}
	
	
}
