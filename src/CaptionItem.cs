/// <summary>
/// 提示表数据结构
/// </summary>
public class CaptionItem
{
	public int _id;
	public string content;
	
	public CaptionItem (int id)
	{
		this._id = id;
	}
}
