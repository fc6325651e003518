// Stand-in for Unity's player loop, in the namespace MainGameLogic imports. The host calls Step to
// run one frame: Start once, then Update on enabled behaviours of active objects, then the
// coroutines, then the removal of what Destroy marked. An exception in a script is printed and
// the frame goes on, as Unity logs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.PlayerLoop
{
    public static class Frames
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pending = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        /// <summary>Every object in the loaded scene or kept, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects.ToList();

        /// <summary>Runs one frame, with the given keys down.</summary>
        public static void Step(params KeyCode[] pressed)
        {
            keys.UnionWith(pressed);
            frame++;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Time.unscaledDeltaTime;
            foreach (var b in Live())
                if (!b.started)
                {
                    b.started = true;
                    Invoke(b, "Start", null);
                }
            // Only Awake, Start, Update and OnDestroy are called by name in this loop, apart from
            // SendMessage targets. Unity also calls OnEnable, OnDisable, FixedUpdate and
            // LateUpdate, and this stub never invokes them.
            foreach (var b in Live())
                if (b.started)
                    Invoke(b, "Update", null);
            // Advance stops a coroutine here only when its owner is destroyed, so it keeps running
            // while its object is inactive. Unity stops coroutines when the GameObject is
            // deactivated.
            foreach (var r in routines.ToList())
                if (r.frame < frame && Time.time >= r.resumeAt)
                    Advance(r);
            routines.RemoveAll(r => !r.owner);
            foreach (var o in pending.ToList())
                Remove(o);
            pending.Clear();
            keys.Clear();
        }

        /// <summary>Removes every object and puts the engine back as it starts.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList())
                Remove(go);
            routines.Clear();
            pending.Clear();
            Time.timeScale = 1;
            PlayerPrefs.values = null;
            Application.isPlaying = true;
            SceneManager.active = default;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                if (b && b.enabled && b.gameObject.activeInHierarchy)
                    yield return b;
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b && !b.awoken)
            {
                b.awoken = true;
                Invoke(b, "Awake", null);
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                Wake(b);
            foreach (Transform child in go.transform)
                AwakeTree(child.gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) =>
            Advance(new Routine { owner = owner, body = body });

        static void Advance(Routine r)
        {
            routines.Remove(r);
            if (!r.owner)
                return;
            try
            {
                if (!r.body.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Report(e, r.owner.GetType().Name + " coroutine");
                return;
            }
            r.frame = frame;
            // Only WaitForSeconds delays a coroutine here. Any other yielded value, including
            // another IEnumerator, resumes it on the next frame, whereas Unity waits for a yielded
            // nested coroutine to finish.
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            routines.Add(r);
        }

        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                received |= Invoke(b, name, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + name + " has no receiver!");
        }

        static bool Invoke(MonoBehaviour b, string name, object argument)
        {
            var args = argument == null ? Array.Empty<object>() : new[] { argument };
            var key = (b.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null)
                return false;
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, b.GetType().Name + "." + name);
            }
            return true;
        }

        static void Report(Exception e, string where) => Debug.Log(e.GetType().Name + " in " + where + ": " + e.Message);

        /// <summary>Destroys an object at once: its children, then its components, calling
        /// OnDestroy on the scripts that woke.</summary>
        internal static void Remove(Object o)
        {
            if (!o)
                return;
            if (o is GameObject go)
            {
                go.transform.Detach();
                foreach (Transform child in go.transform)
                    Remove(child.gameObject);
                foreach (var c in go.components.ToList())
                    Remove(c);
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.awoken)
                    Invoke(b, "OnDestroy", null);
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }
    }
}
