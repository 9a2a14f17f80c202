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
    public void J9_ShootingDropsUpgradesTheGunAndLoadsMissiles()
    {
        Game.Start(null, FlowTests.ToFirstFight);
        Assert.Equal(1001, Player.weapon.weaponItem._id);
        Game.Run("fight 5");
        Assert.True(Player.weapon.weaponItem._id > 1001);
        Assert.Equal(WeaponType.MachineGun1, WeaponController.previousType);
        Assert.NotNull(Player.missile);
        Assert.Equal(Player.missile.weaponItem.missileCount, Player.missiles.Count(m => m.activeSelf));
        Game.NoScriptErrors();
    }

    [Fact]
    public void J10_EnemyShotsTakeBloodMarks()
    {
        Game.Start(null, FlowTests.ToFirstFight);
        Game.Run("fight 4");
        Assert.True(GlobalVariable.blood < 10);
        Assert.Equal(GlobalVariable.blood, Player.bloodGob.Count(b => b.activeSelf));
        Game.NoScriptErrors();
    }

    [Fact]
    public void J11_LockIconsOverEnemiesInViewAndArrowsToThoseOutOfIt()
    {
        Game.Start(null, FlowTests.ToFirstFight);
        Game.Run("fight 2.2");
        Assert.Contains(DemoEnemyArrowController.instance.activeArrow, a => a.gameObject.activeSelf && a.target.activeInHierarchy);
        Assert.Empty(DemoArrowController.instance.activeArrow);
        Transform head = Camera.main.transform;
        GameObject enemy = DemoEnemyArrowController.instance.activeArrow.First(a => a.gameObject.activeSelf).target;
        head.rotation = Quaternion.LookRotation(enemy.transform.position - head.position) * Quaternion.Euler(0, 75, 0);
        Game.Run("wait 0.1");
        Assert.Contains(DemoArrowController.instance.activeArrow, a => a.gameObject.activeSelf);
        Game.NoScriptErrors();
    }

    [Fact]
    public void J15_CaptionsAreTypedOneCharacterAtATimeAndChain()
    {
        Game.Start(null, FlowTests.ToFirstFight.Take(5).ToArray());
        Game.Run("wait 2.5");
        var text = Player.dialog.GetComponentInChildren<UnityEngine.UI.Text>();
        Assert.Equal(GameStage.Appear, StateManager.currentGameState);
        string first = GlobalConfig._CaptionData.GetItemByID(1).content;
        int typed = text.text.Length;
        Game.Run("wait 0.5");
        Assert.InRange(text.text.Length - typed, 4, 6);
        Assert.StartsWith(text.text, first);
        Game.Run("wait " + (first.Length * 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.StartsWith(text.text, GlobalConfig._CaptionData.GetItemByID(2).content);
        Game.NoScriptErrors();
    }
}
