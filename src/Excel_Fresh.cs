/*
 * Reads the monster-spawn table into BrushMonsterItem objects and registers each in
 * GlobalConfig._BrushStrangeData. The first line is a header. Empty rows and rows with id -1 are
 * skipped. The remaining columns are read in a fixed order, so the table's column layout must
 * match the sequence of index increments below.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Excel_Fresh : Excel_Base<Excel_Fresh>
{
	public Excel_Fresh () { }


	public override void LoadData (string fileText)
	{
		string[] line = ReadExcelLine (fileText);
		int lineLen = line.Length;
		
		//从第二行开始
		for (int i = 1; i < lineLen; i++) {
			string[] row = ReadExcelRow (line[i]);
			
			//如果这行里没东西
			if (row.Length == 0) {
				continue;
			}
			
			int index = 0;
			
			// The id is in column 0, and a non-numeric id throws FormatException for the whole
			// load.
			int id = Convert.ToInt32(row[index]);
			//当id为-1的时候，直接跳过该行，不进行数据读取
			if (id == -1) {
				continue;
			}
			BrushMonsterItem item = new BrushMonsterItem (id);
			index++;
			
			item.sceneId = Convert.ToInt32(row[index].ToString ());
			index++;
			item.monsterType = Convert.ToInt32(row[index].ToString ());
			index++;
			item.delayTime = Convert.ToSingle(row[index].ToString ());
			index++;
			item.freshEffect = row[index].ToString ();
			index++;
			item.perfabName = row[index].ToString ();
			index++;
			item.freshId = Convert.ToInt32(row[index].ToString ());
			index++;
			item.maxTime = Convert.ToSingle(row[index].ToString ());
			index++;
			item.count = Convert.ToInt32(row[index].ToString ());
			index++;
			item.intervalTime = Convert.ToSingle(row[index].ToString ());
			index++;
            item.arrayName = row[index].ToString();
            index++;
          // The last column lists monster ids separated by semicolons, e.g. "101;102" gives [101,
          // 102]. Split never returns null or an empty array, so an empty cell yields [""], and
          // Convert.ToInt32 throws FormatException on it.
          string[] monterList = row[index].ToString ().Split (';');
			if (monterList != null && monterList.Length > 0) {
				item.monsterList = new List<int> ();
				for (int j = 0; j < monterList.Length; j++) {
					item.monsterList.Add (Convert.ToInt32 (monterList[j]));
				}
			}
			
			
			GlobalConfig._BrushStrangeData.AddItem (item);
		}
	}
	
	
}
