/*
 * Builds WeaponItem objects from the weapon table in a fixed order of 23 columns and adds them to
 * GlobalConfig._WeaponData. It skips the header line, empty rows and id -1 rows. Convert.ToSingle
 * and Convert.ToInt32 parse with the current culture, so decimal separators in the file must match
 * it.
 */
using System;
using UnityEngine;

public class Excel_Weapon : Excel_Base<Excel_Weapon>
{
	public Excel_Weapon () { }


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
			WeaponItem item = new WeaponItem (id);
			index++;
			item.remark = row[index].ToString ();
			index++;
			// The type column is cast directly to WeaponType without a range check.
			item.type = (WeaponType)Convert.ToInt32(row[index].ToString ());
			index++;
			item.level = Convert.ToInt32(row[index].ToString ());
			index++;
			item.nextLevel = Convert.ToInt32(row[index].ToString ());
			index++;
			item.bullet = row[index].ToString ();
			index++;
			item.effect = row[index].ToString ();
			index++;
			item.launcher = row[index].ToString ();

            index++;
			item.crossHair = row[index].ToString ();

			index++;
			item.fireSound = row[index].ToString ();
			index++;
			item.hurtRate = Convert.ToSingle(row[index].ToString ());
			index++;
			item.hurt = Convert.ToInt32(row[index].ToString ());
			index++;
			// continuedTime, missileCount and speed are integer columns, so a cell such as "1.5"
			// throws FormatException.
			item.continuedTime = Convert.ToInt32(row[index].ToString ());
			index++;
			item.missileCount = Convert.ToInt32(row[index].ToString ());
			index++;
			item.attackDis = Convert.ToSingle(row[index].ToString ());
			index++;
			// Columns 15 to 17 give the x, y and z offsets of the weapon.
			item.x = Convert.ToSingle(row[index].ToString ());
			index++;
			item.y = Convert.ToSingle(row[index].ToString ());
			index++;
			item.z = Convert.ToSingle(row[index].ToString ());
			index++;
			item.speed = Convert.ToInt32(row[index].ToString ());
			index++;
			item.shakeRate = Convert.ToSingle(row[index].ToString ());
			index++;
			item.gradeSound = row[index].ToString ();

            index++;
            item.attackEffect = row[index].ToString();
            index++;
            item.attackSound = row[index].ToString();
			
			// A repeated id keeps the first row because AddItem ignores duplicates.
			GlobalConfig._WeaponData.AddItem (item);
		}
	}
}
