// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
// Unity is not on this machine; Host plays its part (frames, scenes) and these keep the scene's
// objects, their components and the messages between them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, parent);
            Transform t = (copy as GameObject)?.transform ?? ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }
        // Copies the hierarchy and its components' serialized fields; references inside the copy
        // point to the copy.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject go = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(go, map);
            copy.name = go.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            }
            Host.Wake(copy);
            return (T)map[original];
        }
        static GameObject CopyTree(GameObject go, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(go.name) { tag = go.tag, layer = go.layer, active = go.active };
            copy.transform.localPosition = go.transform.localPosition;
            copy.transform.localRotation = go.transform.localRotation;
            map[go] = copy;
            map[go.transform] = copy.transform;
            foreach (Component c in go.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in go.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
                }
            }
        }
        static bool Plain(Type t) => t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t);
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Serialized(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }
        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out object n) ? n : o;
            if (v is Array a)
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Copy(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList b = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in list) b.Add(Copy(x, map));
                return b;
            }
            if (v != null && Plain(v.GetType()))
            {
                object b = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, b, map);
                return b;
            }
            return v;
        }
        // What Unity's serializer fills: empty arrays, lists and strings, and new serializable classes.
        internal static void Fill(object c)
        {
            foreach (FieldInfo f in Serialized(c.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t)) continue;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(string)) f.SetValue(c, "");
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || Plain(t)) f.SetValue(c, Activator.CreateInstance(t, true));
            }
        }

        public static void Destroy(Object obj, float t = 0) => Host.doomed.Add((obj, Time.time + t));
        /// <summary>
        /// Destroying here sends no OnDisable or OnDestroy to the removed MonoBehaviours, unlike
        /// Unity, which calls both.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                Kill(g);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void Kill(GameObject g)
        {
            g.destroyed = true;
            Host.objects.Remove(g);
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children) Kill(child.gameObject);
        }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
            g.transform.root.gameObject.kept = true;
        }
        public static T FindObjectOfType<T>() where T : Object => Host.Live<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<T>();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, kept;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Deactivating sends no OnDisable to the object's behaviours, unlike Unity, which calls it
        /// on each enabled one.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Host.Wake(this);
        }
        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }
        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            Fill(c);
            if (c is MonoBehaviour m && activeInHierarchy) Host.Wake(m);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !active) return;
            list.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
        }
        public void SendMessage(string method, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Send(method, null, options, false);
        public void BroadcastMessage(string method, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Send(method, null, options, true);
        internal bool Send(string method, object arg, SendMessageOptions options, bool down)
        {
            bool got = false;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!m || Host.Method(m.GetType(), method) == null) continue;
                    got = true;
                    Host.Call(m, method, arg);
                }
            }
            if (down)
            {
                foreach (Transform child in transform.children.ToArray()) got |= child.gameObject.Send(method, arg, SendMessageOptions.DontRequireReceiver, true);
            }
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
            return got;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array (and null from FindWithTag) in this stub,
        /// unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public void BroadcastMessage(string method, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(method, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                bool was = m_Enabled;
                m_Enabled = value;
                // Setting it to false calls nothing here, unlike Unity, which calls OnDisable on
                // an active MonoBehaviour.
                if (value && !was && this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy) Host.Call(m, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void Invoke(string method, float time) => InvokeRepeating(method, time, 0);
        public void InvokeRepeating(string method, float time, float repeatRate) => Host.invokes.Add(new Host.Invoked { owner = this, method = method, time = Time.time + time, repeat = repeatRate });
        public void CancelInvoke(string method) => Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == method);
        public Coroutine StartCoroutine(string method) => StartCoroutine((IEnumerator)Host.Call(this, method));
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.routines.Add(c);
            Host.Advance(c);
            return c;
        }
    }
}
