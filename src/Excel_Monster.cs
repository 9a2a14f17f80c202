/*
 * Parses the monster table into MonsterItem objects in a fixed order of 25 columns and adds them
 * to GlobalConfig._MonsterData. It skips the header line, empty rows and rows with id -1. A row
 * with fewer columns throws IndexOutOfRangeException.
 */
using System;
using UnityEngine;

public class Excel_Monster : Excel_Base<Excel_Monster>
{
	public Excel_Monster () { }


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
			MonsterItem item = new MonsterItem (id);
			index++;
			
			item.remark = row[index].ToString ();
			index++;
			item.lockIcon = row[index].ToString ();
			index++;
			// Boolean columns are stored as integers: any nonzero value, such as 1 or 2, becomes
			// true, and 0 becomes false.
			item.isSike = Convert.ToBoolean(Convert.ToInt32(row[index].ToString ()));
			index++;
			item.blood = Convert.ToInt32(row[index].ToString ());
			index++;
			item.modelPerfab = row[index].ToString ();
			index++;
			item.birthEffect = row[index].ToString ();
			index++;
			item.attackEffect = row[index].ToString ();
			index++;
		    item.fireSound = row[index].ToString ();
			index++;
		    item.bulletEffect = row[index].ToString ();
			index++;
		    item.ballisticEffect = row[index].ToString ();
			index++;
			item.deadEffect = row[index].ToString ();
            

			index++;
            // Death sounds are separated by '|', e.g. "a|b" gives two names. An empty cell still
            // yields one empty-string entry, because Split always returns at least one element.
            string[] deadSounds =row[index].ToString().Split('|');
            if (deadSounds.Length > 0)
            {
                item.deadSound = new string[deadSounds.Length];

                for (int j = 0; j < deadSounds.Length; j++)
                {
                    item.deadSound[j] = deadSounds[j];
                }
            }


			index++;
			item.drop = Convert.ToInt32(row[index].ToString ());
			index++;
			item.isBeAttacked = Convert.ToBoolean(Convert.ToInt32(row[index].ToString ()));
			index++;
			item.attackRange = Convert.ToSingle(row[index].ToString ());
			index++;
			item.score = Convert.ToInt32(row[index].ToString ());
			index++;
			//脚本
			item.script = row[index].ToString ();
			index++;
			item.freshTime = Convert.ToSingle(row[index].ToString ());
			index++;
			item.attackChance = Convert.ToSingle(row[index].ToString ());
			index++;
			item.hurtRate = Convert.ToSingle(row[index].ToString ());
			index++;
			item.hurt = Convert.ToInt32(row[index].ToString ());
			index++;
			item.isEnemy = Convert.ToBoolean(Convert.ToInt32(row[index].ToString ()));
			index++;
			item.shakeChange = Convert.ToInt32(row[index].ToString ());
			index++;
            //飞行的音效
			item.flySound = row[index].ToString ();


			// AddItem keeps the first row for a repeated id and drops later ones.
			GlobalConfig._MonsterData.AddItem (item);
		}
	}
}
