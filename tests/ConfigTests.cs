/*
 * Tests the tab-separated table parsers that fill GlobalConfig. Each test resets the game, feeds a
 * header plus rows built with T to a parser's LoadData, and reads the item back through
 * GlobalConfig or the parser's singleton. The round-trip checks rebuild the row with J from the
 * parsed fields, so any column shift or misread type shows up as a string mismatch. Further tests
 * cover skipping rows whose id is -1, lookups over waves, spawn groups, sounds and scenes, and
 * local saves replacing the file.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

public class ConfigTests
{
    // A table row from its cells; parsed fields joined the same way must give the row back.
    static string J(params object[] cells) => string.Join("\t", cells.Select(c => c is bool b ? (b ? "1" : "0") : Convert.ToString(c, CultureInfo.InvariantCulture)));
    /// <summary>
    /// Puts a header line first, which the parsers are expected to skip, and joins rows with CRLF.
    /// </summary>
    static string T(params string[] rows) => "header\r\n" + string.Join("\r\n", rows);

    /// <summary>
    /// Each constant holds one cell per column in parser order. List cells use ";" or "|" as their
    /// parser splits them.
    /// </summary>
    const string Brush = "10002\t1\t1\t2.5\tFX\tPath_L2R\t7\t15\t3\t0.5\tArray_2\t1002;1001";
    const string Monster = "1001\tScout\tLock_01\t1\t30\tFeiJi_01\tBirth\tFX_kaihuo\tFire_diji\tFX_zidan\tBallistic\tFX_baozha\tE01|E02\t4\t0\t60.5\t10\tCommonPlane\t1.5\t0.3\t0.25\t11\t1\t30\tFly_01";
    const string Weapon = "1002\tGun_Lv2\t1\t2\t1003\tBullet\tFX_qiangkou\tLauncher\tZhunXin\tShot\t0.2\t14\t8\t6\t100\t0.01\t0.02\t0.05\t120\t5\tLevelUp\tFX_jizhong\tImpact_01";
    const string Drop = "3\t1\t40\t4\t10\t5\t20\t6\t25\t7\t5";
    const string Reward = "4\tMissile\tDrop_Missile\t3\tGetItem\t12.5";
    const string Sound = "8\tboom\tE01\t0.75";
    const string Scene = "2\t3\tspace_03\tmusic_02\tFly\t150";

    [Fact]
    public void EveryParserMapsItsColumns()
    {
        Game.Reset();
        new Excel_Fresh().LoadData(T(Brush));
        var b = GlobalConfig._BrushStrangeData.GetListBySceneAndType(1, 1).Single();
        // The list is rejoined with ";", so 1002;1001 must come back in the same order.
        Assert.Equal(Brush, J(b._id, b.sceneId, b.monsterType, b.delayTime, b.freshEffect, b.perfabName, b.freshId, b.maxTime, b.count, b.intervalTime, b.arrayName, string.Join(";", b.monsterList)));

        new Excel_Monster().LoadData(T(Monster));
        var m = GlobalConfig._MonsterData.GetItemByID(1001);
        Assert.Equal(Monster, J(m._id, m.remark, m.lockIcon, m.isSike, m.blood, m.modelPerfab, m.birthEffect, m.attackEffect, m.fireSound, m.bulletEffect, m.ballisticEffect, m.deadEffect,
            string.Join("|", m.deadSound), m.drop, m.isBeAttacked, m.attackRange, m.score, m.script, m.freshTime, m.attackChance, m.hurtRate, m.hurt, m.isEnemy, m.shakeChange, m.flySound));

        new Excel_Weapon().LoadData(T(Weapon));
        var w = GlobalConfig._WeaponData.GetItemByID(1002);
        // The enum is cast to int so its cell round-trips as the number 1.
        Assert.Equal(Weapon, J(w._id, w.remark, (int)w.type, w.level, w.nextLevel, w.bullet, w.effect, w.launcher, w.crossHair, w.fireSound, w.hurtRate, w.hurt, w.continuedTime, w.missileCount,
            w.attackDis, w.x, w.y, w.z, w.speed, w.shakeRate, w.gradeSound, w.attackEffect, w.attackSound));

        new Excel_Drop().LoadData(T(Drop));
        var d = GlobalConfig._DropData.GetItemByID(3);
        // The row is an id followed by id/weight pairs. The weights 40 + 10 + 20 + 25 + 5 give the
        // expected total of 100.
        Assert.Equal(Drop, J(new object[] { d._id }.Concat(d.chanceList.SelectMany(c => new object[] { c.id, c.weight })).ToArray()));
        Assert.Equal(100, d.totalChange);

        new Excel_DropReward().LoadData(T(Reward));
        var r = GlobalConfig._DropRewardData.GetItemByID(4);
        Assert.Equal(Reward, J(r._id, r.remark, r.modelName, (int)r.weaponType, r.attackSound, r.floatingDis));

        new Excel_Caption().LoadData(T("5\tEnemy fighters ahead, pilot."));
        Assert.Equal("Enemy fighters ahead, pilot.", GlobalConfig._CaptionData.GetItemByID(5).content);

        // Config rows are key, description and value; each key sets its own GlobalConfig field,
        // and "8.5" must parse as a float.
        new Excel_Config().LoadData(T("denoHurt\tdamage\t60", "dropGoodTime\tseconds\t8.5", "aimMinDis\tdistance\t5"));
        Assert.Equal((60, 8.5f, 5), (GlobalConfig.denoHurt, GlobalConfig.dropGoodTime, GlobalConfig.aimMinDis));

        new Excel_Sound().LoadData(T(Sound));
        var s = GlobalConfig._SoundData.GetItemByID(8);
        Assert.Equal(("E01", 0.75f), (s.name, s.volume));

        new Excel_Scene().LoadData(T(Scene));
        var sc = GlobalConfig._SceneData.GetItemByID(2);
        Assert.Equal(Scene, J(sc._id, sc.nextLevel, sc.scenePrefab, sc.bgMusic, sc.flyPrefab, sc.targetScore));

        new Excel_Path().LoadData(T("Path_Dive\tdive\t1\t18\t12.5\t15"));
        var p = (PathItem)GlobalConfig._pathData["Path_Dive"];
        // J writes the bool reverse as 1, so the rebuilt cells match the row after its name and
        // description.
        Assert.Equal("1\t18\t12.5\t15", J(new object[] { p.reverse }.Concat(p.speedList.Cast<object>()).ToArray()));

        // The branch parser drops the remark column, so the expected row is the input without that
        // cell. The negative -15 must round-trip.
        const string branch = "2042\t204\tremark\t2\t3\t1.5\tFX\tPath_Dive\tArray_1\t1003;1005\t-15\t2";
        Excel_SpawnBranch.Instance.LoadData(T(branch));
        var br = Excel_SpawnBranch.Instance.branchData.getItemById(2042);
        Assert.Equal(branch.Replace("remark\t", ""), J(br.itemID, br.groupID, (int)br.spawnType, br.repeatTimes, br.spawnInterval, br.spawnEffect, br.pathPrefab, br.formation,
            string.Join(";", br.monsterList), br.rollDegree, (int)br.type));

        // The group's remark column is dropped in the same way. groupData is indexed by load
        // order, so [0] is the only row.
        Excel_SpawnGroup.Instance.LoadData(T("4\t1\t2\t105\tremark\t3\t1.5\t8"));
        var g = Excel_SpawnGroup.Instance.groupData[0];
        Assert.Equal("4\t1\t2\t105\t3\t1.5\t8", J(g.itemID, g.levelID, (int)g.groupType, g.groupID, (int)g.spawnType, g.spawnDelay, g.maxAliveTime));
    }

    [Fact]
    public void RowsWithIdMinusOneAreSkippedAndTheNextRowsRead()
    {
        Game.Reset();
        // A row with id -1 is skipped without ending the parse, so each table still holds the real
        // row that follows it.
        const string skip = "-1\tcomment: skipped row";
        new Excel_Fresh().LoadData(T(skip, Brush));
        new Excel_Monster().LoadData(T(skip, Monster));
        new Excel_Weapon().LoadData(T(skip, Weapon));
        new Excel_Drop().LoadData(T(skip, Drop));
        new Excel_DropReward().LoadData(T(skip, Reward));
        new Excel_Caption().LoadData(T(skip, "5\tHello"));
        new Excel_Sound().LoadData(T(skip, Sound));
        new Excel_Scene().LoadData(T(skip, Scene));

        Assert.Single(GlobalConfig._BrushStrangeData.GetListBySceneAndType(1, 1));
        // Only id 2 is a key, so the skipped row added no entry.
        Assert.Equal(new[] { 2 }, GlobalConfig._SceneData.data.Keys);
        foreach (var (find, id) in new (Func<int, object>, int)[] { (GlobalConfig._MonsterData.GetItemByID, 1001), (i => GlobalConfig._WeaponData.GetItemByID(i).remark, 1002),
            (GlobalConfig._DropData.GetItemByID, 3), (GlobalConfig._DropRewardData.GetItemByID, 4), (GlobalConfig._CaptionData.GetItemByID, 5), (GlobalConfig._SoundData.GetItemByID, 8) })
            Assert.True(find(-1) == null && find(id) != null, "table with row " + id);
    }

    [Fact]
    public void LookupsFindWavesGroupsSoundsAndScenes()
    {
        Game.Reset();
        // The second 10001 row belongs to another scene and must not replace the first;
        // GetItemByCount(1, 1) still returns both 10001 and 10002.
        new Excel_Fresh().LoadData(T("10001\t1\t1\t1\tFX\tP\t1\t20\t3\t2\tA\t1", Brush, "20001\t1\t1\t1\tFX\tP\t3\t15\t1\t1\tA\t1",
            "90001\t1\t2\t0\tFX\tP\t4\t10\t1\t1\tA\t1", "10001\t2\t1\t1\tFX\tP\t1\t20\t2\t2\tA\t1"));
        var brush = GlobalConfig._BrushStrangeData;
        Assert.Equal(new[] { 10001, 10002 }, brush.GetItemByCount(1, 1).Select(i => i._id).OrderBy(i => i));
        Assert.Equal((2, 2, 1, 0, 90001), (brush.GetItemByCount(1, 2).Single().count, brush.GetMaxCount(1), brush.GetMaxCount(2), brush.GetMaxCount(3), brush.GetCarrierItems(1).Single()._id));

        Excel_SpawnBranch.Instance.LoadData(T("101\t101\tr\t2\t3\t2\tFX\tP\tA\t1\t0\t1", "102\t102\tr\t1\t1\t1\tFX\tP\tA\t1\t0\t1",
            "1022\t102\tr\t1\t1\t4\tFX\tP\tA\t1\t0\t1", "201\t201\tr\t1\t1\t3\tFX\tP\tA\t1\t0\t1"));
        Excel_SpawnGroup.Instance.LoadData(T("1\t1\t1\t101\tr\t1\t1.5\t20", "2\t1\t1\t102\tr\t2\t3\t15", "3\t1\t1\t103\tr\t1\t1\t15",
            "4\t1\t2\t105\tr\t2\t1\t8", "1\t2\t1\t201\tr\t1\t2\t20"));
        var groups = GlobalConfig.GroupData = Excel_SpawnGroup.Instance.groupData;
        GlobalConfig.BranchData = Excel_SpawnBranch.Instance.branchData;
        Assert.Equal((3, 1, 0), (groups.GetMaxCount(1), groups.GetMaxCount(2), groups.GetMaxCount(9)));
        Assert.Equal((3.5f, 5f, 0f), (groups.GetWaitTime(1), groups.GetWaitTime(2), groups.GetWaitTime(9)));
        // Group rows are stored in load order, so level 2's only row is at index 4 with count 1.
        // Branches 102 and 1022 share group 102, giving start 1 and count 2.
        groups.GetGroupRange(2, out int gStart, out int gCount);
        GlobalConfig.BranchData.GetBranchRange(102, out int bStart, out int bCount);
        Assert.Equal((4, 1, 1, 2), (gStart, gCount, bStart, bCount));

        new Excel_Sound().LoadData(T("1\tbgm\tmusic_01\t0.6", Sound));
        // A name missing from the table gives null rather than throwing.
        Assert.Equal((0.75f, null), (GlobalConfig._SoundData.GetItemByName("E01").volume, GlobalConfig._SoundData.GetItemByName("E09")));
        // GetNextItemByName follows nextLevel. space_02 points to id 2, whose prefab is space_03.
        // space_03 points to id 3, which does not exist, so the result is null.
        new Excel_Scene().LoadData(T("1\t2\tspace_02\tmusic_01\tnull\t100", Scene));
        var scenes = GlobalConfig._SceneData;
        Assert.Equal((1, "space_03", null), (scenes.GetItemByName("space_02")._id, scenes.GetNextItemByName("space_02").scenePrefab, scenes.GetNextItemByName("space_03")));
    }

    [Fact]
    public void SavedDataReplacesTheWholeFile()
    {
        Game.Reset();
        System.IO.Directory.CreateDirectory(UnityEngine.Application.streamingAssetsPath);
        // If a long record followed by a short one leaves only "short", the write truncates the
        // file; writing in place would leave trailing characters.
        GlobalConfig.SaveDataToLocal("a longer saved record");
        GlobalConfig.SaveDataToLocal("short");
        Assert.Equal("short", System.IO.File.ReadAllText(UnityEngine.Application.streamingAssetsPath + "/data"));
    }
}
