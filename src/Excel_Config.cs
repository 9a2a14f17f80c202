/*
 * Reads three settings from fixed rows of the config sheet into GlobalConfig statics, always from
 * the third cell (index 2).
 */
using System;
using UnityEngine;

public class Excel_Config : Excel_Base<Excel_Config>
{

    public Excel_Config()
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
            int index = 2;
            // Row position alone selects the setting. Data row 1 is denoHurt (int), row 2 is
            // dropGoodTime (float) and row 3 is aimMinDis (int); any further rows are split but
            // ignored.
            if (i == 1)
            {
                GlobalConfig.denoHurt = Convert.ToInt32(strRow[index].ToString());
            }
            else if (i == 2)
            {
                GlobalConfig.dropGoodTime = Convert.ToSingle(strRow[index].ToString());
            }
            else if (i == 3)
            {
                GlobalConfig.aimMinDis = Convert.ToInt32(strRow[index].ToString());
            }
        }
    }
}
