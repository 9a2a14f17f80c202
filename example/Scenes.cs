// The host's scenes: for each scene the game loads by name, the objects with the game's scripts
// that the scene starts with (Unity's scene files are not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    public const string MainMenu = "space_06";
    public const string Loading = "space_08";
    public const string Launch = "space_01";
    public const string Intro = "space_04";
    public const string NpcFight = "space_npc";

    /// <summary>Registers the scenes (space_06 is index 0) and the setup of each.</summary>
    public static void Install()
    {
        // The config is read first, since the scene list here and the Launch portal's destination
        // come from its scene table.
        GlobalConfig.Read();
        // List position is the scene index: space_06, space_08 and space_01 take 0 to 2, then each
        // scenePrefab from the config not yet listed, in the table's order, then space_04 and
        // space_npc last.
        var names = new List<string> { MainMenu, Loading, Launch };
        foreach (SceneItem item in GlobalConfig._SceneData.data.Values)
            if (!names.Contains(item.scenePrefab))
                names.Add(item.scenePrefab);
        names.Add(Intro);
        names.Add(NpcFight);
        EngineLoop.Scenes = names;
        EngineLoop.SceneSetup = Setup;
    }

    public static void Setup(string name)
    {
        // Each scene, whatever its name, first gets an EventSystem with the gaze input module.
        new GameObject("EventSystem").AddComponent<GazeInputModule>();
        switch (name)
        {
            case MainMenu:
                // Objects are made inactive, configured, then activated, so their components start
                // up with these fields already set rather than with their defaults.
                var menu = Inactive("_MenuManager");
                var manager = menu.AddComponent<MenuManager>();
                manager.enabled = false;
                manager._pauseGame = false;
                menu.SetActive(true);
                var scene = Inactive("MainMenuScene");
                var mainMenu = scene.AddComponent<MainMenuScene>();
                mainMenu.isPublish = true;
                mainMenu._duration = 1f;
                scene.SetActive(true);
                break;
            case Loading:
                new GameObject("OpenLoading").AddComponent<OpenLoading>().transform.position = new Vector3(0, 0, 3);
                break;
            case Launch:
                var space = new GameObject("SPACE_01");
                Child(Child(space, "Light"), "Light_outside");
                Child(space, "SuiDao");
                Child(Child(space, "OUT"), "OUT_obj");
                // A 10×10×2 trigger 30 units along +Z; its Delivery leads to the scenePrefab of
                // scene table entry 1.
                var portal = Inactive("Portal");
                portal.transform.position = new Vector3(0, 0, 30);
                var box = portal.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.size = new Vector3(10, 10, 2);
                var delivery = portal.AddComponent<Delivery>();
                delivery.DeliverySceneName = GlobalConfig._SceneData.GetItemByID(1).scenePrefab;
                delivery.qua = Quaternion.identity;
                portal.SetActive(true);
                break;
            case Intro:
                new GameObject("StartGame_space04").AddComponent<StartGame_space04>();
                break;
            case NpcFight:
                NpcScene.Setup();
                break;
            default:
                // Config scenes other than entry 2's start with the EventSystem alone; entry 2's
                // scene also gets the carrier.
                if (name == GlobalConfig._SceneData.GetItemByID(2).scenePrefab)
                    Carrier();
                break;
        }
    }

    /// <summary>The second level's carrier (DemoHangMu): a box the guns' raycasts hit, its explosion
    /// points and flashing parts, and the break-up effect it shows at zero blood.</summary>
    static void Carrier()
    {
        new GameObject("mjbp_01_TX").AddComponent<ParticleSystem>().transform.position = new Vector3(-40, -20, 50);
        var carrier = Inactive("HangMu");
        carrier.transform.position = new Vector3(-40, -20, 50);
        carrier.AddComponent<BoxCollider>().size = new Vector3(12, 6, 30);
        // Explosion points sit 7.5 apart along local Z: -15 + 7.5·i gives -7.5, 0 and 7.5.
        for (int i = 1; i <= 3; i++)
            Child(carrier, "point_0" + i).transform.localPosition = new Vector3(0, 3, -15 + 7.5f * i);
        for (int i = 1; i <= 2; i++)
        {
            var part = Child(carrier, "HangMu_part_0" + i);
            part.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Default");
            part.AddComponent<Htlt>();
        }
        // The carrier's blood is set to 50 before activation, once its collider, points and parts
        // are in place.
        carrier.AddComponent<DemoHangMu>().MaxBlood = 50;
        carrier.SetActive(true);
    }

    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
