// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform): enough for the project's scripts to run on a console host, nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0f)
        {
            // A delay of zero destroys the object at once, within the current call; Unity instead
            // always defers destruction until the end of the current frame's update.
            if (t > 0f) Engine.Later(t, () => Destroy(obj));
            else if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else if (!Dead(obj)) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its root as kept, so the whole hierarchy survives; Unity
            // applies DontDestroyOnLoad only to root objects and warns for a child.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var go = original as GameObject ?? (original as Component).gameObject;
            var copy = Engine.Build(() => go.Copy());
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Instantiate(original);
            var t = (copy as GameObject ?? (copy as Component).gameObject).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool _active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return !destroyed && _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (_active == value || destroyed) return;
            var before = Active();
            _active = value;
            Reactivate(before);
        }

        internal List<GameObject> Active() { return Tree().Where(g => g.activeInHierarchy).ToList(); }

        internal void Reactivate(List<GameObject> before)
        {
            foreach (var g in before) if (!g.activeInHierarchy) g.Sleep();
            if (!Engine.building) foreach (var g in Tree()) if (g.activeInHierarchy && !before.Contains(g)) g.Wake();
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var c in transform.children.ToList())
                foreach (var g in c.gameObject.Tree()) yield return g;
        }

        internal void Wake()
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToList()) m.Wake();
        }

        void Sleep()
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.StopCoroutines(m);
                if (m.awoken && m.enabled) m.Call("OnDisable");
            }
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Sleep();
            foreach (var c in transform.children.ToList()) c.gameObject.DestroyNow();
            if (transform.parent != null) transform.parent.children.Remove(transform);
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            Engine.objects.Remove(this);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour m && activeInHierarchy && m.awoken && m.enabled) m.Call("OnDisable");
            components.Remove(c);
            c.destroyed = true;
        }

        internal GameObject Copy()
        {
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(map);
            foreach (var pair in map.ToList())
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            return root;
        }

        GameObject CopyTree(Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name unchanged, whereas Unity's Instantiate appends
            // "(Clone)" to the name.
            var go = new GameObject(name) { tag = tag, layer = layer, _active = _active };
            map[this] = go;
            map[transform] = go.transform;
            go.transform.CopyFrom(transform);
            foreach (var c in components.Skip(1))
            {
                var copy = c.Clone();
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                if (copy is MonoBehaviour m) Engine.pending.Add(m);
            }
            foreach (var child in transform.children.ToList())
                child.gameObject.CopyTree(map).transform.SetParent(go.transform, false);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) copy.SetValue(ne, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                if (Engine.building) Engine.pending.Add(m);
                else if (activeInHierarchy) m.Wake();
            }
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Message(methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Message(string methodName, object value)
        {
            var args = value == null ? new object[0] : new[] { value };
            var receivers = components.OfType<MonoBehaviour>().Where(m => MonoBehaviour.Method(m.GetType(), methodName, args.Length) != null).ToList();
            foreach (var m in receivers) m.Call(methodName, args);
            return receivers.Count > 0;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal virtual Component Clone() { return (Component)MemberwiseClone(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this field alone calls neither OnEnable nor OnDisable, unlike Unity's enabled
        /// property, which calls them when the value changes on an active object.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component Clone()
        {
            var c = (MonoBehaviour)base.Clone();
            c.awoken = c.started = false;
            return c;
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled && gameObject.activeInHierarchy) Call("OnEnable");
        }

        internal void DoStart()
        {
            started = true;
            if (Call("Start") is IEnumerator e) StartCoroutine(e);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= args && m.GetParameters().Length >= args);
                if (found != null) break;
            }
            return methods[(type, name, args)] = found;
        }

        internal object Call(string name, params object[] args)
        {
            var m = Method(GetType(), name, args.Length);
            if (m == null) return null;
            var ps = m.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                values[i] = i >= args.Length ? ps[i].DefaultValue
                    : args[i] is string s && ps[i].ParameterType != typeof(string) ? Convert.ChangeType(s, ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture)
                    : args[i];
            try { return m.Invoke(this, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.Run(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Method(GetType(), methodName, 0).Invoke(this, null));
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.Later(time, () => Call(methodName), this, methodName); }
        public void CancelInvoke() { Engine.CancelLater(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelLater(this, methodName); }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localEulerAngles = t.localEulerAngles;
            localScale = t.localScale;
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var before = gameObject.Active();
            var pos = position;
            var angles = eulerAngles;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = angles;
            }
            gameObject.Reactivate(before);
        }

        public Vector3 position
        {
            // The world position is the parent's position plus the local offset, ignoring the
            // parent's rotation and scale; Unity transforms the local position through the
            // parent's full rotation and scale.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 eulerAngles
        {
            // World angles are the per-axis sum of parent and local Euler angles, wrapped; Unity
            // composes the two rotations as quaternions, which agrees only for rotation about a
            // single axis.
            get { return _parent == null ? localEulerAngles : Quaternion.Wrap(_parent.eulerAngles + localEulerAngles); }
            set { localEulerAngles = Quaternion.Wrap(_parent == null ? value : value - _parent.eulerAngles); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { eulerAngles = eulerAngles }; }
            set { eulerAngles = value.eulerAngles; }
        }

        public Quaternion localRotation
        {
            get { return new Quaternion { eulerAngles = localEulerAngles }; }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Vector3 right
        {
            // Only the yaw (y angle) is used, so pitch and roll are ignored; Unity rotates the
            // right vector by the full rotation.
            get { var y = eulerAngles.y * Mathf.Deg2Rad; return new Vector3(Mathf.Cos(y), 0f, -Mathf.Sin(y)); }
            // Only the sign of x matters: a negative x sets yaw to 180 and anything else sets it
            // to 0, while Unity turns the object to face any given direction.
            set { eulerAngles = new Vector3(eulerAngles.x, value.x < 0f ? 180f : 0f, eulerAngles.z); }
        }
    }
}
