/*
 * Parses the spawn-branch table into SpawnBranchItem objects held in this instance's branchData,
 * not in a GlobalConfig table. Rows are appended in file order, and SpawnBranchData.GetBranchRange
 * relies on that order, so rows of one group must sit together. Values use int.Parse and
 * float.Parse, which throw on malformed cells, and there is no -1 skip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Excel_SpawnBranch : Excel_Base<Excel_SpawnBranch>
{
    public SpawnBranchData branchData = new SpawnBranchData();

    public Excel_SpawnBranch() { }


    public override void LoadData(string fileText)
    {
        string[] line = ReadExcelLine(fileText);
        int lineLen = line.Length;

        //从第二行开始
        for (int i = 1; i < lineLen; i++)
        {
            string[] row = ReadExcelRow(line[i]);

            //如果这行里没东西
            if (row.Length == 0)
            {
                continue;
            }

            int index = 0;

            SpawnBranchItem item = new SpawnBranchItem(int.Parse(row[index]));
            index++;
            item.groupID = int.Parse(row[index]);

            // Column 2 is not read; spawnType comes from column 3.
            index += 2;

            // Casting an int to an enum does not validate it, so a value other than 1 or 2 is
            // stored as an unnamed SpawnType.
            item.spawnType = (SpawnBranchItem.SpawnType)int.Parse(row[index]);
            index++;
            item.repeatTimes = int.Parse(row[index]);
            index++;
            item.spawnInterval = float.Parse(row[index]);
            index++;
            item.spawnEffect = row[index];

            index++;
            item.pathPrefab = row[index];

            index++;
            item.formation = row[index];

            index++;
            // Monster ids are separated by semicolons; an empty cell yields [""], and int.Parse
            // throws on it.
            string[] monterList = row[index].ToString().Split(';');
            if (monterList != null && monterList.Length > 0)
            {
                item.monsterList = new List<int>();
                for (int j = 0; j < monterList.Length; j++)
                {
                    item.monsterList.Add(int.Parse (monterList[j]));
                }
            }

            index++;
            item.rollDegree = float.Parse(row[index]);
            index++;
            // The type column decides whether the branch spawns monsters or refers to another
            // branch group.
            item.type = (SpawnBranchItem.GroupType)int.Parse(row[index]);

            branchData.AddItem(item);
        }
    }


}
