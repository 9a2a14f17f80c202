/*
 * Base for text table loaders: Instance lazily creates one T per type, and subclasses implement
 * LoadData, using ReadExcelLine to split a file into lines and ReadExcelRow to split a line into
 * fields.
 */
using UnityEngine;

public abstract class Excel_Base<T>
    where T : class, new()
{
    private static T mInstance;
    public static T Instance
    {
        get
        {
            if(mInstance == null)
            {
                // Created on first access through the parameterless constructor that the new()
                // constraint requires.
                mInstance = new T();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Fields are separated by tabs or '='; empty entries are dropped, so consecutive separators
    /// yield no empty field.
    /// </summary>
    private char[] SplitCharacters = new char[] { '\n', '\r', '\t', '=' };

    /// <summary>
    /// 解析每一行
    /// </summary>
    protected string[] ReadExcelRow(string excelRow)
    {
        return excelRow.Split(SplitCharacters, System.StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// 将文档转成行
    /// </summary>
    protected string[] ReadExcelLine(string fileTxt)
    {
        return fileTxt.Split(new char[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    /// <param name="fileTxt"></param>
    public abstract void LoadData(string fileTxt);
}
