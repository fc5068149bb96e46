// Stand-in for the Unity engine: objects, components, scenes and the player loop that the game's
// scripts run on. Unity can't be had here and is not rebuilt; this holds only what the scripts, the
// start (example/) and the tests call. The host drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        // As in Unity, a destroyed object equals null and tests false.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary>
        /// Copies the whole hierarchy with its components to the top of the scene. Script fields that
        /// referenced objects inside the original point at their copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unlike Unity, the copy keeps the original's name with no (Clone) suffix. Its scripts
            // get Awake only at the next Engine.Frame, whereas Unity calls Awake during
            // Instantiate.
            var map = new Dictionary<Object, Object>();
            ((original as Component)?.gameObject ?? original as GameObject).Copy(null, map);
            foreach (var script in map.Values.OfType<MonoBehaviour>())
                for (var t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(script) is Object o && map.TryGetValue(o, out var copy))
                            f.SetValue(script, copy);
                        else if (f.GetValue(script) is Object[] array)
                        {
                            var copies = (Object[])array.Clone();
                            for (int i = 0; i < copies.Length; i++)
                                if (copies[i] is Object e && map.TryGetValue(e, out var c))
                                    copies[i] = c;
                            f.SetValue(script, copies);
                        }
                    }
            return (T)map[original];
        }

        /// <summary>
        /// Destruction happens at once here, so the object is gone for the rest of the frame; Unity
        /// waits until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToList())
                    Destroy(child.gameObject);
                g.transform.SetParent(null);
                Engine.objects.Remove(g);
                g.components.ForEach(c => c.destroyed = true);
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        public Transform transform;
        public bool activeSelf = true;
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (var t in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(t);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable is sent, as Unity would send.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Calls the public or private method of that name, with no or one argument, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            var receivers = components.OfType<MonoBehaviour>().Where(c => Engine.Method(c.GetType(), methodName) != null).ToList();
            foreach (var c in receivers)
                Engine.Call(c, methodName, value);
            if (receivers.Count == 0)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// The name is matched whole here, while Unity reads a name containing / as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.Tree()));

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf, layer = layer };
            copy.components.Clear();
            foreach (var c in components)
            {
                var k = (Component)c.Clone();
                k.gameObject = copy;
                k.awoken = k.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            map[this] = copy;
            copy.transform = (Transform)map[transform];
            copy.transform.children = new List<Transform>();
            copy.transform._parent = null;
            copy.transform.SetParent(parent);
            foreach (var child in transform.children)
                child.gameObject.Copy(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>This object's components first, then those of its active descendants.</summary>
        public T[] GetComponentsInChildren<T>() => gameObject.Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) =>
            Engine.tasks.Add(new Engine.Task { owner = this, method = methodName, due = Time.time + time, frame = Engine.frames + 1 });

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Task { owner = this, routine = routine });

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
    }

    public class Transform : Component
    {
        /// <summary>
        /// The position is a plain world value here: moving a parent does not move its children, as
        /// it would in Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;

        public void SetParent(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>A direct child by name, active or not.</summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>Bottom-left, top-left, top-right and bottom-right, relative to the pivot.</summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            float x0 = -pivot.x * sizeDelta.x, y0 = -pivot.y * sizeDelta.y, x1 = x0 + sizeDelta.x, y1 = y0 + sizeDelta.y;
            fourCornersArray[0] = new Vector3(x0, y0, 0);
            fourCornersArray[1] = new Vector3(x0, y1, 0);
            fourCornersArray[2] = new Vector3(x1, y1, 0);
            fourCornersArray[3] = new Vector3(x1, y0, 0);
        }
    }

    /// <summary>
    /// What Unity's player does, driven by the host: the scenes it was built with, the frames, the
    /// Invokes and coroutines, the keys, and the work posted from outside the loop.
    /// </summary>
    public static class Engine
    {
        public static float step = 0.05f;
        public static bool quit;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Task> tasks = new List<Task>();
        internal static int frames;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Action> posted = new List<Action>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static string loading, active;
        internal static AsyncOperation operation;

        internal class Task
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due;
            public int frame;
        }

        /// <summary>Adds a scene by name, as Unity's build settings list them, with what builds it.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Runs the action at the start of the next frame.</summary>
        public static void Post(Action action) => posted.Add(action);

        /// <summary>The key reads as pressed down during the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Frame()
        {
            frames++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.down = pressed;
            pressed = new HashSet<KeyCode>();
            if (loading != null)
                Load();
            var posts = posted.ToList();
            posted.Clear();
            posts.ForEach(p => p());
            var live = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var b in live.Where(b => !b.awoken && b))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in live.Where(b => !b.started && b.enabled && b))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in live.Where(b => b.started && b.enabled && b && b.gameObject.activeInHierarchy))
                Call(b, "Update");
            foreach (var t in tasks.Where(t => t.frame <= frames && t.due <= Time.time).ToList())
            {
                tasks.Remove(t);
                // A coroutine here stops only when its owner is destroyed. Unlike Unity,
                // deactivating the owner's object does not stop it.
                if (t.owner && t.routine != null)
                    Resume(t);
                else if (t.owner)
                    Call(t.owner, t.method);
            }
            foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>())
                agent.Step();
        }

        static void Load()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList())
                Object.Destroy(g);
            active = loading;
            loading = null;
            scenes[active]();
            // allowSceneActivation is never read here, so a load always completes in this frame;
            // in Unity, false holds the scene back.
            operation.isDone = true;
        }

        internal static MethodInfo Method(Type type, string name) =>
            type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);

        /// <summary>Calls a script's method by name. As in Unity, an exception is logged and the frame goes on.</summary>
        internal static object Call(MonoBehaviour target, string name, object value = null)
        {
            var m = Method(target.GetType(), name);
            try
            {
                return m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        /// <summary>Runs a coroutine up to its next yield, and sets when it goes on.</summary>
        internal static void Resume(Task t)
        {
            try
            {
                if (!t.routine.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            t.due = Time.time + (t.routine.Current is WaitForSeconds w ? w.seconds : 0);
            t.frame = frames + 1;
            tasks.Add(t);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The scene loads at the start of the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.loading = sceneName;
            return Engine.operation = new AsyncOperation();
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.active };
    }
}
