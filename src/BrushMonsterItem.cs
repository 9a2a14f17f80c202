using System.Collections.Generic;
public class BrushMonsterItem
{
    public int _id;
    public int sceneId;
    public int monsterType;
    public float delayTime;
    public string freshEffect;

    /// <summary>
    /// 刷怪点的名字
    /// </summary>
    public string perfabName;
    /// <summary>
    /// 刷怪点id
    /// </summary>
	public int freshId;

    /// <summary>
    /// 刷怪点的出现时间
    /// </summary>
    public float maxTime;
    /// <summary>
    /// 怪的个数
    /// </summary>
    public int count;

    /// <summary>
    /// 刷怪间隔
    /// </summary>
    public float intervalTime;

    /// <summary>
    /// 阵法名字
    /// </summary>
    public string arrayName;

    /// <summary>
    /// 刷怪的类型
    /// </summary>
    public List<int> monsterList;

    /// <summary>
    /// 刷怪类型（普通怪物还是引用）
    /// </summary>
    public GroupType groupType;

    public BrushMonsterItem(int id)
    {
        this._id = id;
    }


    public enum GroupType
    {
        Monster = 1,
        Reference // 引用
    }
}
