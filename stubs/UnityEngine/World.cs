// Engine internals (no Unity counterpart of its own): the running scene's objects, the script
// lifecycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), destruction and scene loads.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Component> s_Scripts = new List<Component>();
        private static readonly List<GameObject> s_Deferred = new List<GameObject>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> s_DelayedDestroys = new List<KeyValuePair<Object, float>>();

        /// <summary>While true, new GameObjects are prefab templates: not in the scene, never awake.</summary>
        internal static bool CreatingTemplates;

        /// <summary>While above 0 (a scene being set up), Awake/OnEnable wait until the setup is done.</summary>
        internal static int DeferDepth;

        internal static readonly List<Exception> Exceptions = new List<Exception>();

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        /// <summary>Live scene objects (active or not) in creation order.</summary>
        internal static IEnumerable<GameObject> Objects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
            {
                GameObject go = s_Objects[i];
                if (!go.m_Destroyed) yield return go;
            }
        }

        internal static IEnumerable<Component> LiveComponents(Type type, bool includeInactive)
        {
            foreach (GameObject go in Objects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            // the script's frames only, not the reflection call that ran it
            string trace = e.StackTrace ?? string.Empty;
            int cut = trace.IndexOf("   at InvokeStub_", StringComparison.Ordinal);
            if (cut < 0) cut = trace.IndexOf("   at System.Reflection.", StringComparison.Ordinal);
            if (cut >= 0) trace = trace.Substring(0, cut);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + trace.TrimEnd());
        }

        // ---- components ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null)
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            if (go.m_Destroyed) return null;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: '" + type.Name + "' is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return ReplaceTransform(go, type);
            }
            // Only the first type named by each RequireComponent is added here. Unity adds every
            // type the attribute names, up to three.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && ReferenceEquals(go.GetComponent(req.m_Type0), null)) AddComponent(go, req.m_Type0);
            }
            Component c = CreateComponent(type);
            Attach(go, c);
            if (go.activeInHierarchy)
            {
                // In Unity, AddComponent on an active object runs Awake and OnEnable before
                // returning. Here, a component added while a scene is being set up waits until
                // FlushDeferred.
                if (DeferDepth > 0) s_Deferred.Add(go);
                else AwakeAndEnable(c);
            }
            return c;
        }

        internal static Component CreateComponent(Type type)
        {
            return (Component)Activator.CreateInstance(type, true);
        }

        // Puts a new component on go without running any message.
        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (go.m_InScene && ScriptInfo.Get(c.GetType()).HasAny) s_Scripts.Add(c);
        }

        // Adding a kind of Transform (RectTransform) replaces the object's Transform, keeping its place.
        private static Component ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.m_Transform;
            if (type.IsInstanceOfType(old)) return old;
            Transform t = (Transform)CreateComponent(type);
            t.m_GameObject = go;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            if (!ReferenceEquals(old.m_Parent, null))
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = t;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = t;
                t.m_Children.Add(child);
            }
            old.m_Children.Clear();
            old.m_Destroyed = true;
            go.m_Components[go.m_Components.IndexOf(old)] = t;
            go.m_Transform = t;
            return t;
        }

        // ---- activation ----

        internal static void AwakeAndEnable(Component c)
        {
            ScriptInfo info = ScriptInfo.Get(c.GetType());
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Messages.CallMessage(c, info.Awake);
            }
            if (c.m_Destroyed) return;
            if (c.IsEnabledForLifecycle && !c.m_OnEnableCalled && c.m_GameObject.activeInHierarchy)
            {
                c.m_OnEnableCalled = true;
                Messages.CallMessage(c, info.OnEnable);
            }
        }

        /// <summary>go has just become active in the scene: Awake/OnEnable on it and its active children.</summary>
        internal static void Activate(GameObject go)
        {
            if (DeferDepth > 0)
            {
                s_Deferred.Add(go);
                return;
            }
            ActivateNow(go);
        }

        private static void ActivateNow(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                if (!go.activeInHierarchy) return;
                AwakeAndEnable(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                ActivateNow(child.m_GameObject);
            }
        }

        internal static void FlushDeferred()
        {
            while (s_Deferred.Count > 0)
            {
                GameObject[] list = s_Deferred.ToArray();
                s_Deferred.Clear();
                foreach (GameObject go in list)
                {
                    if (!go.m_Destroyed && go.activeInHierarchy) ActivateNow(go);
                }
            }
        }

        /// <summary>go has just become inactive: OnDisable on its enabled scripts and theirs below; coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                DisableComponent(c);
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null)) Scheduler.StopAll(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
            }
        }

        private static void DisableComponent(Component c)
        {
            if (!c.m_OnEnableCalled) return;
            c.m_OnEnableCalled = false;
            Messages.CallMessage(c, ScriptInfo.Get(c.GetType()).OnDisable);
        }

        internal static void OnBehaviourEnabledChanged(Behaviour b)
        {
            if (b.m_Destroyed || ReferenceEquals(b.m_GameObject, null) || !b.m_GameObject.m_InScene) return;
            if (b.m_Enabled)
            {
                if (b.m_Awoken && !b.m_OnEnableCalled && b.m_GameObject.activeInHierarchy)
                {
                    b.m_OnEnableCalled = true;
                    Messages.CallMessage(b, ScriptInfo.Get(b.GetType()).OnEnable);
                }
            }
            else
            {
                DisableComponent(b);
            }
        }

        // ---- per-frame messages ----

        internal static void RunStarts()
        {
            for (int i = 0; i < s_Scripts.Count; i++)
            {
                Component c = s_Scripts[i];
                if (c.m_Started || c.m_Destroyed || !c.m_OnEnableCalled) continue;
                c.m_Started = true;
                Messages.CallMessage(c, ScriptInfo.Get(c.GetType()).Start);
            }
        }

        internal enum Phase
        {
            Update,
            LateUpdate
        }

        internal static void RunPhase(Phase phase)
        {
            int count = s_Scripts.Count;
            for (int i = 0; i < count; i++)
            {
                Component c = s_Scripts[i];
                if (!c.m_Started || c.m_Destroyed || !c.m_OnEnableCalled) continue;
                ScriptInfo info = ScriptInfo.Get(c.GetType());
                MethodInfo m = phase == Phase.Update ? info.Update : info.LateUpdate;
                if (m != null) Messages.CallMessage(c, m);
            }
        }

        internal static void RunInputModules()
        {
            List<EventSystems.BaseInputModule> modules = new List<EventSystems.BaseInputModule>();
            foreach (GameObject go in Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    EventSystems.BaseInputModule m = c as EventSystems.BaseInputModule;
                    if (!ReferenceEquals(m, null) && m.m_Enabled && m.m_OnEnableCalled) modules.Add(m);
                }
            }
            foreach (EventSystems.BaseInputModule m in modules)
            {
                if (m.m_Destroyed || !m.m_OnEnableCalled) continue;
                try
                {
                    m.Process();
                }
                catch (Exception e)
                {
                    ReportException(e);
                }
            }
        }

        // Sends a message with one argument to every script of go (disabled ones too), as trigger messages are.
        internal static void SendTriggerMessage(GameObject go, bool enter, Collider other)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !c.m_Awoken) continue;
                ScriptInfo info = ScriptInfo.Get(c.GetType());
                MethodInfo m = enter ? info.OnTriggerEnter : info.OnTriggerExit;
                if (m == null) continue;
                object[] args = m.GetParameters().Length == 1 ? new object[] { other } : null;
                Messages.Call(c, m, args);
            }
        }

        // ---- SendMessage ----

        internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue)
        {
            int n = Messages.Send(go, methodName, value, hasValue);
            if (n == 0)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal static void SendMessageUpwards(GameObject go, string methodName, object value, bool hasValue)
        {
            int n = 0;
            for (Transform t = go.m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                n += Messages.Send(t.m_GameObject, methodName, value, hasValue);
            }
            if (n == 0)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f) s_DelayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else s_DestroyQueue.Add(obj);
        }

        /// <summary>End of frame: destroys what Destroy asked for (delayed ones once their time has come).</summary>
        internal static void ProcessDestroys()
        {
            for (int i = s_DelayedDestroys.Count - 1; i >= 0; i--)
            {
                if (Time.time >= s_DelayedDestroys[i].Value)
                {
                    s_DestroyQueue.Add(s_DelayedDestroys[i].Key);
                    s_DelayedDestroys.RemoveAt(i);
                }
            }
            int guard = 0;
            while (s_DestroyQueue.Count > 0 && guard++ < 1000)
            {
                Object[] list = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (!ReferenceEquals(go, null))
            {
                if (!go.m_InScene)
                {
                    Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                    return;
                }
                DestroyCallbacks(go);
                if (go.m_Destroyed) return;
                Transform parent = go.m_Transform.m_Parent;
                if (!ReferenceEquals(parent, null)) parent.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (!ReferenceEquals(c, null))
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                if (ReferenceEquals(c.m_GameObject, null) || !c.m_GameObject.m_InScene)
                {
                    Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                    return;
                }
                // There is no check here for other components on the object that require this one.
                // Unity refuses to destroy such a component and logs an error.
                ComponentDestroyCallbacks(c);
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
                return;
            }
            if (obj.m_IsResourceAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyCallbacks(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!c.m_Destroyed) ComponentDestroyCallbacks(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyCallbacks(child.m_GameObject);
            }
        }

        private static void ComponentDestroyCallbacks(Component c)
        {
            DisableComponent(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (!ReferenceEquals(mb, null))
            {
                Scheduler.StopAll(mb);
                Scheduler.CancelInvoke(mb, null);
            }
            if (c.m_Awoken)
            {
                c.m_Awoken = false;
                Messages.CallMessage(c, ScriptInfo.Get(c.GetType()).OnDestroy);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MarkDestroyed(child.m_GameObject);
            }
        }

        // ---- frame bookkeeping and scenes ----

        internal static void Compact()
        {
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Scripts.RemoveAll(c => c.m_Destroyed);
        }

        internal static void LoadScene(string name, int index)
        {
            foreach (GameObject go in new List<GameObject>(Objects()))
            {
                if (go.m_Destroyed || !ReferenceEquals(go.m_Transform.m_Parent, null) || go.m_DontDestroyOnLoad) continue;
                DestroyNow(go);
            }
            Compact();
            Application.s_LoadedLevel = index;
            Application.s_LoadedLevelName = name;
            DeferDepth++;
            try
            {
                if (EngineLoop.SceneSetup != null) EngineLoop.SceneSetup(name);
            }
            catch (Exception e)
            {
                ReportException(e);
            }
            finally
            {
                DeferDepth--;
            }
            FlushDeferred();
            foreach (Component c in s_Scripts.ToArray())
            {
                if (c.m_Destroyed || !c.m_Awoken || !c.m_GameObject.activeInHierarchy) continue;
                MethodInfo m = ScriptInfo.Get(c.GetType()).OnLevelWasLoaded;
                if (m == null) continue;
                Messages.Call(c, m, m.GetParameters().Length == 1 ? new object[] { index } : null);
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in new List<GameObject>(Objects()))
            {
                if (!go.m_Destroyed && ReferenceEquals(go.m_Transform.m_Parent, null)) DestroyNow(go);
            }
            foreach (GameObject go in s_Objects) MarkDestroyed(go);
            s_Objects.Clear();
            s_Scripts.Clear();
            s_Deferred.Clear();
            s_DestroyQueue.Clear();
            s_DelayedDestroys.Clear();
            DeferDepth = 0;
            CreatingTemplates = false;
            Exceptions.Clear();
        }
    }
}
