/*
 * Tests single MonoBehaviours in isolation. Each test resets the game, builds the objects it needs
 * by hand or from a Resources prefab, advances a fixed number of frames, then checks active flags,
 * transforms, component values or a written file. Covered are timed hiding and pooling, the player
 * rig's weapon effect, gun shake, turning towards the view and game-state switches, gaze-driven
 * name display and a VR slider, sort order, survival across a level load, animation controllers
 * and a line's point export. The frame counts bracket each behaviour's timer, so a changed frame
 * time or timer means rechecking them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BehaviourTests
{
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            EngineLoop.Step(HostScript.FrameTime);
    }

    /// <summary>
    /// Parents the object first and then sets its world position, so position is world-space
    /// whatever the parent's transform is.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.position = position;
        return go;
    }

    [Fact]
    public void TimedBehavioursHideOrPoolTheirObject()
    {
        Game.Reset();
        var pool = new GameObject("Pool").AddComponent<CachePoolController>();
        var hide = new GameObject("Hide");
        hide.AddComponent<ActiveByTime>().time = 0.1f;
        var shot = new GameObject("Shot");
        shot.AddComponent<CachObj>().time = 0.1f;
        var spark = new GameObject("Spark");
        spark.AddComponent<DemoCachObj>().time = 0.1f;
        // Four frames must stay under the 0.1 s timers and seven must pass them. The assertions
        // rely on the engine's frame time falling between those bounds.
        Frames(4);
        Assert.True(hide.activeSelf && shot.activeSelf && spark.activeSelf);
        Frames(3);
        Assert.Equal((false, false, false), (hide.activeSelf, shot.activeSelf, spark.activeSelf));
        // CachObj hands its object to the CachePoolController and DemoCachObj hands its object to
        // DemoCachePool.instance, each reparenting it under its pool. Every timed component is
        // also gone afterwards.
        Assert.Equal((pool.transform, DemoCachePool.instance.transform), (shot.transform.parent, spark.transform.parent));
        Assert.True(hide.GetComponent<ActiveByTime>() == null && shot.GetComponent<CachObj>() == null && spark.GetComponent<DemoCachObj>() == null);
        Game.NoScriptErrors();
    }

    [Fact]
    public void PlayerRigShowsTheWeaponEffectShakesTurnsToTheViewAndOpens()
    {
        Game.Reset();
        // One frame lets the instantiated rig run its start-up code before its parts are read.
        var rig = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI_Prefabs/Player1"));
        Frames(1);
        var ui = rig.GetComponentInChildren<PlayerShowUI>();
        var fx = ui.weaponPs[0];
        // The effect's particle system is active and playing at once. The attack flag and the gun
        // shake only turn on two frames later, and after 155 more frames the effect is hidden
        // again.
        ui.PlayWeaponEffect(WeaponType.MachineGun1);
        Assert.Equal((true, true, false), (fx.gameObject.activeSelf, fx.isPlaying, DemoPlayerController.instance.isAttack));
        Frames(2);
        Assert.Equal((true, true), (DemoPlayerController.instance.isAttack, ui.gunShake.isShakeCamera));
        Frames(155);
        Assert.False(fx.gameObject.activeSelf);

        var gun = new GameObject("Gun").AddComponent<GunShake>();
        // Only the first amount is non-zero, so the offset shows on x. Ten frames in, x lies
        // within 0.05–0.1. Twenty frames later the shake has ended, the transform is back at zero
        // and isShakeCamera is cleared.
        gun.ShakeCamera(0.2f, 0, 0, 2f);
        Frames(10);
        Assert.InRange(gun.transform.localPosition.x, 0.05f, 0.1f);
        Frames(20);
        Assert.Equal((Vector3.zero, false), (gun.transform.localPosition, gun.isShakeCamera));

        // Starting 90 degrees off, the UI turns gradually: after ten frames it is part way round,
        // and by 210 frames it matches the camera exactly and clears isRotate.
        ui.transform.localRotation = Quaternion.Euler(0, 90, 0);
        ui.isRotate = true;
        Frames(10);
        float angle = Vector3.Angle(ui.transform.forward, Camera.main.transform.forward);
        Assert.InRange(angle, 1f, 89f);
        Frames(200);
        Assert.Equal((true, false), (ui.transform.rotation == Camera.main.transform.rotation, ui.isRotate));

        var init = rig.GetComponent<InitGame>();
        // Packs the enabled and active flags into one string, in field order, so each state switch
        // is checked in a single assertion.
        string State() => $"{init.enabled} {init._DemoPlayer.enabled} {init._DemoPlayerController.enabled} {init._Animation.enabled} {init.effectGob.activeSelf} {init.cursorGob.activeSelf} {init.warHumpGob.activeSelf}";
        init.OpenGame(false);
        Assert.Equal("False True False False False True False", State());
        init.GameState(true);
        Assert.Equal("False True True False False False True", State());
        init.OpenGame(true);
        init.GameState(false);
        Assert.Equal("True True False True True True False", State());
        Game.NoScriptErrors();
    }

    [Fact]
    public void GazeShowsAFriendlyPlanesNameAndFillsAVRSlider()
    {
        Game.Reset();
        GlobalConfig.Read();
        var head = Game.Head();
        var label = new GameObject("PlaneName");
        var text = label.AddComponent<Text>();
        label.AddComponent<UIShowFriendlyPlaneName>();
        var plane = new GameObject("Drone");
        plane.transform.position = new Vector3(0, 0, 20);
        plane.AddComponent<SphereCollider>();
        plane.AddComponent<FriendlyPlane>().id = 1001;
        // The plane is straight ahead at z = 20. The label is still empty after 45 frames and
        // filled after 55, so the name needs a sustained gaze. The label then moves to 3 units
        // along the view.
        Frames(45);
        Assert.Equal("", text.text);
        Frames(10);
        Assert.Equal(("Scout", new Vector3(0, 0, 3)), (text.text, label.transform.position));

        var sliderTarget = new GameObject("Slider");
        sliderTarget.transform.position = new Vector3(5, 0, 0);
        sliderTarget.AddComponent<BoxCollider>();
        var listener = sliderTarget.AddComponent<VRSliderListener>();
        listener._slider = sliderTarget.AddComponent<Slider>();
        listener.BreakGround = Child(sliderTarget, "Break").AddComponent<Image>();
        listener.speed = 0.1f;
        // Turning 90 degrees brings the slider at x = 5 into view and clears the name. Five frames
        // give 0.5 and ten more give 1, so the value grows by speed each frame and is capped at 1.
        head.transform.rotation = Quaternion.Euler(0, 90, 0);
        Frames(5);
        Assert.Equal(("", true), (text.text, listener.BreakGround.gameObject.activeSelf));
        Assert.Equal(0.5f, listener._slider.value, 3);
        Frames(10);
        Assert.Equal(1f, listener._slider.value);
        // Looking away for a single frame resets the value to 0 and hides BreakGround.
        head.transform.rotation = Quaternion.identity;
        Frames(1);
        Assert.Equal((0f, false), (listener._slider.value, listener.BreakGround.gameObject.activeSelf));
        Game.NoScriptErrors();
    }

    [Fact]
    public void SortOrderAndDontDestroyOnLoad()
    {
        Game.Reset();
        var panel = new GameObject("Panel");
        var shown = Child(panel, "Shown").AddComponent<MeshRenderer>();
        var hidden = Child(panel, "Hidden").AddComponent<MeshRenderer>();
        hidden.gameObject.SetActive(false);
        // Only renderers that are active when UIPardepth runs get the order; the inactive child
        // keeps the default of 0.
        panel.AddComponent<UIPardepth>().SortOrder = 5;
        var kept = new GameObject("Kept");
        kept.AddComponent<DontDestroyScript>();
        var other = new GameObject("Other");
        Frames(1);
        Assert.Equal((5, 0), (shown.sortingOrder, hidden.sortingOrder));
        // The scene list and setup are swapped out so that loading "Next" builds an empty scene,
        // then put back for later tests. Afterwards the destroyed object compares equal to null
        // through Unity's overloaded ==.
        var (scenes, setup) = (EngineLoop.Scenes, EngineLoop.SceneSetup);
        (EngineLoop.Scenes, EngineLoop.SceneSetup) = (new List<string>(), null);
        Application.LoadLevel("Next");
        Frames(1);
        (EngineLoop.Scenes, EngineLoop.SceneSetup) = (scenes, setup);
        Assert.True(kept != null && other == null);
    }

    [Fact]
    public void AnimationControllersPlayTheirClips()
    {
        Game.Reset();
        var model = new GameObject("Model");
        var anim = Child(model, "Mesh").AddComponent<Animation>();
        // The clip is added by hand. AniamtionTest is expected to start it only after a delay of
        // between 95 and 105 frames.
        anim.clips.Add(new AnimationClip { name = "ZhangKai", length = 0.5f });
        var ctrl = model.AddComponent<AnimationController>();
        ctrl.Init();
        model.AddComponent<AniamtionTest>();
        Frames(95);
        Assert.False(anim.isPlaying);
        Frames(10);
        Assert.True(anim.IsPlaying("ZhangKai"));
        // PlayFenTi returns the clip's length, 0.5 here. A second Init leaves the clip playing at
        // speed -1, which runs it backwards.
        Assert.Equal(0.5f, ctrl.PlayFenTi("ZhangKai", 0.1f));
        ctrl.Init();
        Assert.Equal((true, -1f), (anim.IsPlaying("ZhangKai"), anim["ZhangKai"].speed));

        var sike = new GameObject("Sike");
        var body = sike.AddComponent<Animation>();
        body.clips.Add(new AnimationClip { name = "Attack", length = 1.2f });
        // The idle Animation sits on a child named IDEL. PlayIdel has it looping idel within 50
        // frames, and StopIdel stops it and sets WrapMode.Once.
        var idle = Child(sike, "IDEL").AddComponent<Animation>();
        var sc = sike.AddComponent<SikeAnimationController>();
        Assert.Equal(1.2f, sc.PlayFenTi("Attack", 0.1f));
        Assert.True(body.IsPlaying("Attack"));
        sc.PlayIdel();
        Frames(50);
        Assert.Equal((true, WrapMode.Loop), (idle.IsPlaying("idel"), idle.wrapMode));
        sc.StopIdel();
        Assert.Equal((false, WrapMode.Once), (idle.isPlaying, idle.wrapMode));
        Game.NoScriptErrors();
    }

    [Fact]
    public void DrawLineItweenExportsItsPoints()
    {
        Game.Reset();
        string cwd = Environment.CurrentDirectory;
        Environment.CurrentDirectory = Application.dataPath;   // it writes "E:\\ak.txt", a relative name here
        var line = new GameObject("Line");
        Child(line, "P0", new Vector3(1, 2, 3));
        Child(line, "P1", new Vector3(4, 5.5f, 6));
        var draw = line.AddComponent<DrawLine_Itween>();
        // One frame lets the component collect its child points before export is requested.
        Frames(1);
        draw.isOutput = true;
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // The German culture writes decimals with a comma, so getting "5.5" back shows the export
        // ignores the current culture. Once the file is written, isOutput is cleared.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        Frames(1);
        System.Globalization.CultureInfo.CurrentCulture = culture;
        Environment.CurrentDirectory = cwd;
        // The file is found by pattern, so the exact name the write produced need not be spelled
        // out.
        Assert.Equal(("count:2:1,2,3;4,5.5,6;", false), (File.ReadAllText(Directory.GetFiles(Application.dataPath, "*ak.txt").Single()), draw.isOutput));
    }
}
