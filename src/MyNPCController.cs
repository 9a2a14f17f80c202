/*
 * Drives a level's enemy spawning from the group and branch tables. StartCheckNPCNew sorts the
 * scene's groups: NoOneAlives into deathSpawnList, DelayAfterSpawn into delaySpawnList, and
 * DelaySinceStart straight onto timers. Spawn turns each branch into a pooled path object with an
 * MExplosion, lists it as monster or reference, and updates the wave shown to the player. When
 * RemoveExploson leaves no monster explosions, CheckDeadSpawner releases the next death group and
 * any delay groups that follow it. With no death groups left, CheckLevelEnd decides the result,
 * and LevelAccount clears everything and opens the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Npc 控制器
/// </summary>
public class MyNPCController:MonoBehaviour
{
    public delegate void MeAction(SpawnBranchItem item);
    public List<MExplosion> explosionList = new List<MExplosion>();
    public List<MExplosion> referenceList = new List<MExplosion>();
    /// <summary>
    /// Groups spawned once monster waves are cleared, kept in table order; only the head is
    /// checked, so a group waits until its itemID is the next wave.
    /// </summary>
    private Queue<SpawnGroupItem> deathSpawnList = new Queue<SpawnGroupItem>();
     /// <summary>
     /// Groups released right after a death-triggered group whose itemID precedes theirs.
     /// </summary>
     private Queue<SpawnGroupItem> delaySpawnList = new Queue<SpawnGroupItem>();
	private static MyNPCController Instance;
	public  int currentWave;
	public  int endWave;
	private  bool isCheck =false;
	public bool isRestarting;
    private int deadCount;
    private float foreDelayTime;
	public static MyNPCController instance
	{
		get
		{
			if(Instance == null)
			{
					Instance = MonoInstancePool.getInstance<MyNPCController> (false,"_MyNPCController");
			}
			return Instance;
		}
	}

	void Awake ()
	{
		Instance = this;
	}
    /// <summary>
    /// 关卡开始的时候调用
    /// </summary>
    public void StartCheckNPCNew()
    {
        // Clears queues and counters so a restarted level begins from wave 0 with spawning
        // allowed.
        deathSpawnList.Clear();
        delaySpawnList.Clear();
		isRestarting = false;
        isFinsh = false;
        currentWave = 0;
        endWave = 0;

        int groupStart, groupCount;
        //从字典表里面找到这个范围,得到开始数和数量
		GlobalConfig.GroupData.GetGroupRange (GlobalVariable.currentSceneItem._id , out groupStart, out groupCount);
		for (int i = groupStart; i < groupStart + groupCount; i++)
		{
			SpawnGroupItem groupItem = GlobalConfig.GroupData[i];
			if(groupItem.groupType == SpawnGroupItem.GroupType.Monster)
			{
				// endWave ends up as the largest itemID among monster groups, the total shown by
				// ShowTips.
				if(groupItem.itemID > endWave)
				{
					endWave = groupItem.itemID;
				}
			}
			switch (groupItem.spawnType)
			{
			case SpawnGroupItem.SpawnType.NoOneAlives:
                    deathSpawnList.Enqueue(groupItem);
				break;
			case SpawnGroupItem.SpawnType.DelayAfterSpawn:
                    delaySpawnList.Enqueue(groupItem);
				break;
			case SpawnGroupItem.SpawnType.DelaySinceStart:
                    List<SpawnBranchItem> branchList = ReadBranchInGroup(ref groupItem);
                    for (int j = 0; j < branchList.Count; j++)
                    {
                        // DelaySinceStart groups are timed from level start through
                        // TimerManagerTest rather than coroutines.
                        TimerManagerTest.Register(groupItem.spawnDelay, Spawn, branchList[j]);
                    }
				break;
			}
		}
		// With currentWave 0, this releases the death group whose itemID is 1 if it heads the
		// queue.
		CheckDeadSpawner();
	}
    private void Spawn(object param)
    {
        SpawnBranchItem item = param as SpawnBranchItem;
        // Reuses a pooled path object by prefab name, or instantiates one and names it so the pool
        // can match it later.
        GameObject explosuinPath = DemoCachePool.instance.GetCacheObjByName(item.pathPrefab);
        if(explosuinPath == null)
        {
            explosuinPath = Object.Instantiate(ResourcesFactory.Instance.GetPath(item.pathPrefab));
            explosuinPath.name = item.pathPrefab;
        }
        else
        {
            explosuinPath.gameObject.SetActive(true);
        }
		
		MExplosion explosion = explosuinPath.GetComponent<MExplosion>();
		if(explosion == null)
		{
			explosion = explosuinPath.AddComponent<MExplosion>();
		}
		// Parenting under the controller lets Clear destroy it with the other children.
		explosion.transform.parent = MyNPCController.instance.transform;
		explosion.item = item;
		explosion.OnInit();
		if(item.isMonster)
		{
			explosionList.Add(explosion);
		}
		else
		{
			referenceList.Add(explosion);
		}
        //总数
        if (item.type == SpawnBranchItem.GroupType.Reference)
        {
            //这个不是一个正常的路点
            return;
        }
        // Only monster branches raise currentWave, which decides the next death group in
        // CheckDeadSpawner.
        if (item.isMonster && item.wave > currentWave)
        {
            currentWave = item.wave;
        }
        //主界面显示进度
        DemoPlayerController.instance.ShowTips(currentWave, endWave);
    }

	public void CheckDelaySpawner()
	{
		if(isRestarting)
		{
			return;
		}
        if (delaySpawnList.Count == 0)
        {
            return;
        }
        // The delay adds the preceding death group's delay: a death group at 2 seconds and this
        // group at 1 second spawn these branches 3 seconds after release.
        if (delaySpawnList.Peek().itemID == deadCount + 1)
        {
            SpawnGroupItem groupItem = delaySpawnList.Dequeue();
            List<SpawnBranchItem> branchList = ReadBranchInGroup(ref groupItem);
            for (int i = 0; i < branchList.Count; i++)
            {
                StartCoroutine(CallDelay(groupItem.spawnDelay + foreDelayTime, Spawn, branchList[i]));
            }
			
        }
	}

    //这个不是回调，就是一个简单的加载路点．总之不是一样的．
	public void CheckDeadSpawner()
	{
		if(isRestarting)
		{
			return;
		}
        if (deathSpawnList.Count == 0)
        {
            return;
        }
        if (deathSpawnList.Peek().itemID == currentWave + 1)
        {
            SpawnGroupItem groupItem = deathSpawnList.Dequeue();
            // deadCount and foreDelayTime hold the released group's itemID and delay for the delay
            // chain below.
            deadCount = groupItem.itemID;
            foreDelayTime = groupItem.spawnDelay;
            List<SpawnBranchItem> branchList = ReadBranchInGroup(ref groupItem);
            for (int i = 0; i < branchList.Count; i++)
            {
                StartCoroutine(CallDelay(groupItem.spawnDelay, Spawn, branchList[i]));
            }
			
        }
        //这个是做提前处理
        if (delaySpawnList.Count > 0)
        {
            // Releases consecutive delay groups: after death group 3, groups 4 and 5 both go, each
            // timed from the death group's release, not from each other.
            while (delaySpawnList.Peek().itemID == deadCount + 1)
            {
                CheckDelaySpawner();
                deadCount++;
                if(delaySpawnList.Count == 0)
                {
                    break;
                }
            }
        }
        // Reset to 0 so RemoveExploson's deadCount == 0 test passes on later calls.
        deadCount = 0;
        foreDelayTime = 0;
	}

    private List<SpawnBranchItem> ReadBranchInGroup(ref SpawnGroupItem groupItem)
    {
        List<SpawnBranchItem> itemList = new List<SpawnBranchItem>();
        int start, count;
        GlobalConfig.BranchData.GetBranchRange(groupItem.groupID, out start, out count);
        for (int i = start; i < start + count; i++)
        {
            SpawnBranchItem item = GlobalConfig.BranchData[i];
            // Each branch entry is stamped with its group's monster flag, maximum lifetime and
            // wave before being returned.
            item.isMonster = groupItem.groupType == SpawnGroupItem.GroupType.Monster;
            item.maxLifespan = groupItem.maxAliveTime;
            item.wave = groupItem.itemID;
            itemList.Add(item);
        }
        return itemList;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    IEnumerator CallDelay(float time, MeAction call ,SpawnBranchItem param)
    {
        yield return new WaitForSeconds(time);
        if (call != null)
        {
            call(param);
        }
    }

    /// <summary>
    /// Collects enemy planes under monster explosions whose point object is active and whose
    /// distance from self lies between minR and r inclusive, such as 10 to 50 for minR 10 and r 50.
    /// </summary>
    public List<Transform> GetAllNpcByRadius(Transform self, float r, float minR = 0)
    {
        List<Transform> tranforms = new List<Transform>();
        for(int i = 0; i < explosionList.Count;i ++)
        {
            for(int j = 0; j < explosionList[i].branchList.Count; j ++)
            {
                ExplosionPoint branch = explosionList[i].branchList[j];
                if(branch.pointTom.gameObject.activeSelf == false)
                {
                    continue;
                }
                for(int k = 0; k < branch.inArrayList.Count; k ++)
                {
                    EnemyPlane plane = branch.inArrayList[k].GetComponent<EnemyPlane>();
                    if(plane == null)
                    {
                        continue;
                    }
                    if(Vector3.Distance(plane.transform.position, self.position) <= r && Vector3.Distance(plane.transform.position, self.position) >= minR)
                    {
                        tranforms.Add(plane.transform);
                    }
                }
            }
        }
        return tranforms;
    }

	/// <summary>
	/// 回收 
	/// </summary>
	/// <param name="_tom">Tom.</param>
	public void RemoveExploson(MExplosion _tom)
	{
		// After the level ends or Clear runs, removals no longer trigger spawning.
		if (isRestarting) 
		{
			return;
		}
        for (int i = 0; i < explosionList.Count; i++)
        {
            if (explosionList[i].Equals(_tom))
            {
                explosionList.RemoveAt(i);
            }
        }
        for (int i = 0; i < referenceList.Count; i++)
        {
            if (referenceList[i].Equals(_tom))
            {
                referenceList.RemoveAt(i);
            }
        }
        // With no monster explosion left, the level ends if no death groups remain; otherwise the
        // next death group is checked.
        if (explosionList.Count == 0 && deadCount == 0)
        {
            if (deathSpawnList.Count == 0)
            {
                CheckLevelEnd();
                isRestarting = true;
                return;
            }
            CheckDeadSpawner();
        }
	}

	/// <summary>
	/// Checks the level end.
	/// </summary>
	public void CheckLevelEnd()
	{
		if (isFinsh) 
		{
			return;
		}
		if (delaySpawnList.Count == 0 && deathSpawnList.Count==0) 
		{
			// A score below targetScore loses; an equal or higher score passes 1 to LevelAccount.
			if (GlobalVariable.currentSceneItem.targetScore > GlobalVariable.score) 
			{
				LevelAccount (LevelResultType.Lose);
			}  
			else 
			{
				LevelAccount (1);
			}
			isCheck = false;
		}
	}
    public bool isFinsh = false;

    public void LevelAccount(int _InitialMenu)
    {
		// Clear runs before StartCoroutine because it calls StopAllCoroutines, which would
		// otherwise stop OpenVictory; isFinsh then blocks a second result.
		Clear ();
        isFinsh = true;
        DemoEnemyArrowController.instance.isCheck = false;
        GlobalVariable.StopFire();
        GlobalVariable.gameLevelScene._menuManager.InitialMenu = _InitialMenu;
        StartCoroutine(OpenVictory());
    }

    private IEnumerator OpenVictory()
    {
        GlobalVariable.canOpenpause = false;
        yield return new WaitForSeconds(2f);
        GlobalVariable.gameLevelScene._menuManager.enabled = true;
    }
    public void Clear()
	{
		// Stopping coroutines cancels pending delayed spawns, and isRestarting makes
		// RemoveExploson return early while explosions are torn down.
		StopAllCoroutines ();
				isRestarting = true;
		TimerManagerTest.Clear ();
		for (int i = 0; i < explosionList.Count; i++) 
		{
			// Destroy on an MExplosion removes only that component; the child loop below destroys
			// the path objects themselves.
			Destroy(explosionList[i]);
		}
        explosionList.Clear();
		for (int i = 0; i < referenceList.Count; i++) 
		{
			Destroy(referenceList[i]);
		}
        referenceList.Clear();
		
		// Destroy takes effect at frame end, so childCount read once stays valid through the loop.
		for (int i = 0, len = transform.childCount; i < len; i++) 
		{
			Destroy(transform.GetChild(i).gameObject);
		}
	}

}
