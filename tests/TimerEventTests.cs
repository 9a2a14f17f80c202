/*
 * Tests for timer and UI event behaviour, run against a simulated engine loop. Each test first
 * calls Game.Reset so no state carries over between tests. Time moves forward only through
 * EngineLoop.Step. The timer tests then call the manager's run or tick method by hand in every
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TimerEventTests
{
    [Fact]
    public void TimerManagerRunsItsCallbackOncePerPeriodUntilUnregistered()
    {
        Game.Reset();
        var key = new object();
        int ticks = 0;
        TimerManager.Register(key, 0.5f, () => ticks++);
        void Frame(float dt) { EngineLoop.Step(dt); TimerManager.Run(); }
        for (int i = 0; i < 8; i++)
            Frame(0.25f);
        // Eight frames of 0.25s make 2s, which at a 0.5s period gives 4 callbacks.
        Assert.Equal(4, ticks);
        Frame(1.1f);
        // A single 1.1s frame adds two callbacks, so one long frame can fire the timer more than
        // once.
        Assert.Equal(6, ticks);
        TimerManager.UnRegister(key);
        Frame(1f);
        Assert.Equal(6, ticks);
    }

    [Fact]
    public void TimerManagerTestFiresOnceAfterItsTimeAndClearDropsWhatIsPending()
    {
        Game.Reset();
        var fired = new List<object>();
        void Frame(float dt) { EngineLoop.Step(dt); TimerManagerTest.Tick(); }
        TimerManagerTest.Register(0.5f, fired.Add, "a");
        TimerManagerTest.Register(0.5f, fired.Add, "b");
        TimerManagerTest.Register(0.25f, fired.Add, "c");
        Frame(0.25f);
        Assert.Empty(fired);
        Frame(0.125f);
        // After 0.375s only "c", registered at 0.25s, is due.
        Assert.Equal(new object[] { "c" }, fired);
        Frame(0.25f);
        Frame(1f);
        // "a" and "b" fire in the order they were registered, and each fires only once even after
        // another second passes.
        Assert.Equal(new object[] { "c", "a", "b" }, fired);
        TimerManagerTest.Register(0.5f, fired.Add, "e");
        Frame(0.25f);
        // A timer registered later counts from its own registration, so "e" is not yet due after
        // 0.25s.
        Assert.Equal(3, fired.Count);
        Frame(0.5f);
        Assert.Equal("e", fired[3]);
        TimerManagerTest.Register(0.1f, fired.Add, "d");
        TimerManagerTest.Clear();
        Frame(1f);
        // Clear discards "d" before it comes due.
        Assert.Equal(4, fired.Count);
    }

    [Fact]
    public void UIEventNotifiesSubscribersInOrderUntilUnsubscribedOrReplaced()
    {
        Game.Reset();
        var log = new List<string>();
        UIEvent.EventHandler a = (id, p) => log.Add("a:" + id + p), b = (id, p) => log.Add("b:" + p);
        UIEvent.Subscribe("Go", a);
        UIEvent.Subscribe("Go", b);
        UIEvent.Subscribe("Other", b);
        UIEvent.Notify("Go", 1);
        UIEvent.Unsubscribe("Go", a);
        UIEvent.Notify("Go", 2);
        UIEvent.Unsubscribe("Go", b);
        UIEvent.Notify("Go", 3);
        UIEvent.Notify("Nobody", 4);
        new UIEvent();
        UIEvent.Notify("Other", 5);
        // The "Other" notify after new UIEvent() adds nothing, so constructing a UIEvent drops
        // existing subscribers.
        Assert.Equal("a:Go1,b:1,b:2", string.Join(",", log));
    }

    [Fact]
    public void GazedUIDemoButtonFiresUIStartAfter100Frames()
    {
        Game.Reset();
        Game.Head();
        var button = new GameObject("StartButton");
        button.transform.position = new Vector3(0, 0, 5);
        button.AddComponent<BoxCollider>();
        button.AddComponent<UIDemoButton>();
        var ui = UIController.Instance;
        ui.isCheck = true;
        for (int i = 0; i < 99; i++)
            EngineLoop.Step(HostScript.FrameTime);
        // 99 frames of gaze are one short of the trigger.
        Assert.DoesNotContain("OnUIStart", Game.Output.ToString());
        EngineLoop.Step(HostScript.FrameTime);
        Assert.Contains("Error: OnUIStart", Game.Output.ToString());
        Assert.False(ui.isCheck);
        Game.NoScriptErrors();
    }
}
