// Engine frame loop (no Unity counterpart: the host drives the engine through it frame by frame).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static string s_ResourcesRoot;

        /// <summary>Folder holding the Resources/ contents (default: the Resources folder beside the program).</summary>
        public static string ResourcesRoot
        {
            get { return s_ResourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set
            {
                s_ResourcesRoot = value;
                Resources.ClearCache();
            }
        }

        /// <summary>Host: puts a scene's objects in after it is loaded (argument: the scene name). Their
        /// Awake/OnEnable run once it returns, in creation order, then OnLevelWasLoaded; Start on the next frame.</summary>
        public static Action<string> SceneSetup;

        /// <summary>Scenes in build order (index in Application.LoadLevel/loadedLevel &lt;-&gt; name).</summary>
        public static List<string> Scenes = new List<string>();

        /// <summary>Exceptions thrown by scripts (logged, as the engine does, and kept here) since the last Reset.</summary>
        public static IReadOnlyList<Exception> Exceptions
        {
            get { return World.Exceptions; }
        }

        /// <summary>One frame of dt seconds (unscaled): time, input edges, Start for new scripts, input modules
        /// (BaseInputModule.Process), Update, coroutines, Invoke timers, LateUpdate, trigger enter/exit,
        /// WaitForEndOfFrame coroutines, Destroy, then a requested scene load.</summary>
        public static void Step(float dt)
        {
            World.Compact();
            Time.Advance(dt);
            Input.NewFrame();
            World.FlushDeferred();
            World.RunStarts();
            World.RunInputModules();
            World.RunPhase(World.Phase.Update);
            Scheduler.RunCoroutines();
            Scheduler.RunInvokes();
            World.RunStarts();
            World.RunPhase(World.Phase.LateUpdate);
            Physics.SimulateTriggers();
            Scheduler.RunEndOfFrame();
            World.ProcessDestroys();
            Application.ProcessSceneLoads();
        }

        /// <summary>Destroys every object (OnDisable/OnDestroy run) and resets time, input, the loaded scene,
        /// timers, coroutines, triggers, the Resources cache and the quit flag. Scenes, SceneSetup,
        /// ResourcesRoot, Application.dataPath and PlayerPrefs.FilePath stay as set.</summary>
        public static void Reset()
        {
            World.Reset();
            Scheduler.Reset();
            Physics.Reset();
            Resources.ClearCache();
            PlayerPrefs.Unload();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            EventSystems.EventSystem.current = null;
            World.Exceptions.Clear();
        }

        /// <summary>Live scene objects, active or not, in creation order.</summary>
        public static List<GameObject> AllObjects()
        {
            return new List<GameObject>(World.Objects());
        }

        /// <summary>The first live scene object with this name, active or not (GameObject.Find sees active ones only).</summary>
        public static GameObject FindObject(string name)
        {
            foreach (GameObject go in World.Objects())
            {
                if (go.name == name) return go;
            }
            return null;
        }

        /// <summary>Components of type T on live scene objects, active or not.</summary>
        public static List<T> FindComponents<T>() where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in World.LiveComponents(typeof(T), true))
            {
                list.Add(c as T);
            }
            return list;
        }
    }
}
