using UnityEngine;

public class SpawnGroupItem
{
    public int itemID;
    public int levelID;
    public int groupID;
    public GroupType groupType;
    public SpawnType spawnType;
    public float spawnDelay;
    public float maxAliveTime;

    public SpawnGroupItem(int id)
    {
        itemID = id;
    }


    public enum SpawnType
    {
        NoOneAlives = 1, // 没有怪是活着 Wait for the previous group all dead
        DelayAfterSpawn, // Delay after previous wave spawned
        DelaySinceStart , // 第一个刷怪点后 Delay after the first group of monster spawned
    }

    public enum GroupType{
      //刷怪
      Monster = 1,
      //引用
      Reference = 2 //引用其他的刷怪点组
    }
}
