using System;
/// <summary>
/// 武器表数据结构
/// </summary>
[Serializable]
public class WeaponItem
{
	public int _id;
	//备注
	public string remark;
	
	//武器类型
	public WeaponType type;
	
	//等级
	public int level;
	
	//下一等级
	public int nextLevel;
	
	//子弹
	public string bullet;
	//特效
	public string effect;
	//子弹发射器
	public string launcher;
	
	//十字准线
	public string crossHair;
	
	//武器的音效
	public string fireSound;

	//武器伤害计算
	public float hurtRate;
	//武器伤害计算  _hurt*1 
	public int hurt;
	
	//持续时间
	public int continuedTime;
	//子弹的数量
	public int missileCount;
	
	//攻击的距离
	public float attackDis ;
	
	//位置 相对于手的距离
	public float x;
	public float y;
	public float z;
	
	//oninupdate 数值
	public int speed;
	
	//抖动强度
	public float shakeRate ;
	//升级音效
	public string gradeSound;
	
	//打中怪物后的特效
    public string attackEffect;
   //打中怪物后的音效
	public string attackSound;
	
	public WeaponItem (int id)
	{
		this._id = id;
	}
}//end
