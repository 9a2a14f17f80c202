/*
 * Exercises the space_npc scene: NPC planes on paths, the bullet switch and aim, shooting NPCs and
 * meteorites, and carriers with blood, plus some components tested by direct calls. ToNpcFight
 * loads that scene straight from the main menu. The last two tests go instead through the demo
 * levels and the intro scene space_04.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NpcTests
{
    static readonly string[] ToNpcFight = { "wait 1", "load space_npc", "wait 0.5", "click", "wait 3" };

    [Fact]
    public void NpcPlanesFlyShootAndExplodeWhenHit()
    {
        Game.Start(null, ToNpcFight);
        // At least one active NPC has a PlayerMove with path points.
        Assert.Contains(EngineLoop.FindComponents<NPC>(), n => n.gameObject.activeInHierarchy && n.GetComponent<PlayerMove>().points.Length > 0);
        int bullet = PlayerController.instance.curZidan;
        // Q switches curZidan to another value, and holding the Horizontal axis at 1 for 0.3
        // seconds moves the aim tag.
        Game.Run("press Q");
        Assert.NotEqual(bullet, PlayerController.instance.curZidan);
        Vector3 aim = FightUI.instance.attackTag.transform.localPosition;
        Game.Run("axis Horizontal 1", "wait 0.3", "axis Horizontal 0");
        Assert.NotEqual(aim, FightUI.instance.attackTag.transform.localPosition);
        // Fires up to 30 shots and stops at the first score. Each round gazes at the active NPC
        // nearest the world origin, addressed as parent/name for the look command, and clicks.
        for (int i = 0; i < 30 && PlayerController.score == 0; i++)
        {
            NPC plane = EngineLoop.FindComponents<NPC>().Where(n => n.gameObject.activeInHierarchy)
                .OrderBy(n => n.transform.position.magnitude).First();
            Game.Run("look " + plane.transform.parent.name + "/" + plane.name, "click", "wait 0.3");
        }
        // The score text is the SCORE: prefix followed by the static score.
        Assert.Equal("SCORE:" + PlayerController.score, PlayerController.instance.scoreText.text);
        Assert.True(PlayerController.score > 0);
        // Shooting Meteorite01 leaves one fewer active meteorite.
        int meteorites = EngineLoop.FindComponents<Meteorite>().Count(m => m.gameObject.activeInHierarchy);
        Game.Run("look MeteoriteController/Meteorite01", "wait 0.2", "click", "wait 2");
        Assert.Equal(meteorites - 1, EngineLoop.FindComponents<Meteorite>().Count(m => m.gameObject.activeInHierarchy));
        Game.NoScriptErrors();
    }

    [Fact]
    public void AimTargetStaysWhileInside_ShellsHitWithinTheirRadius_PathsComeFromActiveOnes()
    {
        // No scene is needed here, because Reset alone gives a clean engine for the trigger calls.
        Game.Reset();
        var aim = new GameObject("Aim").AddComponent<AimTrigger>();
        Collider Plane(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<NPC>().enabled = false;
            return go.AddComponent<SphereCollider>();
        }
        Collider left = Plane("left"), target = Plane("target"), other = Plane("other");
        aim.OnTriggerEnter(left);
        Object.Destroy(left.gameObject);   // gone with an earlier scene without leaving the zone
        // One frame passes so that left is really destroyed. Enemy must then end up as target: not
        // the destroyed plane, and not other, which has exited.
        EngineLoop.Step(HostScript.FrameTime);
        aim.OnTriggerEnter(target);
        aim.OnTriggerEnter(other);
        aim.OnTriggerExit(other);
        Assert.Same(target.GetComponent<NPC>(), AimTrigger.enemy);

        Game.Start(null, ToNpcFight);
        // A shell 1.5 units from the first NPC child lies inside radius 2, so GetAllNpcByRadius
        // includes that NPC.
        Transform npc = NPCController.instance.transform.GetChild(0);
        var shell = new GameObject("Shell").transform;
        shell.position = npc.position + new Vector3(1.5f, 0, 0);
        Assert.Contains(npc, NPCController.instance.GetAllNpcByRadius(shell, 2));

        var paths = PathController.instance.transform;
        // With Path_02 inactive, each of ten calls to GetPathByActive returns points whose path is
        // an active direct child of PathController.
        paths.Find("Path_02").gameObject.SetActive(false);
        for (int i = 0; i < 10; i++)
        {
            Transform[] points = PathController.instance.GetPathByActive();
            Assert.True(points.Length > 0 && points.All(p => p.parent.parent == paths && p.parent.gameObject.activeSelf));
        }
        Game.NoScriptErrors();
    }

    [Fact]
    public void CarriersLoseBloodPerHitAndExplodeAtZero()
    {
        // Stops before the final wait 3, then clicks on HangMu every 0.35 seconds, at most 60
        // times, until the carrier is inactive. MaxBlood must reach zero or below, and mjbp_01_TX
        // must be active.
        Game.Start(null, ToNpcFight.Take(4).ToArray());
        var carrier = EngineLoop.FindComponents<HangMuAttackedTrigger>().Single();
        int blood = carrier.MaxBlood;
        Game.Run("look HangMu");
        for (int i = 0; i < 60 && carrier.gameObject.activeSelf; i++)
            Game.Run("click", "wait 0.35");
        Assert.True(carrier.MaxBlood <= 0, "blood " + carrier.MaxBlood + " of " + blood);
        Assert.False(carrier.gameObject.activeSelf);
        Assert.True(EngineLoop.FindObject("mjbp_01_TX").activeSelf);
        Game.NoScriptErrors();
    }

    [Fact]
    public void TheDemoCarrierFlashesAndExplodes()
    {
        Game.Start(null, FlowTests.ToFirstFight);
        // After winning level 1 and continuing to space_03, one second of gazing at HangMu leaves
        // the DemoHangMu with 1 to 49 blood. Six more seconds deactivate it and activate
        // bigBaoZha.
        Game.Run("fight 20", "look Continue", "wait 6.5", "wait 8", "click", "wait 8", "look HangMu", "wait 1");
        var carrier = EngineLoop.FindComponents<DemoHangMu>().Single();
        Assert.InRange(carrier.MaxBlood, 1, 49);
        Game.Run("wait 6");
        Assert.False(carrier.gameObject.activeSelf);
        Assert.True(DemoPlayerController.instance.bigBaoZha.activeSelf);
        Game.NoScriptErrors();
    }

    [Fact]
    public void TheIntroFadesAndLoadsTheLaunchScene()
    {
        // Loaded directly, space_04 has no UIScreenLoad at 7.5 seconds, has one by 8.1 seconds,
        // and has moved on to space_01 two seconds later.
        Game.Start(null, "wait 1", "load space_04", "wait 7.5");
        Assert.Empty(EngineLoop.FindComponents<UIScreenLoad>());
        Game.Run("wait 0.6");
        Assert.NotEmpty(EngineLoop.FindComponents<UIScreenLoad>());
        Assert.Equal("space_04", Application.loadedLevelName);
        Game.Run("wait 2");
        Assert.Equal("space_01", Application.loadedLevelName);
        Game.NoScriptErrors();
    }
}
