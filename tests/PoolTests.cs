/*
 * Checks the pooling classes by stepping the engine loop with Frames, without any host script.
 * DemoCachePool is reached through its singleton after a Reset, and CachePoolController through a
 * newly added component. MonoInstancePool is checked through its named instances across a scene
 * load.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PoolTests
{
    /// <summary>
    /// Advances the engine n frames of HostScript.FrameTime each.
    /// </summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            EngineLoop.Step(HostScript.FrameTime);
    }

    [Fact]
    public void DemoCachePoolGivesCachedObjectsBackAfterTenFrames()
    {
        Game.Reset();
        var pool = DemoCachePool.instance;
        Frames(1);
        // One frame after Reset the singleton holds 35 children.
        Assert.Equal(35, pool.transform.childCount);
        var a = new GameObject("Spark");
        var b = new GameObject("Spark");
        a.transform.position = new Vector3(5, 5, 5);
        pool.CacheObj(a);
        pool.CacheObj(b);
        // CacheObj deactivates the object and zeroes its local position, here from (5,5,5).
        Assert.Equal((false, Vector3.zero), (a.activeSelf, a.transform.localPosition));
        // A cached object is not handed out for ten frames. After nine frames GetCacheObjByName
        // gives null; after the tenth both Sparks come back, in either order, and a third request
        // gives null.
        Frames(9);
        Assert.Null(pool.GetCacheObjByName("Spark"));
        Frames(1);
        Assert.Equal(new HashSet<GameObject> { a, b }, new HashSet<GameObject> { pool.GetCacheObjByName("Spark"), pool.GetCacheObjByName("Spark") });
        Assert.Null(pool.GetCacheObjByName("Spark"));

        // InstanceAttackEffect plays the effect. Twenty frames later the effect is inactive, and
        // the next request returns the same object, while an unknown name gives null.
        var fx = pool.InstanceAttackEffect("FX_jizhong_01", 0.1f);
        Assert.True(fx.GetComponent<ParticleSystem>().isPlaying);
        Frames(20);
        Assert.False(fx.activeSelf);
        Assert.Same(fx, pool.InstanceAttackEffect("FX_jizhong_01"));
        Assert.Null(pool.InstanceAttackEffect("null"));

        var plane = new GameObject("Plane").AddComponent<FriendlyPlane>();
        plane.id = 7;
        // The predicate chooses among cached objects of one type: id 8 finds nothing and id 7
        // returns the plane. HideAll then deactivates both the effect and a.
        pool.CacheObj(plane.gameObject, new Vector3(0, 1, 0));
        Frames(10);
        Assert.Null(pool.GetCacheObjByType<FriendlyPlane>(p => p.id == 8));
        Assert.Same(plane, pool.GetCacheObjByType<FriendlyPlane>(p => p.id == 7));
        pool.HideAll();
        Assert.False(fx.activeSelf || a.activeSelf);
        Game.NoScriptErrors();
    }

    [Fact]
    public void CachePoolControllerHandsOutItsInactiveChildren()
    {
        Game.Reset();
        var pool = new GameObject("Pool").AddComponent<CachePoolController>();
        Assert.Same(pool, CachePoolController.instance);
        FriendlyPlane Plane(int id)
        {
            var p = new GameObject("Plane").AddComponent<FriendlyPlane>();
            p.id = id;
            p.transform.position = Vector3.one;
            pool.CacheObj(p.gameObject);
            return p;
        }
        var p1 = Plane(1);
        var p2 = Plane(2);
        // Cached planes are inactive, parented to the pool, and at local zero.
        Assert.Equal((false, Vector3.zero, pool.transform), (p1.gameObject.activeSelf, p1.transform.localPosition, p1.transform.parent));
        Assert.Same(p2, pool.GetCacheObjByType<FriendlyPlane>(p => p.id == 2));
        // Handing an object out does not remove it from the pool: p2 was returned by type and is
        // still returned by name. Once p1 is active it is skipped both by name and by type.
        Assert.Same(p1.gameObject, pool.GetCacheObjByName("Plane"));
        p1.gameObject.SetActive(true);
        Assert.Same(p2.gameObject, pool.GetCacheObjByName("Plane"));
        Assert.Null(pool.GetCacheObjByType<FriendlyPlane>(p => p.id == 1));
        // ClearCachedObjByType destroys the cached planes, which compare equal to null one frame
        // later.
        pool.ClearCachedObjByType<FriendlyPlane>();
        Frames(1);
        Assert.True(p1 == null && p2 == null);
    }

    [Fact]
    public void MonoInstancePoolKeepsOneInstancePerNameAcrossScenes()
    {
        Game.Reset();
        // getInstance with a name returns the same instance on every call. The no-argument form
        // and CreateNewInstance each give a different instance.
        var a = MonoInstancePool.getInstance<CachePoolController>(true, "_Pool");
        Assert.Same(a, MonoInstancePool.getInstance<CachePoolController>(true, "_Pool"));
        var byType = MonoInstancePool.getInstance<CachePoolController>();
        Assert.NotSame(a, byType);
        Assert.NotSame(a, MonoInstancePool.CreateNewInstance<CachePoolController>(false, "_Pool"));
        // Scenes and SceneSetup are emptied so that LoadLevel loads an empty scene, and restored
        // afterwards. The named instance survives the load, while the by-type one is destroyed.
        var (scenes, setup) = (EngineLoop.Scenes, EngineLoop.SceneSetup);
        (EngineLoop.Scenes, EngineLoop.SceneSetup) = (new List<string>(), null);
        Application.LoadLevel("Next");
        Frames(1);
        (EngineLoop.Scenes, EngineLoop.SceneSetup) = (scenes, setup);
        Assert.Same(a, MonoInstancePool.getInstance<CachePoolController>(true, "_Pool"));
        Assert.True(byType == null);
        // Once the named instance is destroyed, the next call creates a new one.
        Object.Destroy(a.gameObject);
        Frames(1);
        var b = MonoInstancePool.getInstance<CachePoolController>(true, "_Pool");
        Assert.True(b != null && b != a);
    }
}
