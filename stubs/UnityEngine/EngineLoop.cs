// Stand-in for Unity's player loop: the frame the host steps, the lifecycle messages, Destroy and scene loading (headless engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FixedDeltaTime = 1f / 60f;

        /// <summary>
        /// Set by Application.Quit().
        /// </summary>
        public static bool QuitRequested;

        /// <summary>
        /// Every behaviour in creation order; destroyed ones are dropped at the end of the frame.
        /// </summary>
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static bool layoutDirty;
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> messages = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>
        /// Runs one frame: input, Start, Update, coroutines and Invoke, LateUpdate, layout, then the end of the frame.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.timeD += deltaTime;
            Input.BeginFrame();
            Canvas.FitRootCanvases();
            EventSystem.ProcessInput();
            // Behaviours made in a Start start too, a few rounds deep.
            for (int round = 0; round < 10 && RunStarts(); round++) { }
            // The first scene is built at the end of frame 1, so its scripts listen from frame 2 on.
            if (Time.frameCount > 1) RemoteSettings.RaiseUpdatedOnce();
            ForStarted("Update");
            Coroutine.RunFrame();
            Invocation.RunDue();
            ForStarted("LateUpdate");
            if (layoutDirty)
            {
                layoutDirty = false;
                LayoutRebuilder.RebuildAll();
            }
            EndOfFrame();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            double end = Time.timeD + seconds - 1e-6;
            while (Time.timeD < end && !QuitRequested) Step(FixedDeltaTime);
        }

        /// <summary>
        /// Active and enabled graphics of the drawn canvases, bottom to top.
        /// </summary>
        public static List<Graphic> VisibleGraphics() { return Canvas.Drawn().SelectMany(Graphic.InCanvas).ToList(); }

        // By index up to the count at the start: behaviours only grows during a frame.
        static bool RunStarts()
        {
            bool any = false;
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                Behaviour b = behaviours[i];
                if (b.started || !b.live) continue;
                b.started = any = true;
                SendMessage(b, "Start");
            }
            return any;
        }

        static void ForStarted(string message)
        {
            for (int i = 0, n = behaviours.Count; i < n; i++)
                if (behaviours[i].started && behaviours[i].live) SendMessage(behaviours[i], message);
        }

        static void EndOfFrame()
        {
            List<KeyValuePair<Object, double>> due = destroys.FindAll(d => d.Value <= Time.timeD);
            destroys.RemoveAll(d => d.Value <= Time.timeD);
            foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
            int scene = SceneManager.pendingScene;
            if (scene >= 0)
            {
                SceneManager.pendingScene = -1;
                foreach (GameObject go in GameObject.all.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
                try
                {
                    SceneManager.SceneBuilder?.Invoke(scene);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>
        /// The most derived method of that name, public or not, without parameters (withArg: at most one); cached.
        /// </summary>
        internal static MethodInfo FindMessage(Type type, string name, bool withArg = false)
        {
            var key = (type, name, withArg);
            MethodInfo m;
            if (messages.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(c => c.Name == name && c.GetParameters().Length <= (withArg ? 1 : 0));
            return messages[key] = m;
        }

        /// <summary>
        /// Calls a lifecycle message if the script has it; an exception is printed and the frame goes on.
        /// </summary>
        internal static void SendMessage(Behaviour b, string name)
        {
            MethodInfo m = FindMessage(b.GetType(), name);
            if (m != null) Call(m, b);
        }

        internal static void Call(MethodInfo m, Component target)
        {
            try
            {
                if (Invoke(m, target, null) is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Calls a method without parameters through a delegate, so that a script's exception shows no reflection frames.
        /// </summary>
        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            if (args == null && m.ReturnType == typeof(void))
            {
                ((Action)m.CreateDelegate(typeof(Action), target))();
                return null;
            }
            if (args == null && m.ReturnType == typeof(IEnumerator)) return ((Func<IEnumerator>)m.CreateDelegate(typeof(Func<IEnumerator>), target))();
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// Awake on the first activation, then OnEnable if enabled.
        /// </summary>
        internal static void Activate(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.destroyed || !b.go.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                SendMessage(b, "Awake");
            }
            if (b.enabledField && !b.live && b.go.activeInHierarchy)
            {
                b.live = true;
                layoutDirty = true;
                SendMessage(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            layoutDirty = true;
            SendMessage(b, "OnDisable");
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active, bool isRoot = true)
        {
            if (!isRoot && !go.activeSelfField) return;
            foreach (Component c in go.components.ToArray())
            {
                if (active) Activate(c);
                else if (c is Behaviour b && !go.activeInHierarchy)
                {
                    Disable(b);
                    if (b is MonoBehaviour mb) Coroutine.StopAll(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) HierarchyActiveChanged(child.gameObject, active, false);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                DestroyTree(go);
                go.transform.parentField?.children.Remove(go.transform);
                layoutDirty = true;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            GameObject.all.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Disable(b);
                if (b is MonoBehaviour mb)
                {
                    Coroutine.StopAll(mb);
                    Invocation.Cancel(mb);
                }
                if (b.awoken) SendMessage(b, "OnDestroy");
            }
            c.destroyed = true;
        }
    }
}
