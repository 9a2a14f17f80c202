// The NPC fight scene (space_npc): the objects it starts with for the second line of play
// (PlayerController, FightUI, GotoLevel, NPCController, PathController, CachePoolController,
// MeteoriteController and the carrier). The player's rig (Player1, kept from the main menu) brings
// the head camera with the nodes these scripts look up (firepoint01/02, aimPointList, ZhunXing,
// Score, self_blood, screen_light, screen_light_02, wurenji_Body_001, the Hull trigger).
// The camera sits at the origin looking along +Z; everything here is placed in front of it.
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Exploder;
using UnityEngine;

public static class NpcScene
{
    public static void Setup()
    {
        // Unity's frames take their time on the wall clock; this line times its shots by DateTime.Now.
        new GameObject("RealTimeFrames").AddComponent<RealTimeFrames>();

        new GameObject("CachePool").AddComponent<CachePoolController>().transform.position = new Vector3(0, -100, 0);

        // The carrier's break-up effect: PlayerController finds it (active) at Start and hides it.
        Node("mjbp_01_TX", null, new Vector3(-30, -9, 30)).AddComponent<ParticleSystem>();
        var pool = new GameObject("FragmentPool").AddComponent<FragmentPool>();
        for (int i = 1; i <= 3; i++)
            Node("Fragment_0" + i, pool.gameObject, Vector3.zero).SetActive(false);

        var carrier = Inactive("HangMu");
        carrier.transform.position = new Vector3(-30, -9, 30);
        carrier.AddComponent<BoxCollider>().size = new Vector3(12, 6, 24);
        for (int i = 1; i <= 3; i++)
            Node("point_0" + i, carrier, new Vector3(0, 3, -12 + 6 * i));
        for (int i = 1; i <= 2; i++)
        {
            var part = Node("HangMu_part_0" + i, carrier, new Vector3(0, 1, -6 + 12 * (i - 1)));
            part.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Default");
            part.AddComponent<Htlt>();
        }
        carrier.AddComponent<HangMuAttackedTrigger>().Exploder = carrier.AddComponent<ExploderObject>();
        carrier.SetActive(true);

        // The player's ship (guns, body, aim points, hull trigger) on the kept rig is shown in this scene.
        Camera.main.transform.Find("Self").gameObject.SetActive(true);
        new GameObject("PlayerController").AddComponent<PlayerController>();

        var fight = Inactive("GotoLevel");
        fight.AddComponent<FightUI>();
        fight.AddComponent<GotoLevel>();
        fight.SetActive(true);

        new GameObject("NPCController").AddComponent<NPCController>().transform.position = new Vector3(0, 0, 150);

        // Paths: each comes in straight at the player (an NPC fires while it heads at the ship), then turns away.
        var paths = new GameObject("PathController");
        Path(paths, "Path_01", new Vector3(-27, 9, 90), new Vector3(-16.5f, 5.5f, 55), new Vector3(-7.5f, 2.5f, 25), new Vector3(30, 10, 20));
        Path(paths, "Path_02", new Vector3(27, -4.5f, 90), new Vector3(16.5f, -2.75f, 55), new Vector3(7.5f, -1.25f, 25), new Vector3(-30, 12, 20));
        Path(paths, "Path_03", new Vector3(0, 18, 90), new Vector3(0, 11, 55), new Vector3(0, 5, 25), new Vector3(0, -20, 20));
        paths.AddComponent<PathController>();

        var meteorites = new GameObject("MeteoriteController");
        foreach (var at in new[] { new Vector3(20, 5, 40), new Vector3(-25, -5, 50), new Vector3(10, 15, 60) })
        {
            var meteorite = Object.Instantiate(Resources.Load<GameObject>("3D/Meteorite01"));
            meteorite.name = "Meteorite01";
            meteorite.transform.parent = meteorites.transform;
            meteorite.transform.position = at;
        }
        meteorites.AddComponent<MeteoriteController>();

        // The aim zone in front of the ship: NPCs flying into it become the aim target.
        var aim = new GameObject("AimTrigger");
        aim.transform.position = new Vector3(0, 0, 60);
        var zone = aim.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.size = new Vector3(60, 40, 100);
        aim.AddComponent<AimTrigger>();
    }

    /// <summary>What the player sees of the NPC fight (score text, bullet kind, aim target, crosshair
    /// offset, planes and meteorites in the sky, the kill flash, the hurt flash) and of a carrier of
    /// either line (its blood, the explosion); null where there is neither.</summary>
    public static string Describe()
    {
        var lines = new List<string>();
        PlayerController player = PlayerController.instance;
        if (player != null && player.scoreText != null && FightUI.instance != null)
        {
            Transform head = Camera.main.transform;
            Vector3 crosshair = FightUI.instance.attackTag.transform.localPosition;
            lines.Add(player.scoreText.text + ", bullet " + player.curZidan
                + ", aim " + (AimTrigger.enemy != null ? AimTrigger.enemy.name : "none")
                + ", crosshair " + crosshair.x.ToString("F1", CultureInfo.InvariantCulture) + " " + crosshair.y.ToString("F1", CultureInfo.InvariantCulture)
                + ", planes " + EngineLoop.FindComponents<NPC>().Count(n => n.gameObject.activeInHierarchy)
                + ", meteorites " + EngineLoop.FindComponents<Meteorite>().Count(m => m.gameObject.activeInHierarchy)
                + ", flash " + (SFs.FindInChildren<Transform>(head, "screen_light").gameObject.activeSelf ? "on" : "off")
                + ", hurt " + (SFs.FindInChildren<Transform>(head, "self_blood").gameObject.activeSelf ? "on" : "off"));
        }
        foreach (MonoBehaviour carrier in EngineLoop.FindComponents<HangMuAttackedTrigger>().Cast<MonoBehaviour>()
            .Concat(EngineLoop.FindComponents<DemoHangMu>()))
        {
            int blood = carrier is DemoHangMu ? ((DemoHangMu)carrier).MaxBlood : ((HangMuAttackedTrigger)carrier).MaxBlood;
            GameObject breakUp = EngineLoop.FindObject("mjbp_01_TX");
            lines.Add("carrier " + carrier.name + (carrier.gameObject.activeSelf ? ": blood " + blood : ": exploded")
                + (breakUp != null && breakUp.activeSelf ? ", break-up effect on" : ""));
        }
        return lines.Count == 0 ? null : string.Join(System.Environment.NewLine, lines);
    }

    static void Path(GameObject paths, string name, params Vector3[] points)
    {
        var path = Node(name, paths, Vector3.zero);
        path.AddComponent<PathData>().PlaneSpeed = 10f;
        for (int i = 0; i < points.Length; i++)
            Node("point_" + i, path, points[i]);
    }

    static GameObject Node(string name, GameObject parent, Vector3 position)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.localPosition = position;
        return go;
    }

    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}

/// <summary>Host: no frame ends before its time step on the wall clock (so wall time between two
/// moments is never shorter than game time).</summary>
public class RealTimeFrames : MonoBehaviour
{
    readonly Stopwatch clock = Stopwatch.StartNew();

    void Update()
    {
        int left = (int)(Time.deltaTime * 1000f - clock.ElapsedMilliseconds);
        if (left > 0)
            Thread.Sleep(left);
        clock.Restart();
    }
}
