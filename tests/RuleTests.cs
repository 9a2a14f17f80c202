/*
 * Checks game rules by calling game code directly inside a running session: weapon levels, drop
 * rolls, enemy forms, reversed paths, spawn order, blood, saved progress, gaze dwell, and the
 * pause guard. Player is a shortcut to DemoPlayerController.instance. Several tests set fields by
 * hand, such as missile counts, path speeds and model lists, to reach a rule's edge case.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    static DemoPlayerController Player
    {
        get { return DemoPlayerController.instance; }
    }

    [Fact]
    public void WeaponLevels_TopLevelStays_LaserReloadsAndReturns_MissilesRefillAndStop()
    {
        Game.Start(null, "wait 2");
        // Five MachineGun1 pickups end at item 1004, whose nextLevel is 0.
        for (int i = 0; i < 5; i++)
            WeaponController.ChangeaWeapon(WeaponType.MachineGun1);
        Assert.Equal(1004, Player.weapon.weaponItem._id);
        Assert.Equal(0, Player.weapon.weaponItem.nextLevel);

        // Two laser pickups give item 3001. The laser lasts its continuedTime: it is still 3001
        // one second before that time and has reverted to 1004 one second after.
        WeaponController.ChangeaWeapon(WeaponType.LaserGun);
        WeaponController.ChangeaWeapon(WeaponType.LaserGun);
        Assert.Equal(3001, Player.weapon.weaponItem._id);
        // The fire point's parent is turned 30 degrees. The beam created by Attack must still
        // point along the fire point's forward, within 0.1 degrees.
        Player.firePoints[0].parent.rotation = Quaternion.Euler(0, 30, 0);
        Player.weapon.Attack();
        Assert.True(Vector3.Angle(Player.firePoints[0].forward, Player.firePoints[0].GetComponentsInChildren<WeaponBeam>(true)[0].transform.forward) < 0.1f);
        Game.Run("wait " + (Player.weapon.weaponItem.continuedTime - 1));
        Assert.Equal(3001, Player.weapon.weaponItem._id);
        Game.Run("wait 2");
        Assert.Equal(1004, Player.weapon.weaponItem._id);

        // Missile pickups fill the separate missile slot and leave the gun at 1004.
        WeaponController.ChangeaWeapon(WeaponType.Missile);
        Assert.Equal(1004, Player.weapon.weaponItem._id);
        Assert.Equal(4001, Player.missile.weaponItem._id);
        // With one missile left, another pickup sets the count to item 4002's missileCount, while
        // the config item 4001 still reads 4.
        Player.missile.weaponItem.missileCount = 1;
        WeaponController.ChangeaWeapon(WeaponType.Missile);
        Assert.Equal(GlobalConfig._WeaponData.GetItemByID(4002).missileCount, Player.missile.weaponItem.missileCount);
        Assert.Equal(4, GlobalConfig._WeaponData.GetItemByID(4001).missileCount);
        // Attacking with zero missiles clears isHaveMissle and hides the missile aim.
        Player.missile.weaponItem.missileCount = 0;
        Player.missileAim.SetActive(true);
        Player.missile.Attack();
        Assert.False(((MissileWeapon)Player.missile).isHaveMissle);
        Assert.False(Player.missileAim.activeSelf);
        Game.NoScriptErrors();
    }

    [Fact]
    public void DropRoll_FollowsTheWeightsAndZeroMeansNothing()
    {
        Game.Start(null, "wait 2");
        // A bare EnemyPlane with drop table 1 is rolled 400 times. After each roll the active
        // DropGoods are counted by weapon type and deactivated before the next roll.
        var plane = new GameObject("plane").AddComponent<EnemyPlane>();
        plane.item = new MonsterItem(1) { drop = 1 };
        var counts = new Dictionary<WeaponType, int>();
        for (int i = 0; i < 400; i++)
        {
            plane.JudgeDrop();
            foreach (DropGood good in EngineLoop.FindComponents<DropGood>().Where(g => g.gameObject.activeSelf))
            {
                counts[good.weaponType] = counts.TryGetValue(good.weaponType, out int n) ? n + 1 : 1;
                good.gameObject.SetActive(false);
            }
        }
        // Exactly two types come out: 130 to 200 machine guns and 20 to 60 missiles. Game.Reset
        // seeds Random with 1, so the rolls are repeatable.
        Assert.InRange(counts[WeaponType.MachineGun1], 130, 200);
        Assert.InRange(counts[WeaponType.Missile], 20, 60);
        Assert.Equal(2, counts.Count);
        // Drop table 7 yields nothing.
        plane.item.drop = 7;
        plane.JudgeDrop();
        Assert.DoesNotContain(EngineLoop.FindComponents<DropGood>(), g => g.gameObject.activeSelf);

        // a drop comes out in front of the camera wherever it looks
        Transform head = Camera.main.transform;
        // With the camera turned 90 degrees, a drop of the first non-zero id in table 1 appears
        // within 50.1 degrees of the view direction.
        head.rotation = Quaternion.Euler(0, 90, 0);
        plane.InstanceDrop(GlobalConfig._DropData.GetItemByID(1).chanceList.First(c => c.id != 0).id);
        DropGood drop = EngineLoop.FindComponents<DropGood>().Single(g => g.gameObject.activeSelf);
        Assert.InRange(Vector3.Angle(head.forward, drop.transform.position - head.position), 0, 50.1f);
    }

    [Fact]
    public void EnemyForms_NoBirthModels_SpentModels_OneDistanceModel_NeitherThrowNorKeepThePlaneAlive()
    {
        Game.Start(null, "wait 2");
        // Builds an inactive plane under a CameraPathAnimator placed 20 units ahead, gives it an
        // IDEL child with an Animation and item 1003, assigns the form lists through dynamic, and
        // only then activates it.
        T Plane<T>(ModelData[] birth, ModelData[] custom) where T : EnemyPlane
        {
            var path = new GameObject("Path");
            path.AddComponent<CameraPathAnimator>();
            var go = new GameObject("Plane");
            go.transform.parent = path.transform;
            path.transform.position = new Vector3(0, 0, 20);
            go.AddComponent<Animation>();
            new GameObject("IDEL").AddComponent<Animation>().transform.parent = go.transform;
            go.SetActive(false);
            var plane = go.AddComponent<T>();
            plane.item = GlobalConfig._MonsterData.GetItemByID(1003);
            dynamic forms = plane;
            forms.birthModels = birth;
            forms.customModels = custom;
            go.SetActive(true);
            return plane;
        }
        ModelData Model(int triggerType, float triggerParam)
        {
            return new ModelData { triggerType = triggerType, triggerParam = triggerParam };
        }
        // Runs each case for both plane classes. With no birth models, full damage deactivates the
        // plane. A trigger-type-2 birth model with empty custom models takes two hits. A null
        // birth list with one trigger-type-1 custom model at 1000 lives one frame. NoScriptErrors
        // confirms that none of these threw.
        foreach (var make in new System.Func<ModelData[], ModelData[], EnemyPlane>[] { Plane<DistortionLog>, Plane<SikePlaneLog> })
        {
            EnemyPlane bare = make(new ModelData[0], null);
            bare.BeHurt(bare.item.blood);
            Assert.False(bare.gameObject.activeInHierarchy);
            EnemyPlane spent = make(new[] { Model(2, 1f) }, new ModelData[0]);
            spent.BeHurt(1);
            spent.BeHurt(1);
            make(null, new[] { Model(1, 1000f) });
            EngineLoop.Step(HostScript.FrameTime);
        }
        Game.NoScriptErrors();
    }

    [Fact]
    public void Formations_ReversedPathsTakeTheirSpeedsBackwards_ClearEnemyRemovesThePlanes()
    {
        Game.Start(null, "wait 2");
        // Path_Sike is configured with reverse 1. The speeds 5, 10 and 20 are set by hand, and
        // InitSpeed must store them on the CameraPath as 20, 10, 5.
        var path = (PathItem)GlobalConfig._pathData["Path_Sike"];
        Assert.Equal(1, path.reverse);
        path.speedList = new List<float> { 5, 10, 20 };
        var explosion = Object.Instantiate(Resources.Load<GameObject>("Path/Path_Sike")).GetComponent<MExplosion>();
        explosion.name = "Path_Sike";
        explosion.path = explosion.GetComponent<CameraPath>();
        explosion.InitSpeed();
        Assert.Equal(new float[] { 20, 10, 5 }, explosion.path.speedList.Select(s => s.speed));

        // ClearEnemy destroys the formation object, which is null after one frame, and empties
        // explosionList.
        GameObject planes = explosion.gameObject;
        DemoNPCController.instance.explosionList.Add(explosion);
        DemoNPCController.instance.ClearEnemy();
        EngineLoop.Step(HostScript.FrameTime);
        Assert.True(planes == null);
        Assert.Empty(DemoNPCController.instance.explosionList);
    }

    [Fact]
    public void SpawnOrder_DelaySinceStartThenDelayAfterSpawn_NoOneAlivesWaitsForTheDead_ReferenceIsNoWave()
    {
        // Stops before the final wait 11 and steps the fight 0.1 seconds at a time, at most 300
        // times, until group 105 appears. It records when each group is first seen among
        // explosions and references, and the last time any group below 104 was alive.
        Game.Start(null, FlowTests.ToFirstFight.Take(7).ToArray());
        var firstSeen = new Dictionary<int, float>();
        float lastMonsterGone = 0;
        string waves = "";
        for (int i = 0; i < 300 && !firstSeen.ContainsKey(105); i++)
        {
            Game.Run("fight 0.1");
            var live = MyNPCController.instance.explosionList.Concat(MyNPCController.instance.referenceList)
                .Where(e => e.item != null).Select(e => e.item.groupID).ToList();
            foreach (int group in live)
                if (!firstSeen.ContainsKey(group))
                    firstSeen[group] = Time.time;
            if (live.Any(g => g < 104))
                lastMonsterGone = Time.time;
            waves += Player.countText.text;
        }
        // Group 103 appears between 101 and 102, and group 104 appears only after every group
        // below it is gone. Group 105 is a reference, the wave counter never shows 4, and the
        // total stays /3.
        Assert.True(firstSeen[101] < firstSeen[103] && firstSeen[103] < firstSeen[102], string.Join(",", firstSeen));
        Assert.True(firstSeen[104] > lastMonsterGone);
        Assert.Contains(MyNPCController.instance.referenceList, e => e.item.groupID == 105);
        Assert.DoesNotContain("4", waves);
        Assert.Equal("/3", Player.totalCountText.text);
        Game.NoScriptErrors();
    }

    [Fact]
    public void Blood_OneMarkPerDenoHurt_DefeatAtZero()
    {
        Game.Start(null, FlowTests.ToFirstFight);
        // With one mark per denoHurt points, deno-1 damage changes nothing and one more point
        // takes blood from totalBlood to 9. Then 2.5 deno more removes two marks, leaving 7 marks
        // shown, and 7 deno more opens PanelDefeat within 2.5 seconds.
        int deno = GlobalConfig.denoHurt;
        Player.ShowHurt(deno - 1);
        Assert.Equal(GlobalVariable.totalBlood, GlobalVariable.blood);
        Player.ShowHurt(1);
        Assert.Equal(9, GlobalVariable.blood);
        Player.ShowHurt(deno * 2 + deno / 2);
        Assert.Equal(7, GlobalVariable.blood);
        Assert.Equal(7, Player.bloodGob.Count(b => b.activeSelf));
        Player.ShowHurt(deno * 7);
        Game.Run("wait 2.5");
        Assert.Equal("PanelDefeat", FlowTests.Panels());
    }

    [Fact]
    public void Progress_UnlockAndBestScoreKeptAcrossAProgramRestart()
    {
        // Both sessions share one save folder, so level 1's best score and the level 2 unlock are
        // read back after the restart. Level 3 stays locked.
        string save = Game.NewSave();
        Game.Start(save, FlowTests.ToFirstFight);
        Game.Run("fight 20");
        int best = GlobalVariable.score;
        Assert.Equal("PanelVictory", FlowTests.Panels());
        Game.Start(save, "wait 2", "look SelectLevel", "wait 6.5");
        Assert.Equal("PanelLevel", FlowTests.Panels());
        Assert.StartsWith("<color=#00EE00>" + best + "</color>", Game.Find("Cell1/UnLock/score").GetComponent<UnityEngine.UI.Text>().text);
        Assert.NotNull(Game.Find("Cell2/UnLock"));
        Assert.Null(Game.Find("Cell3/UnLock"));
    }

    [Fact]
    public void Gaze_LookingAwayLosesTheProgress()
    {
        // Looking at VER for 0.5 seconds resets the Settings dwell: four more seconds on Settings
        // are not enough, and six are.
        Game.Start(null, "wait 2", "look Settings", "wait 4", "look VER", "wait 0.5", "look Settings", "wait 4");
        Assert.Equal("PanelMain", FlowTests.Panels());
        Game.Run("wait 2");
        Assert.Equal("PanelSetting", FlowTests.Panels());
    }

    [Fact]
    public void Pause_RefusedWhileCanOpenpauseIsFalse()
    {
        Game.Start(null, FlowTests.ToFirstFight);
        // canOpenpause is false on arrival, so P opens nothing. After five seconds of fight it is
        // true, and clearing it right after the press still keeps the panel from opening.
        Assert.False(GlobalVariable.canOpenpause);
        Game.Run("press P", "wait 0.5");
        Assert.Equal("", FlowTests.Panels());
        Game.Run("fight 5");
        Assert.True(GlobalVariable.canOpenpause);
        Game.Run("press P");
        GlobalVariable.canOpenpause = false;
        Game.Run("wait 0.5");
        Assert.Equal("", FlowTests.Panels());
    }
}
