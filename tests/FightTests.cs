/*
 * Plays scripted fights through Game.Start with the first-fight flow, then advances time with
 * Game.Run commands that take seconds. Each test checks live scene state: weapon upgrades and
 * missiles, blood marks, bullet speed and pooling, lock and edge arrows, and caption typing.
 * Player is a shortcut to the DemoPlayerController singleton that these checks read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    static DemoPlayerController Player
    {
        get { return DemoPlayerController.instance; }
    }

    [Fact]
    public void ShootingDropsUpgradesTheGunAndLoadsMissiles()
    {
        // Nine seconds of fighting must have collected drops that raise the gun past its starting
        // id 1001. There must also be one active missile object for each missile in the configured
        // missileCount.
        Game.Start(null, FlowTests.ToFirstFight);
        Assert.Equal(1001, Player.weapon.weaponItem._id);
        Game.Run("fight 9");
        Assert.True(Player.weapon.weaponItem._id > 1001);
        Assert.Equal(WeaponType.MachineGun1, WeaponController.previousType);
        Assert.NotNull(Player.missile);
        Assert.Equal(Player.missile.weaponItem.missileCount, Player.missiles.Count(m => m.activeSelf));
        Game.NoScriptErrors();
    }

    [Fact]
    public void EnemyShotsTakeBloodMarks()
    {
        Game.Start(null, FlowTests.ToFirstFight);
        // The number of active blood-mark objects must always equal the remaining blood.
        Game.Run("fight 4");
        Assert.True(GlobalVariable.blood < GlobalVariable.totalBlood);
        Assert.Equal(GlobalVariable.blood, Player.bloodGob.Count(b => b.activeSelf));
        // shots fly at one speed, new or taken again from the pool
        for (int i = 0; i < 60; i++)
        {
            // Sixty 0.1 s slices cover bullets reused from the pool as well as new ones. Each
            // active bullet's direction must have magnitude 10, checked to three decimals.
            Game.Run("fight 0.1");
            Assert.All(EngineLoop.FindComponents<DemoCommonBullet>().Where(b => b.gameObject.activeSelf), b => Assert.Equal(10f, b.direction.magnitude, 3));
        }
        // a shot pooled while it still touches the ship hurts no more
        var shot = new GameObject("Shot").AddComponent<DemoCommonBullet>();
        shot.freshTime = 0.5f;
        // Entering the ship's trigger schedules Hurt with Invoke, and caching the object must
        // cancel that pending call.
        shot.SendMessage("OnTriggerEnter", EngineLoop.FindComponents<SelfAttackedTrigger>().First().GetComponent<Collider>());
        Assert.True(shot.IsInvoking("Hurt"));
        DemoCachePool.instance.CacheObj(shot.gameObject);
        Assert.False(shot.IsInvoking("Hurt"));
        Game.NoScriptErrors();
    }

    [Fact]
    public void LockIconsOverEnemiesInViewAndArrowsToThoseOutOfIt()
    {
        Game.Start(null, FlowTests.ToFirstFight);
        // Runs up to 100 slices of 0.1 s until an enemy arrow appears. It then checks that no edge
        // arrow points at a target already in view.
        for (int i = 0; i < 100 && !DemoEnemyArrowController.instance.activeArrow.Any(a => a.gameObject.activeSelf); i++)
            Game.Run("fight 0.1");
        Assert.Contains(DemoEnemyArrowController.instance.activeArrow, a => a.gameObject.activeSelf && a.target.activeInHierarchy);
        Assert.DoesNotContain(DemoArrowController.instance.activeArrow, a => DemoArrowController.instance.IsInView(a.target));
        Transform head = Camera.main.transform;
        GameObject enemy = DemoEnemyArrowController.instance.activeArrow.First(a => a.gameObject.activeSelf).target;
        // turned away from the enemy, then with the enemy behind: the edge arrow sits on the enemy's side
        foreach (float turn in new[] { 75f, 150f })
        {
            // The head looks at the enemy and then turns away by 75 or 150 degrees. side is the
            // arrow's offset from the point arrow.dis ahead; a positive dot product with the
            // direction to the enemy means the arrow leans towards it.
            head.rotation = Quaternion.LookRotation(enemy.transform.position - head.position) * Quaternion.Euler(0, turn, 0);
            Game.Run("wait 0.1");
            FlagArrow arrow = DemoArrowController.instance.activeArrow.FirstOrDefault(a => a.target == enemy && a.gameObject.activeSelf);
            Assert.NotNull(arrow);
            Vector3 side = arrow.transform.position - (head.position + head.forward * arrow.dis);
            Assert.True(Vector3.Dot(side, enemy.transform.position - head.position) > 0, turn + " degrees");
        }
        Game.NoScriptErrors();
    }

    [Fact]
    public void CaptionsAreTypedOneCharacterAtATimeAndChain()
    {
        // Only the first five flow steps run, so the game stays in the Appear stage where captions
        // play.
        Game.Start(null, FlowTests.ToFirstFight.Take(5).ToArray());
        Game.Run("wait 2.5");
        var text = Player.dialog.GetComponentInChildren<UnityEngine.UI.Text>();
        Assert.Equal(GameStage.Appear, StateManager.currentGameState);
        string first = GlobalConfig._CaptionData.GetItemByID(1).content;
        int typed = text.text.Length;
        Game.Run("wait 0.5");
        // Half a second adds 4 to 6 characters, about one character per 0.1 s.
        Assert.InRange(text.text.Length - typed, 4, 6);
        // xUnit's StartsWith takes the expected prefix first, so the typed text must be a prefix
        // of the first caption.
        Assert.StartsWith(text.text, first);
        // Waiting 0.1 s per character of the first caption is enough to finish it and start the
        // second.
        Game.Run("wait " + (first.Length * 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.StartsWith(text.text, GlobalConfig._CaptionData.GetItemByID(2).content);
        Game.NoScriptErrors();
    }
}
