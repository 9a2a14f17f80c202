/*
 * Parses drop tables into GlobalConfig._DropData. After the header row, each row holds an id
 * followed by five id and weight pairs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Excel_Drop : Excel_Base<Excel_Drop>
{
    public Excel_Drop()
    {

    }
    public override void LoadData(string fileText)
    {
        //读入一行
        string[] strLines = ReadExcelLine(fileText);

        //遍历每一行
        int lenght = strLines.Length;
        for (int i = 1; i < lenght; ++i)
        {
            //读入一行中的格
            string[] strRow = ReadExcelRow(strLines[i]);

            //如果是空行
            if (strRow.Length == 0)
            {
                continue;
            }
            int index = 0;
            int _id = Convert.ToInt32(strRow[index]);
            // A row whose id is -1 is skipped.
            if (_id == -1)
            {
                continue;
            }
            DropItem item = new DropItem(_id);
            item.chanceList = new List<DropChange>();
            // Exactly five pairs are read, so a row needs 11 cells. totalChange sums the weights:
            // weights 10, 20, 0, 0 and 70 give 100.
            for (int j = 0; j < 5; j++)
            {
                DropChange change = new DropChange();
                index += 1;
                change.id = Convert.ToInt32(strRow[index]);
                index += 1;
                change.weight = Convert.ToInt32(strRow[index]);
                item.totalChange += change.weight;
                item.chanceList.Add(change);
            }
            GlobalConfig._DropData.AddItem(item);
        }
    }
}
