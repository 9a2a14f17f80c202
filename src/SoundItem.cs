/// <summary>
/// Record for one sound table row: id, clip name and volume.
/// </summary>
public class SoundItem
{
	//id
	public int _id;
	

	//音效或是bgm音乐的名称名字
	public string name;

	//音量
	public float volume;
	public SoundItem (int id)
	{
		this._id = id;
	}
}
