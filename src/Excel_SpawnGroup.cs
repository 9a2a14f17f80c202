/*
 * Reads the spawn-group table into SpawnGroupItem rows kept in this instance's groupData in file
 * order. That order must keep each level's rows contiguous for GetGroupRange.
 */
using UnityEngine;

public class Excel_SpawnGroup : Excel_Base<Excel_SpawnGroup>
{
    public SpawnGroupData groupData = new SpawnGroupData();


    public Excel_SpawnGroup() { }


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

            // Column 0 is the item id and column 1 is the level.
            SpawnGroupItem item = new SpawnGroupItem(int.Parse(row[index]));
            index++;
            item.levelID = int.Parse(row[index]);
            index++;
            item.groupType = (SpawnGroupItem.GroupType)int.Parse(row[index]);
            index++;
            item.groupID = int.Parse(row[index]);

            // Column 4 is not read; spawnType comes from column 5.
            index += 2;
            item.spawnType = (SpawnGroupItem.SpawnType)int.Parse(row[index]);
            index++;
            item.spawnDelay = float.Parse(row[index]);
            index++;
            item.maxAliveTime = float.Parse(row[index]);

            groupData.AddItem(item);
        }
    }

 


}
