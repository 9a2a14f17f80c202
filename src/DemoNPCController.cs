/*
 * Drives the enemy waves of the current scene. StartCheckNPCNew reads the scene's spawn groups,
 * records the highest monster group ID as endWave, and sorts groups by spawn type. Groups that
 * wait for no one alive go to deathSpawnList, groups that follow a spawn go to delaySpawnList, and
 * groups timed from the start are scheduled on TimerManagerTest at once. Spawn advances
 * currentWave, schedules repeats, builds path and formation, then checks the delay queue. When
 * DecreaseEnemyCount reaches zero, it checks for level end and the next death-triggered group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class DemoNPCController : MonoBehaviour
{
    private static DemoNPCController Instance;
    private bool isCheck = false;
    private int sceneID;

    /// <summary>
    /// Highest monster wave spawned so far. Each queue releases its head group only when that
    /// group's itemID equals currentWave + 1.
    /// </summary>
    public int currentWave = 0;
    public int endWave = 0;

    /// <summary>
    /// While true, both Check*Spawner methods do nothing; StartCheckNPCNew clears it.
    /// </summary>
    public bool isRestarting = false;
    public List<MExplosion> explosionList = new List<MExplosion>();

    /// <summary>
    /// Serialized so the live count shows in the inspector.
    /// </summary>
    [SerializeField]
    private int numAliveEnemies = 0;

    /// <summary>
    /// Only the head of each queue is examined, so a group can be released only after every group
    /// ahead of it in the same queue.
    /// </summary>
    private Queue<SpawnGroupItem> deathSpawnList = new Queue<SpawnGroupItem>();
    private Queue<SpawnGroupItem> delaySpawnList = new Queue<SpawnGroupItem>();

    private System.Random rdm = new System.Random();

    /// <summary>
    /// Set by ClearEnemy so that DecreaseEnemyCount calls made during teardown change nothing;
    /// StartCheckNPCNew clears it.
    /// </summary>
    private bool isClearing = false;

    public static DemoNPCController instance
    {
        get
        {
            if (Instance == null)
            {
                // When no controller is registered, it asks MonoInstancePool for one named
                // "_DemoNPCController".
                Instance = MonoInstancePool.getInstance<DemoNPCController>(false, "_DemoNPCController");
            }

            return Instance;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    public void StartCheckNPCNew()
    {
        // The scene comes from GlobalVariable.SceneID, so that value must be set before this call.
        SceneItem sceneItem = GlobalConfig._SceneData.GetItemByID(GlobalVariable.SceneID);
        this.sceneID = sceneItem._id;

        deathSpawnList.Clear();
        delaySpawnList.Clear();
        deathSpawnList.Clear();
        delaySpawnList.Clear();
        isRestarting = false;
        isClearing = false;
        endWave = 0;
        int firstIndex, amount;
        // The scene's groups occupy firstIndex up to firstIndex + amount - 1 in GroupData.
        GlobalConfig.GroupData.GetGroupRange(sceneID, out firstIndex, out amount);
        for (int i = firstIndex; i < firstIndex + amount; i++)
        {
            SpawnGroupItem groupItem = GlobalConfig.GroupData[i];
            // For example, monster groups with itemIDs 1, 2 and 3 give endWave 3; non-monster
            // groups never raise it.
            if (groupItem.groupType == SpawnGroupItem.GroupType.Monster && groupItem.itemID > endWave)
            {
                endWave = groupItem.itemID;
            }
            switch (groupItem.spawnType)
            {
                case SpawnGroupItem.SpawnType.NoOneAlives:
                    deathSpawnList.Enqueue(groupItem);
                    break;
                case SpawnGroupItem.SpawnType.DelayAfterSpawn:
                    delaySpawnList.Enqueue(groupItem);
                    break;
                // Every branch of such a group is registered to spawn spawnDelay seconds from now.
                case SpawnGroupItem.SpawnType.DelaySinceStart:
                    List<SpawnBranchItem> spawnbranchItems = ReadBranchInGroup(ref groupItem);
                    float spawnTime = groupItem.spawnDelay;
                    for (int j = 0; j < spawnbranchItems.Count; j++)
                        TimerManagerTest.Register(spawnTime, instance.Spawn, spawnbranchItems[j]);
                    break;
            }
        }
        // Reset after the loop, so the first group each queue can release is one with itemID 1.
        currentWave = 0;
        DemoPlayerController.instance.ShowTips(currentWave, endWave);
    }

    /// <summary>
    /// SpawnBranchItem is a reference type, so these writes land on the objects stored in
    /// BranchData. Each branch gets the group's monster flag, maximum alive time and itemID as its
    /// wave.
    /// </summary>
    List<SpawnBranchItem> ReadBranchInGroup(ref SpawnGroupItem groupItem)
    {
        List<SpawnBranchItem> items = new List<SpawnBranchItem>();
        int firstIndex, amount;
        GlobalConfig.BranchData.GetBranchRange(groupItem.groupID, out firstIndex, out amount);
        for (int i = firstIndex; i < firstIndex + amount; i++)
        {
            SpawnBranchItem item = GlobalConfig.BranchData[i];
            item.isMonster = groupItem.groupType == SpawnGroupItem.GroupType.Monster;
            item.maxLifespan = groupItem.maxAliveTime;
            item.wave = groupItem.itemID;
            items.Add(item);
        }

        return items;
    }

    public void CheckDeathSpawner()
    {
        if (isRestarting)
            return;

        if (deathSpawnList.Count == 0)
            return;

        // For example, with currentWave 2 a head group with itemID 3 spawns now, while one with
        // itemID 4 waits. At most one group is released per call.
        if (deathSpawnList.Peek().itemID == currentWave + 1)
        {
            SpawnGroupItem groupItem = deathSpawnList.Dequeue();
            List<SpawnBranchItem> branchItems = ReadBranchInGroup(ref groupItem);
            for (int i = 0; i < branchItems.Count; i++)
                Spawn(branchItems[i]);
        }
    }

    public void CheckDelaySpawner()
    {
        if (isRestarting)
            return;

        if (delaySpawnList.Count == 0)
            return;

        // Runs at the end of every Spawn, so a delay group follows the spawn that raised
        // currentWave to one below its itemID, spawnDelay seconds later.
        if (delaySpawnList.Peek().itemID == currentWave + 1)
        {
            SpawnGroupItem groupItem = delaySpawnList.Dequeue();
            List<SpawnBranchItem> branchItems = ReadBranchInGroup(ref groupItem);
            float spawnTime = groupItem.spawnDelay;
            for (int i = 0; i < branchItems.Count; i++)
                TimerManagerTest.Register(spawnTime, instance.Spawn, branchItems[i]);
        }
    }

    public void CheckLevelEnd()
    {
        // Both queues being empty means nothing more can be released from them; the score then
        // decides the result.
        if (delaySpawnList.Count == 0
            && deathSpawnList.Count == 0)
        {
            if (GlobalVariable.currentSceneItem.targetScore > GlobalVariable.score)
            {
                LevelAccount(LevelResultType.Lose);
            }
            else
            {
                LevelAccount(1);
            }
            isCheck = false;
        }
    }
    /// <summary>
    /// Stops arrow checks and firing, stores the menu index, then waits for the menu to be enabled.
    /// </summary>
    public void LevelAccount(int _InitialMenu)
    {
        DemoEnemyArrowController.instance.isCheck = false;
        GlobalVariable.StopFire();
        GlobalVariable.gameLevelScene._menuManager.InitialMenu = _InitialMenu;
        StartCoroutine(OpenVictory());
    }

    IEnumerator OpenVictory() 
    {
        // The result menu appears five seconds after the level ends.
        yield return new WaitForSeconds(5);
        GlobalVariable.gameLevelScene._menuManager.enabled = true;
    }

    // spawn the monster, boss or something
    void Spawn(object param)
    {
        // Timers and the queues pass the branch as object, so it is cast back here.
        SpawnBranchItem spawnItem = param as SpawnBranchItem;


        // currentWave only moves upward, and only monster branches move it.
        if (spawnItem.isMonster && spawnItem.wave > currentWave)
            currentWave = spawnItem.wave;

        DemoPlayerController.instance.ShowTips(currentWave, endWave);


        // For example, repeatTimes 3 and spawnInterval 2 spawn one now plus timed copies at 2 and
        // 4 seconds. The copy is set to AllAtOnce so its spawns schedule no further repeats, and
        // all timers share that one copy.
        if (spawnItem.spawnType == SpawnBranchItem.SpawnType.OneByOne)
        {
            float interval = spawnItem.spawnInterval;
            int number = spawnItem.repeatTimes;

            SpawnBranchItem item = new SpawnBranchItem(0);
            item.Clone(spawnItem);
            item.spawnType = SpawnBranchItem.SpawnType.AllAtOnce;

            for (int i = 1; i < number; i++)
            {
                float spawnTime = interval * i;
                TimerManagerTest.Register(spawnTime, instance.Spawn, item);
            }
        }

        // Path and formation are taken from DemoCachePool by name, or instantiated and named after
        // their prefab when none is cached.
        GameObject path = DemoCachePool.instance.GetCacheObjByName(spawnItem.pathPrefab);
        if (path == null)
        {
            path = Instantiate(ResourcesFactory.Instance.GetPath(spawnItem.pathPrefab));
            path.name = spawnItem.pathPrefab;
        }

        GameObject go = DemoCachePool.instance.GetCacheObjByName(spawnItem.formation);
        if (go == null)
        {
            go = Instantiate(ResourcesFactory.Instance.GetPath(spawnItem.formation));
            go.name = spawnItem.formation;
        }

        go.transform.parent = path.transform;
        go.transform.localPosition = Vector3.zero;
        go.SetActive(true);


        // The path prefab must carry an MExplosion. It is moved under this controller at the world
        // origin, given the branch, initialised and tracked in explosionList.
        MExplosion script = path.GetComponent<MExplosion>();
        script.transform.parent = instance.transform;
        script.transform.position = Vector3.zero;
        script.item = spawnItem;
        script.OnInit();
        explosionList.Add(script);
        script.gameObject.SetActive(true);

        CheckDelaySpawner();
    }

    #region count Explosion
    public void IncreaseEnemyCount()
    {
        numAliveEnemies++;
    }

    public void DecreaseEnemyCount()
    {
        // During clearing, destroyed enemies neither lower the count nor trigger level-end or
        // spawn checks.
        if (isClearing)
        {
            return;
        }
        numAliveEnemies--;
        // Clamped so extra decrements cannot push the count below zero.
        if (numAliveEnemies < 0)
        {
            numAliveEnemies = 0;
        }
        if (numAliveEnemies == 0)
        {
            // The level-end check runs first; it only ends the level when both queues are empty,
            // otherwise CheckDeathSpawner may release the next group.
            CheckLevelEnd();
            CheckDeathSpawner();
        }
        
    }
    #endregion

    /// <summary>
    /// Drops the explosionList entries equal to _tom.
    /// </summary>
    public void RemoveExploson(MExplosion _tom)
    {
        for (int i = 0; i < explosionList.Count; i++)
        {
            if (explosionList[i].Equals(_tom))
            {
                explosionList.RemoveAt(i);
            }
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void CheckNpc()
    {

    }

    void AddBillboard(NPC npc)
    {
        // The billboard sits under the NPC's "fix_pos_pic" child, and any earlier one there is
        // destroyed first.
        Transform fix = SFs.FindInChildren<Transform>(npc, "fix_pos_pic");
        if (fix != null)
        {
            //Destroy Old pic
            if (fix.childCount > 0)
            {
                Destroy(fix.GetChild(0).gameObject);
            }
            // Random.Range with ints excludes the upper bound, so this picks HeadBillboard0 to
            // HeadBillboard4.
            GameObject o = Instantiate(ResourcesFactory.Instance.Get3DFx("HeadBillboard" + UnityEngine.Random.Range(0, 5)));
            SFs.SetParentNotChangScale(o.transform, fix, true);
        }
    }

    /// <summary>
    /// Waits time seconds, then invokes call when it is not null.
    /// </summary>
    IEnumerator CallDelay(float time, Action call)
    {
        yield return new WaitForSeconds(time);
        if (call != null)
            call();

    }

    public List<Transform> GetAllNpcByRadius(Transform self, float r,float minR = 0)
    {

        return new List<Transform>();
    }

    /// <summary>
    /// Unlike DemoCachePool.CacheObj, this only parks the object inactive under this controller; it
    /// starts no countdown and adds nothing to any available list.
    /// </summary>
    public void CacheObj(GameObject cacheItem)
    {
        cacheItem.transform.parent = gameObject.transform;
        cacheItem.transform.localPosition = Vector3.zero;
        cacheItem.transform.localRotation = Quaternion.identity;
        cacheItem.transform.gameObject.SetActive(false);
    }

    public void ClearEnemy()
    {
        // Set before destroying so later DecreaseEnemyCount calls are ignored until
        // StartCheckNPCNew resets it.
        isClearing = true;
        for (int i = 0; i < explosionList.Count; i++)
        {
            Destroy(explosionList[i].gameObject);
        }
        explosionList.Clear();
    }
}
