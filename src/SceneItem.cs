public class  SceneItem 
{
	public int _id;
	
	//下一个场景 为-1的时候，直接到结束界面
	public int nextLevel;
	
	
	//场景的预设
	/// <summary>
	/// 场景名字
	/// </summary>
	
    public string scenePrefab;
	//背景音乐
    public string bgMusic;
   //飞行物
	public string flyPrefab;
	
	public int targetScore;
	public SceneItem (int id)
	{
		this._id = id;
	}
}
