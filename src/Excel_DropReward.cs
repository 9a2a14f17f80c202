/*
 * Parses reward rows into GlobalConfig._DropRewardData. After the header row, the cells are, in
 * order: id, remark, modelName, weaponType (an int cast to WeaponType), attackSound and
 * floatingDis.
 */
using System;
using UnityEngine;

public class Excel_DropReward : Excel_Base<Excel_DropReward>
{
	public Excel_DropReward ()
	{

	}
	public override void LoadData (string fileText)
	{
		//读入一行
		string[] strLines = ReadExcelLine (fileText);

		//遍历每一行
		int lenght = strLines.Length;
		for (int i = 1; i < lenght; ++i) {
			//读入一行中的格
			string[] strRow = ReadExcelRow (strLines [i]);

			//如果是空行
			if (strRow.Length == 0) {
				continue;
			}
			int index = 0;
			int _id = Convert.ToInt32 (strRow [index]);
			if (_id == -1) {
				continue;
			}
			DropRewardItem item = new DropRewardItem (_id);
			index += 1;
			item.remark = strRow [index];
			index += 1;
			item.modelName = strRow [index].ToString ();
			index += 1;
			// An enum cast doesn't check its range, so any integer in the sheet becomes a
			// WeaponType value.
			item.weaponType = (WeaponType)Convert.ToInt32 (strRow [index]);
			index += 1;
			item.attackSound = strRow [index];
            index += 1;
            item.floatingDis = Convert.ToSingle(strRow[index]);
            GlobalConfig._DropRewardData.AddItem (item);
		}
	}
}
