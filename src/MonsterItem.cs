public class MonsterItem
{
	//id
	public int _id;
	//备注
	public string remark;
	
	//锁的图片索引
	public string lockIcon;
	
	//是否是敌人 敌人被击中后会有音效
	public bool isEnemy;
	//是否是斯克
	public bool isSike;
	
	//怪的血量
	public int blood;
	
	//怪的预设销
	public string modelPerfab;
	//出生特效
	public string birthEffect;
	//攻击特效
	public string attackEffect;
	//攻击音效
	public string fireSound;
	//子弹
	public string bulletEffect;
	//弹道
	public string ballisticEffect;
	public string deadEffect;
	public string [] deadSound ;
	//掉落物
	public int drop;
	//是否被攻击
	public bool isBeAttacked;
	//攻击的距离
	public float attackRange;
	//所获得的分数
	public int score;
	//脚本
	public string script;
	//存活时间
	public float freshTime;
	//攻击概率
	public float attackChance;
	//伤害时间
	public float hurtRate;
	//伤害值
	public int hurt;
	//震动跟震强
	public int shakeChange;
    /// <summary>
    /// 飞行的音效
    /// </summary>
	public string flySound;
	public MonsterItem(int id)
	{
		this._id = id;
	}
}
