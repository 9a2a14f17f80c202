/// <summary>
/// Plain record for a drop reward row, keyed by the id passed to its constructor.
/// </summary>
public class DropRewardItem
{
	public int _id;
	//备注
	public string remark;
	//资源
	public string modelName;
	
	public WeaponType weaponType;
	
	public string attackSound;
	
	public float floatingDis;

	public DropRewardItem (int id)
	{
		this._id = id;
	}
}
