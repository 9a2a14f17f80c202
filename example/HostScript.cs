// The host's script: what the player does (wait, look, fly, press, click) and what the player sees
// (print). The host steps the engine's frames at a fixed time step, as Unity's player loop would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class HostScript
{
    /// <summary>
    /// Game seconds per stepped frame; Wait and Fly count their loops in it, so wait 1 steps 50
    /// frames and fly 1 moves the rig 10 units.
    /// </summary>
    public const float FrameTime = 0.02f;
    readonly TextWriter output;
    /// <summary>
    /// Object the camera turns toward before each frame Wait steps; while trackEnemies is set, Look
    /// replaces it every frame with the nearest live enemy, which is why fight clears both
    /// afterwards.
    /// </summary>
    GameObject tracked;
    bool trackEnemies;

    public HostScript(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>Starts the game as Unity does: the first scene (space_06) is loaded.</summary>
    public void Start()
    {
        Scenes.Install();
        Application.LoadLevel(0);
        EngineLoop.Step(FrameTime);
    }

    /// <summary>
    /// Lines are trimmed first, so blank lines and lines starting with # after trimming are
    /// skipped; every other line is echoed with a &gt; prefix so each command appears above its
    /// results.
    /// </summary>
    public void Run(IEnumerable<string> lines)
    {
        foreach (string raw in lines)
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            output.WriteLine("> " + line);
            Do(line);
        }
    }

    void Do(string line)
    {
        // At most two parts, the command word and the rest, so an argument keeps inner spaces as
        // axis needs; Run never passes a blank line, so words[0] exists, and a missing argument
        // becomes the empty string.
        string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                Wait(Number(arg));
                break;
            case "look":
                tracked = Find(arg);
                trackEnemies = false;
                if (tracked == null)
                    output.WriteLine("nothing named " + arg + " is in view");
                Look();
                break;
            // Look picks the nearest enemy each frame of the wait; clearing both fields afterwards
            // keeps a later wait from following that enemy.
            case "fight":
                trackEnemies = true;
                tracked = null;
                Wait(Number(arg));
                trackEnemies = false;
                tracked = null;
                break;
            case "fly":
                Fly(Number(arg));
                break;
            case "press":
                // Key names match KeyCode members ignoring case, and an unknown name makes
                // Enum.Parse throw; the key is held down for one frame and up for the next.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
                Input.SetKey(key, true);
                EngineLoop.Step(FrameTime);
                Input.SetKey(key, false);
                EngineLoop.Step(FrameTime);
                break;
            case "click":
                Input.SetMouseButton(0, true);
                EngineLoop.Step(FrameTime);
                Input.SetMouseButton(0, false);
                EngineLoop.Step(FrameTime);
                break;
            case "axis":
                // Expects a name and a number separated by one space, such as axis NAME 0.5; the
                // value is set without stepping any frame.
                string[] parts = arg.Split(' ');
                Input.SetAxis(parts[0], Number(parts[1]));
                break;
            case "load":
                Application.LoadLevel(arg);
                EngineLoop.Step(FrameTime);
                break;
            case "print":
                Print();
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>Steps frames for the given seconds; the head keeps looking at what it looks at.</summary>
    void Wait(float seconds)
    {
        // The 1e-4 slack absorbs float drift from adding 0.02 repeatedly, so 1 second gives 50
        // steps, not 51; zero or negative seconds step none.
        for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
        {
            Look();
            EngineLoop.Step(FrameTime);
            if (Application.isQuitRequested)
            {
                output.WriteLine("the game quit");
                return;
            }
        }
    }

    /// <summary>The ship_start clip's part: the rig flies straight ahead (10 units a second).</summary>
    void Fly(float seconds)
    {
        // Before each frame the rig moves 0.2 units (10 × 0.02) along its own forward axis; frames
        // still step when there is no DemoPlayer instance.
        for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
        {
            if (DemoPlayer.Instance != null)
                DemoPlayer.Instance.transform.Translate(Vector3.forward * 10f * FrameTime);
            EngineLoop.Step(FrameTime);
        }
    }

    /// <summary>
    /// Does nothing without a main camera. In fight mode it picks the active BeAttackedGameObject
    /// nearest the camera, leaving out DemoHangMu, and clears tracked when none is left; the camera
    /// turns only toward a target still active in the hierarchy.
    /// </summary>
    void Look()
    {
        Camera camera = Camera.main;
        if (camera == null)
            return;
        if (trackEnemies)
        {
            var enemy = EngineLoop.FindComponents<BeAttackedGameObject>()
                .Where(e => e.gameObject.activeInHierarchy && !(e is DemoHangMu))
                .OrderBy(e => Vector3.Distance(e.transform.position, camera.transform.position))
                .FirstOrDefault();
            tracked = enemy != null ? enemy.gameObject : null;
        }
        if (tracked != null && tracked.activeInHierarchy)
            camera.transform.LookAt(tracked.transform.position);
    }

    /// <summary>The first active object named name, or at the path parent/.../name.</summary>
    public static GameObject Find(string name)
    {
        // Matches walks the path from its last segment up the parents, so a/b finds an active
        // object named b whose parent is named a, whatever lies above a.
        string[] path = name.Split('/');
        return EngineLoop.AllObjects().FirstOrDefault(o => o.activeInHierarchy && Matches(o.transform, path));
    }

    static bool Matches(Transform t, string[] path)
    {
        for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || t.name != path[i])
                return false;
        return true;
    }

    static float Number(string text)
    {
        // Invariant culture makes 0.5 parse alike on every locale; empty or non-numeric text makes
        // float.Parse throw.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>What the player sees: scene, open panels with their texts, and the ship's displays.</summary>
    public void Print()
    {
        output.WriteLine("scene " + Application.loadedLevelName + ", state " + StateManager.currentGameState
            + ", time " + Time.time.ToString("F1", CultureInfo.InvariantCulture));
        // Only active MUSIC AudioPrefabs are listed; each active Menu is printed without its
        // (Clone) suffix, followed by its Text children that hold text, as name=text.
        foreach (AudioPrefab music in EngineLoop.FindComponents<AudioPrefab>().Where(a => a.gameObject.activeInHierarchy && a.audioType == AudioType.MUSIC))
            output.WriteLine("music " + music.audioClipName + (music.isMute ? " (muted)" : ""));
        foreach (Menu menu in EngineLoop.FindComponents<Menu>().Where(m => m.gameObject.activeInHierarchy))
        {
            var texts = menu.GetComponentsInChildren<UnityEngine.UI.Text>()
                .Where(t => !string.IsNullOrEmpty(t.text))
                .Select(t => t.name + "=" + t.text);
            output.WriteLine("panel " + menu.name.Replace("(Clone)", "") + ": " + string.Join(", ", texts));
        }
        DemoPlayerController player = DemoPlayerController.instance;
        // The ship line needs both the controller and an active ship object; blood, missiles,
        // locks and arrows are counts of active entries in each list.
        if (player != null && GlobalVariable.selfGob != null && GlobalVariable.selfGob.activeInHierarchy)
        {
            output.WriteLine("score " + player.scoreText.text + player.totalScoreText.text
                + ", wave " + player.countText.text + player.totalCountText.text
                + ", blood " + player.bloodGob.Count(b => b.activeSelf)
                + ", weapon " + (player.weapon != null && player.weapon.weaponItem != null ? player.weapon.weaponItem._id.ToString() : "none")
                + ", missiles " + player.missiles.Count(m => m.activeSelf)
                + ", locks " + DemoEnemyArrowController.instance.activeArrow.Count(a => a.gameObject.activeSelf)
                + ", arrows " + DemoArrowController.instance.activeArrow.Count(a => a.gameObject.activeSelf));
            if (player.dialog.gameObject.activeInHierarchy)
                output.WriteLine("caption " + player.dialog.GetComponentInChildren<UnityEngine.UI.Text>().text);
        }
        string npcFight = NpcScene.Describe();
        if (npcFight != null)
            output.WriteLine(npcFight);
        if (GlobalVariable.blood <= 0 || Application.isQuitRequested)
            output.WriteLine(Application.isQuitRequested ? "the game quit" : "no blood left");
    }
}
