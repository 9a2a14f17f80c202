using UnityEngine;
public class ModelData
{
    /// <summary>
    /// 触发类型 1.距离 2.血量
    /// </summary>
    public int triggerType;

    /// <summary>
    /// 触发参数
    /// </summary>
    public float triggerParam;

    /// <summary>
    /// 是否可以扭曲
    /// </summary>
    public int isDistortion;

    /// <summary>
    /// 什么飞行状态
    /// </summary>
    public int idel;

    /// <summary>
    /// 攻击数据集合
    /// </summary>
    public FireData[] fireData;
}

public class FireData
{
    /// <summary>
    /// 攻击父亲节点
    /// </summary>
    public string parentNode;

    /// <summary>
    /// 攻击节点
    /// </summary>
    public string fireNode;

    /// <summary>
    /// 攻击特效
    /// </summary>
    public string attackEffect;

    /// <summary>
    /// 子弹特效
    /// </summary>
    public string bulletEffect;

    /// <summary>
    /// 攻击声音
    /// </summary>
    public string attackSound;

    /// <summary>
    /// 攻击频率
    /// </summary>
    public float attackRate;

    /// <summary>
    /// 命中几率
    /// </summary>
    public float hurtRate;

    /// <summary>
    /// 命中玩家产生的伤害
    /// </summary>
    public int hurt;
}
