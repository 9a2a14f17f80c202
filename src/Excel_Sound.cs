/*
 * Reads the sound table into SoundItem name and volume pairs stored in GlobalConfig._SoundData. It
 * skips the header line, empty rows and id -1 rows.
 */
using System;
using UnityEngine;

public class Excel_Sound : Excel_Base<Excel_Sound>
{
	public Excel_Sound () { }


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
			
			int id = Convert.ToInt32(row[index]);
			//当id为-1的时候，直接跳过该行，不进行数据读取
			if (id == -1) {
				continue;
			}
			SoundItem item = new SoundItem (id);
			// Column 1 is passed over; the name is read from column 2 and the volume from column
			// 3.
			index += 2;
			
			item.name = row[index].ToString ();
			index++;
			item.volume = Convert.ToSingle(row[index].ToString ());
			
			
			GlobalConfig._SoundData.AddItem (item);
		}
	}
}
