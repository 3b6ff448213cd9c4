// Stand-in for the Unity engine (not Unity's code): the frame loop that the host and the tests
// drive. One frame is 1/60 s of game time. Order in a frame: pending Starts, Updates, coroutines
// and invokes, then destroys, then a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static string pendingScene;
        internal static int frameCount;
        static readonly List<Exception> exceptions = new List<Exception>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// The exceptions written to the player log since the last Reset.
        /// </summary>
        public static IReadOnlyList<Exception> Exceptions
        {
            get { return exceptions; }
        }

        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    // Start is only called as a plain method. Unity runs a Start that returns
                    // IEnumerator as a coroutine, but here its body never runs.
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Runs(b))
                {
                    // Only Update is sent each frame. FixedUpdate and LateUpdate, which Unity also
                    // calls, never run in this loop.
                    Send(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                }
                else if (c.Due() && !c.Step())
                {
                    coroutines.Remove(c);
                }
            }
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.destroyed)
                {
                    invokes.Remove(i);
                }
                else if (Time.time >= i.time)
                {
                    invokes.Remove(i);
                    Send(i.owner, i.methodName);
                }
            }
            foreach (GameObject go in pendingDestroy.ToArray())
            {
                DestroyNow(go);
            }
            pendingDestroy.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.transform.parent == null && !go.keepOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                SceneManager.Build(scene);
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < (int)Math.Round(seconds * 60); i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Removes every object and clears time, input, the log's exceptions and the prefs, for a test.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            exceptions.Clear();
            Time.Reset();
            Input.EndFrame();
            PlayerPrefs.Unload();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Destroying here sends no OnDisable or OnDestroy, though Unity sends them to the scripts
        /// of a destroyed active object.
        /// </summary>
        static void DestroyNow(GameObject go)
        {
            go.transform.Detach();
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                MarkDestroyed(go.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Calls an engine message or an invoked method by name, private ones and base classes' too.
        /// An exception is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static void Send(MonoBehaviour target, string methodName)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + methodName;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            if (method != null)
            {
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    LogException(e.InnerException);
                }
            }
        }

        internal static void LogException(Exception e)
        {
            exceptions.Add(e);
            Debug.Log(e);
        }

        internal static void Awaken(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                AwakeComponent(c);
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    Awaken(child);
                }
            }
        }

        internal static void AwakeComponent(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                c.OnAwake();
            }
            if (c is MonoBehaviour b && b.enabled)
            {
                Send(b, "OnEnable");
            }
        }

        /// <summary>
        /// Copies the whole hierarchy, every component's fields included. References to objects
        /// inside the copied hierarchy point at their copies, as in Unity.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, copies);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            foreach (Object copy in copies.Values)
            {
                if (copy is Component c)
                {
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            // An Object held inside an array or list field is not remapped here,
                            // whereas Unity's Instantiate remaps those too.
                            if (f.GetValue(c) is Object o && copies.TryGetValue(o, out Object mapped))
                            {
                                f.SetValue(c, mapped);
                            }
                        }
                    }
                }
            }
            if (clone.activeInHierarchy)
            {
                Awaken(clone);
            }
            return clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new RectTransform() : new Transform());
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = source.components[i].CloneFor(copy);
                copies[source.components[i]] = c;
                copy.Attach(c);
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CloneTree(source.transform.GetChild(i).gameObject, copy.transform, copies);
            }
            return copy;
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        float resumeTime;
        int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Due()
        {
            return EngineLoop.frameCount > yieldFrame && Time.time >= resumeTime;
        }

        /// <summary>
        /// Runs to the next yield; false when the routine has ended.
        /// </summary>
        internal bool Step()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                EngineLoop.LogException(e);
                return false;
            }
            yieldFrame = EngineLoop.frameCount;
            // Only WaitForSeconds delays by time. Any other yielded value, a Coroutine included,
            // resumes next frame, whereas Unity waits for a yielded Coroutine to finish.
            resumeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            return true;
        }
    }

    internal class Invocation
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal float time;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void OnAwake()
        {
            EngineLoop.Send(this, "Awake");
        }

        /// <summary>
        /// Runs to the first yield at once. null waits a frame, WaitForSeconds waits scaled time.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            if (c.Step())
            {
                EngineLoop.coroutines.Add(c);
            }
            return c;
        }

        /// <summary>
        /// Calls the named method, private ones too, after the given scaled time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new Invocation { owner = this, methodName = methodName, time = Time.time + time });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
