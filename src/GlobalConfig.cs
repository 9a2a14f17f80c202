/*
 * Holds game-wide configuration in static fields and loads it from text assets. Read parses each
 * table under Resources/Config/ with its Excel_ loader once per run, guarded by isRead. It then
 * copies the branch and group data out of those loaders' shared instances into BranchData and
 * GroupData. The remaining methods are helpers: Clone makes a deep copy by binary serialization,
 * ReaderFromName fetches a table's text, and two methods write or read a file named data under the
 * streaming assets path.
 */
using System.Collections;
using System;
using System.IO;
using UnityEngine;
public class GlobalConfig {
	/// <summary>
	/// 刷新怪物数据
	/// </summary>
	static public BrushMonsterData _BrushStrangeData = new BrushMonsterData();

	/// <summary>
	/// 怪物数据
	/// </summary>
	static public MonsterData _MonsterData = new MonsterData();

	/// <summary>
	/// 武器数据
	/// </summary>
	static public WeaponData _WeaponData = new WeaponData();

	/// <summary>
	/// 掉落数据
	/// </summary>
	static public DropData _DropData = new DropData();
	/// <summary>
	/// 掉落物数据
	/// </summary>
	static public DropRewardData _DropRewardData = new DropRewardData();

	/// <summary>
	/// 普通字幕
	/// </summary>
	static public CaptionData _CaptionData = new CaptionData();

	/// <summary>
	/// 声音数据
	/// </summary>
	static public SoundData _SoundData = new SoundData();

	/// <summary>
	/// 场景数据
	/// </summary>
	static public SceneData _SceneData = new SceneData();

	static public Hashtable _pathData = new Hashtable();

	/// <summary>
	/// dropGoodTime
	/// </summary>
	static public float dropGoodTime;

	static public int denoHurt;

	static private string path = "Config/";

	static public int aimMinDis;

	static public bool isRead = false;

	static public  SpawnBranchData BranchData;

	static public  SpawnGroupData GroupData;

	/// <summary>
	/// 读取资源文件
	/// </summary>
	public static void Read() {
		// isRead is set only after every table has loaded, so an exception partway leaves it false
		// and a later call reloads all tables from the start.
		if (isRead) {
			return;
		}
		//BrushMonster
		Excel_Fresh brushMonster = new Excel_Fresh();
		brushMonster.LoadData(ReaderFromName("BrushMonster"));


		
		Excel_Monster excel_monster = new Excel_Monster();
		excel_monster.LoadData(ReaderFromName("Monster"));

		Excel_Weapon weaponDataTab = new Excel_Weapon();
		weaponDataTab.LoadData(ReaderFromName("Weapon"));

		Excel_Drop excel_drop = new Excel_Drop();
		excel_drop.LoadData(ReaderFromName("Drop"));

		Excel_DropReward excel_dropReward = new Excel_DropReward();
		excel_dropReward.LoadData(ReaderFromName("DropReward"));
		
		Excel_Caption excel_caption = new Excel_Caption();
		excel_caption.LoadData(ReaderFromName("Caption"));

		Excel_Config excel_config = new Excel_Config();
		excel_config.LoadData(ReaderFromName("Config"));

		Excel_Sound excel_sound = new Excel_Sound();
		excel_sound.LoadData(ReaderFromName("Sound"));
		
		Excel_Scene excel_Scene = new Excel_Scene();
		excel_Scene.LoadData(ReaderFromName("Scene"));

		Excel_Path excel_Path = new Excel_Path();
		excel_Path.LoadData(ReaderFromName("Path"));

		Excel_SpawnBranch spawnBranch = Excel_SpawnBranch.Instance;
		spawnBranch.LoadData(ReaderFromName("Branch"));


		// The branch and group data are read out only after LoadData has returned on the shared
		// instance.
		BranchData = spawnBranch.branchData;


		Excel_SpawnGroup spawnGroup = Excel_SpawnGroup.Instance;
		spawnGroup.LoadData(ReaderFromName("Group"));

		
		GroupData = spawnGroup.groupData;

		isRead = true;
	}

	/// <summary>
	/// 克隆对象
	/// </summary>
	/// <returns>The clone.</returns>
	/// <param name="RealObject">Real object.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	static public T Clone<T>(T RealObject)
	{
		// The object graph is written to memory and read back, giving an independent copy. T and
		// every object it references must be marked Serializable, or Serialize throws.
		using (System.IO.Stream objectStream = new System.IO.MemoryStream())
		{
			System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();           
			formatter.Serialize(objectStream, RealObject);
			objectStream.Seek(0, System.IO.SeekOrigin.Begin);
			return (T)formatter.Deserialize(objectStream);
		}
	}

	static public string ReaderFromName(string name) {
		string newPath = path + name;
		// name is relative to the Config folder inside Resources and has no extension. A missing
		// asset makes Resources.Load return null, and reading .text then throws.
		TextAsset configText = Resources.Load(newPath) as TextAsset;
		return configText.text;
	}
	static public void SaveDataToLocal(string cacheStr) {
		string root =  PathKit.GetStreamingAssetsPath("data");
		// FileMode.Create empties any existing file, so afterwards the file holds only cacheStr.
		FileStream stream = new FileStream(root, FileMode.Create, FileAccess.Write);
		StreamWriter wr = new StreamWriter(stream);
		wr.Flush();
		wr.BaseStream.Seek(0, SeekOrigin.Begin);
		wr.Write(cacheStr);
		// Closing the writer flushes it and closes the underlying stream.
		wr.Close();
	}

	static public void LoadDataFromLocal() {
		try {
			// A missing file is not treated as an error; the method just returns.
			if (!File.Exists(PathKit.GetStreamingAssetsPath("data")))
			{
				return;
			}
			FileStream stream = new FileStream(PathKit.GetStreamingAssetsPath("data"), FileMode.OpenOrCreate, FileAccess.Read);
			byte[]dataBytes = new byte[stream.Length];
			stream.Read(dataBytes, 0, dataBytes.Length);
			stream.Close();

		} catch(Exception e) {
			// Any I/O error is logged and not rethrown.
			Debug.Log(e.Message);
		}
	}
}
