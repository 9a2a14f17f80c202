// Stand-in for UnityEngine.Application (scene loading, quit request, data folders).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Scene loads are only queued here: LoadLevel records one pending request and LoadLevelAsync
    /// adds an operation, then each ProcessSceneLoads call hands at most one of them to
    /// World.LoadScene, a pending LoadLevel going ahead of any operation. An index or name missing
    /// from a non-empty EngineLoop.Scenes logs an error and loads nothing.
    /// </summary>
    public static class Application
    {
        internal static int s_LoadedLevel = -1;
        internal static string s_LoadedLevelName = string.Empty;
        private static bool s_HasPendingLoad;
        private static string s_PendingName;
        private static int s_PendingIndex;
        private static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        private static string s_DataPath;
        private static string s_EnsuredDataPath;

        /// <summary>Set by Quit(); the host ends the program when it sees it.</summary>
        public static bool isQuitRequested;

        public static void Quit()
        {
            isQuitRequested = true;
        }

        /// <summary>A writable folder (settable; default: the program's folder). Resources/Xml is made inside it.</summary>
        public static string dataPath
        {
            get
            {
                string path = s_DataPath ?? AppContext.BaseDirectory.TrimEnd('/', '\\');
                if (s_EnsuredDataPath != path)
                {
                    try
                    {
                        Directory.CreateDirectory(Path.Combine(path, "Resources", "Xml"));
                    }
                    catch (Exception)
                    {
                    }
                    s_EnsuredDataPath = path;
                }
                return path;
            }
            set { s_DataPath = value == null ? null : value.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static int loadedLevel
        {
            get { return s_LoadedLevel; }
        }

        public static string loadedLevelName
        {
            get { return s_LoadedLevelName; }
        }

        /// <summary>Loads the scene at the end of the current frame.</summary>
        public static void LoadLevel(int index)
        {
            string name;
            if (Resolve(index, out name)) Request(name, index);
        }

        public static void LoadLevel(string name)
        {
            int index;
            if (Resolve(name, out index)) Request(name, index);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            string name;
            if (!Resolve(index, out name)) return null;
            return AddOperation(name, index);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            int index;
            if (!Resolve(name, out index)) return null;
            return AddOperation(name, index);
        }

        private static bool Resolve(int index, out string name)
        {
            List<string> scenes = EngineLoop.Scenes;
            if (index >= 0 && index < scenes.Count)
            {
                name = scenes[index];
                return true;
            }
            name = null;
            Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        // Scenes not in EngineLoop.Scenes load with index -1 (tests need no build list).
        private static bool Resolve(string name, out int index)
        {
            index = EngineLoop.Scenes.IndexOf(name);
            if (index < 0 && EngineLoop.Scenes.Count > 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            return true;
        }

        private static void Request(string name, int index)
        {
            s_HasPendingLoad = true;
            s_PendingName = name;
            s_PendingIndex = index;
        }

        private static AsyncOperation AddOperation(string name, int index)
        {
            AsyncOperation op = new AsyncOperation();
            op.m_SceneName = name;
            op.m_SceneIndex = index;
            s_Operations.Add(op);
            return op;
        }

        /// <summary>End of frame: a requested load, else the first loaded operation allowed to activate.
        /// Operations reach progress 0.9 at the end of the frame that started them.</summary>
        internal static void ProcessSceneLoads()
        {
            foreach (AsyncOperation op in s_Operations)
            {
                if (op.m_Progress < 0.9f) op.m_Progress = 0.9f;
            }
            if (s_HasPendingLoad)
            {
                s_HasPendingLoad = false;
                World.LoadScene(s_PendingName, s_PendingIndex);
                return;
            }
            for (int i = 0; i < s_Operations.Count; i++)
            {
                AsyncOperation op = s_Operations[i];
                if (!op.allowSceneActivation) continue;
                s_Operations.RemoveAt(i);
                World.LoadScene(op.m_SceneName, op.m_SceneIndex);
                op.m_Progress = 1f;
                op.m_IsDone = true;
                return;
            }
        }

        internal static void Reset()
        {
            s_LoadedLevel = -1;
            s_LoadedLevelName = string.Empty;
            s_HasPendingLoad = false;
            s_Operations.Clear();
            isQuitRequested = false;
        }
    }

    /// <summary>A scene loading in the background (Application.LoadLevelAsync); yield it to wait until it is loaded.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string m_SceneName;
        internal int m_SceneIndex;
        internal float m_Progress;
        internal bool m_IsDone;

        /// <summary>When false, the load stops at progress 0.9 until it is set to true.</summary>
        public bool allowSceneActivation = true;

        public float progress
        {
            get { return m_Progress; }
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }
    }
}
