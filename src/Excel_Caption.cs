/*
 * Parses caption text with the base class's ReadExcelLine and ReadExcelRow and stores each row in
 * GlobalConfig._CaptionData. Row 0 is skipped as a header, and each later row holds id then
 * content.
 */
using System;
using UnityEngine;

public class Excel_Caption : Excel_Base<Excel_Caption>
{

    public Excel_Caption()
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
            // Convert.ToInt32 throws on a non-numeric id cell, which aborts the rest of the load;
            // a row with id -1 is skipped.
            int _id = Convert.ToInt32(strRow[index]);
            if (_id == -1)
            {
                continue;
            }
            CaptionItem item = new CaptionItem(_id);
            index += 1;
            item.content = strRow[index].ToString();
            GlobalConfig._CaptionData.AddItem(item);
        }
    }
}
