// Stand-in for the Unity engine's runtime: Host plays Unity's part (frames, scenes, resources, the
// promo service's answers, particle hits), beside the small engine classes the scripts call:
// Time, coroutines and their yields, SceneManager, Resources, WWW, Application, Debug, Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    internal class Invoked { public MonoBehaviour owner; public string method; public float time, repeat; }
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Invoked> invokes = new List<Invoked>();
    internal static List<Coroutine> routines = new List<Coroutine>();
    internal static List<(UnityEngine.Object obj, float time)> doomed = new List<(UnityEngine.Object, float)>();
    internal static Dictionary<string, UnityEngine.Object> resources = new Dictionary<string, UnityEngine.Object>();
    internal static Dictionary<string, byte[]> served = new Dictionary<string, byte[]>();
    internal static string load;
    static List<(string name, Action build)> scenes = new List<(string, Action)>();
    static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    // Runs frames of 0.02 s, in Unity's order.
    public static void Step(int frames = 1)
    {
        for (int f = 0; f < frames; f++)
        {
            Time.frameCount++;
            // Every frame lasts exactly 0.02 s here, so time is frameCount × 0.02; in Unity
            // deltaTime varies from frame to frame.
            Time.time = Time.frameCount * Time.deltaTime;
            // FixedUpdate runs exactly once per frame here, while Unity runs it once for each
            // fixed step that fits in the elapsed time, zero or more.
            Each("FixedUpdate");
            Physics.Step();
            Each("Update");
            foreach (Invoked i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.time - 1e-4f) continue;
                if (i.repeat > 0 && i.owner) i.time += i.repeat;
                else invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
            Resume(false);
            Each("LateUpdate");
            Resume(true);
            if (load != null) Load();
            foreach (var d in doomed.ToArray())
            {
                if (Time.time < d.time - 1e-4f) continue;
                doomed.Remove(d);
                UnityEngine.Object.DestroyImmediate(d.obj);
            }
        }
    }
    public static void Scene(string name, Action build) => scenes.Add((name, build));
    // o becomes an asset: out of the scene, returned by Resources.Load(path).
    public static void Resource(string path, UnityEngine.Object o)
    {
        resources[path] = o;
        if (o is GameObject g) foreach (Transform t in g.GetComponentsInChildren<Transform>(true)) objects.Remove(t.gameObject);
    }
    public static void Serve(string url, byte[] body) => served[url] = body;
    public static void Hit(ParticleSystem ps, GameObject other, Vector3 intersection, Vector3 velocity)
    {
        if ((ps.collidesWith & (1 << other.layer)) == 0) return;
        ps.hits.Add(new ParticleCollisionEvent { intersection = intersection, velocity = velocity, other = other });
        ps.gameObject.Send("OnParticleCollision", other, SendMessageOptions.DontRequireReceiver, false);
        ps.hits.Clear();
    }
    public static void Reset()
    {
        foreach (GameObject g in objects.ToArray()) UnityEngine.Object.DestroyImmediate(g);
        invokes.Clear(); routines.Clear(); doomed.Clear(); resources.Clear(); served.Clear(); scenes.Clear();
        load = null;
        Time.frameCount = 0;
        Time.time = 0;
        Physics.Reset();
        ETCInput.Reset();
        UnityEngine.Random.InitState(0);
    }

    internal static T[] Live<T>() => objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    static void Each(string method)
    {
        MonoBehaviour[] all = Live<MonoBehaviour>().Where(m => m.enabled).ToArray();
        foreach (MonoBehaviour m in all)
        {
            if (!m || m.started) continue;
            m.started = true;
            if (Call(m, "Start") is IEnumerator e) m.StartCoroutine(e);
        }
        foreach (MonoBehaviour m in all)
        {
            if (m && m.enabled && m.gameObject.activeInHierarchy) Call(m, method);
        }
    }
    internal static void Wake(GameObject g)
    {
        if (!g.activeInHierarchy) return;
        foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray()) Wake(m);
        foreach (Transform child in g.transform.children.ToArray()) Wake(child.gameObject);
    }
    internal static void Wake(MonoBehaviour m)
    {
        if (m && !m.awoken)
        {
            m.awoken = true;
            Call(m, "Awake");
        }
        if (m && m.enabled) Call(m, "OnEnable");
    }
    static void Load()
    {
        string name = load;
        int index = scenes.FindIndex(s => s.name == name);
        load = null;
        if (index < 0)
        {
            Debug.LogError("Scene '" + name + "' couldn't be loaded");
            return;
        }
        foreach (GameObject g in objects.ToArray())
        {
            if (g && g.transform.parent == null && !g.kept) UnityEngine.Object.DestroyImmediate(g);
        }
        scenes[index].build();
        foreach (GameObject g in objects.ToArray())
        {
            if (g) g.Send("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver, false);
        }
    }

    internal static MethodInfo Method(Type t, string name)
    {
        if (!methods.TryGetValue((t, name), out MethodInfo m))
        {
            methods[(t, name)] = m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
        }
        return m;
    }
    // Calls a script's method by name; an exception is logged and the frame goes on.
    internal static object Call(object target, string method, object arg = null)
    {
        MethodInfo m = Method(target.GetType(), method);
        if (m == null) return null;
        try
        {
            return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
            return null;
        }
    }

    internal static void Advance(Coroutine c)
    {
        bool more;
        try
        {
            more = c.routine.MoveNext();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            more = false;
        }
        c.done = !more;
        if (c.done) return;
        c.frame = Time.frameCount;
        c.wake = 0;
        c.until = null;
        c.inner = null;
        c.endOfFrame = false;
        switch (c.routine.Current)
        {
            case WaitForSeconds w: c.wake = Time.time + w.seconds; break;
            case WaitForEndOfFrame: c.endOfFrame = true; break;
            case WaitUntil u: c.until = u.predicate; break;
            case Coroutine inner: c.inner = inner; break;
        }
    }
    static void Resume(bool endOfFrame)
    {
        foreach (Coroutine c in routines.ToArray())
        {
            if (c.done) continue;
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
            else if (endOfFrame ? c.endOfFrame : !c.endOfFrame && c.frame < Time.frameCount && Time.time >= c.wake - 1e-4f
                && (c.until == null || c.until()) && (c.inner == null || c.inner.done)) Advance(c);
        }
        routines.RemoveAll(c => c.done);
    }
}

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, endOfFrame;
        internal int frame;
        internal float wake;
        internal Func<bool> until;
        internal Coroutine inner;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum KeyCode { Space }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    public static class Resources
    {
        public static Object Load(string path) => Host.resources.TryGetValue(path, out Object o) ? o : null;
    }

    // A web request, answered at once from what Host.Serve holds; any other URL fails.
    public class WWW
    {
        public string error;
        public byte[] bytes = new byte[0];
        public WWW(string url)
        {
            if (Host.served.TryGetValue(url, out byte[] body)) bytes = body;
            else error = "Cannot connect to destination host " + url;
        }
        /// <summary>
        /// The served bytes are kept as they are, not decoded into an image as Unity does.
        /// </summary>
        public Texture2D texture => error == null ? new Texture2D { data = bytes } : null;
    }

    public static class Application
    {
        /// <summary>
        /// This only prints the URL; Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        // Lines are drawn only in Unity's scene view; there is none here.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    // No keyboard or mouse on this machine: nothing is ever pressed.
    public static class Input
    {
        public static float GetAxis(string axis) => 0;
        public static float GetAxisRaw(string axis) => 0;
        public static bool GetKeyDown(KeyCode key) => false;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Host.load = name;
    }
}
