/*
 * One spawn-branch row: its group, spawn effect, path prefab, formation, monster ids, timing and
 * type. Excel_SpawnBranch fills every field except maxLifespan, wave and isMonster. Clone copies
 * all fields from another branch.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnBranchItem
{
    public int itemID;
    public int groupID;
    public string spawnEffect;
    public string pathPrefab;
    public string formation;
    public List<int> monsterList;

    /// <summary>
    /// 刷怪类型
    /// </summary>
    public SpawnType spawnType;
    /// <summary>
    /// 刷怪间隔
    /// </summary>
    public float spawnInterval;
    /// <summary>
    /// 刷怪重复次数 -1为无限刷
    /// </summary>
    public int repeatTimes;

    /// <summary>
    /// Read from column 11 of the branch table.
    /// </summary>
    public float rollDegree;

    public float maxLifespan;

    public int wave;

    public bool isMonster;

    /// <summary>
    /// 这个刷怪点组里面的刷怪点类型 
    /// </summary>
    public GroupType type;


    public SpawnBranchItem(int id)
    {
        itemID = id;
    }


    /// <summary>
    /// Copies every field, including itemID. monsterList is copied by reference, so changing the
    /// list through either item shows in both.
    /// </summary>
    public void Clone(SpawnBranchItem from)
    {
        itemID = from.itemID;
        groupID = from.groupID;
        spawnEffect = from.spawnEffect;
        pathPrefab = from.pathPrefab;
        formation = from.formation;
        monsterList = from.monsterList;
        
        spawnType = from.spawnType;
        spawnInterval = from.spawnInterval;
        repeatTimes = from.repeatTimes;

        rollDegree = from.rollDegree;

        maxLifespan = from.maxLifespan;

        wave = from.wave;

        isMonster = from.isMonster;

		type = from.type;
    }


    /// <summary>
    /// Numbering starts at 1 to match the integers in the table; 0 has no name.
    /// </summary>
    public enum SpawnType
    {
        /// <summary>
        /// 一次刷完
        /// </summary>
        AllAtOnce = 1,
        /// <summary>
        /// 一个一个刷
        /// </summary>
        OneByOne,
    }

    /// <summary>
    /// Values match the table's type column; these are the same numbers as
    /// SpawnGroupItem.GroupType.
    /// </summary>
    public enum GroupType{
      //刷怪
      Monster = 1,
      //引用
      Reference = 2 //引用其他的刷怪点组
    }
}
