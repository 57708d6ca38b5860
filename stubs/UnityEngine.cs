// Plain stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.SceneManagement), which can't be had here. It keeps a hierarchy of game objects,
// calls the Unity messages by name, runs frames and reads assets as JSON; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o)
        {
            if (!IsNull(o)) Engine.toDestroy.Add(o);
        }

        /// <summary>Copies the whole hierarchy under the parent; references inside it point at the copies.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            bool was = Engine.loading;
            Engine.loading = true;
            GameObject copy = Engine.Clone(source, parent, map);
            foreach (var pair in map)
                if (pair.Key is Component c) Engine.CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            Engine.loading = was;
            if (!was) Engine.Wake(copy);
            return (T)map[original];
        }
    }

    public class ScriptableObject : Object { }

    public class Sprite : Object { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new RectTransform { gameObject = this });
            Engine.roots.Add(transform);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (Engine.loading) return;
            if (!was && activeInHierarchy) Engine.Wake(this);
            else if (was && !activeInHierarchy) Engine.Sleep(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.loading && activeInHierarchy) Engine.WakeComponent(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awoken, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform)
            {
                found = child.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T found && found != null) return found;
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 eulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public int childCount => children.Count;

        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            (parent == null ? Engine.roots : parent.children).Remove(this);
            parent = newParent;
            (parent == null ? Engine.roots : parent.children).Add(this);
            position = world;
            if (Engine.loading) return;
            if (!was && gameObject.activeInHierarchy) Engine.Wake(gameObject);
            else if (was && !gameObject.activeInHierarchy) Engine.Sleep(gameObject);
        }

        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.AllObjects().Where(go => go.activeInHierarchy)
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
    }

    /// <summary>Holds Euler angles only.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;
    }

    public enum KeyCode { Tab, Return }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            Converters = { new AssetReferenceConverter(), new AssetKeyedDictionaryConverter() }
        };

        public static T Load<T>(string path) where T : Object =>
            (T)LoadFile(Directory.GetFiles(Path.Combine(Root, Path.GetDirectoryName(path)), Path.GetFileName(path) + ".*")[0], typeof(T));

        public static T[] LoadAll<T>(string path) where T : Object =>
            Directory.GetFiles(Path.Combine(Root, path), "*.json", SearchOption.AllDirectories)
                .OrderBy(f => f, StringComparer.Ordinal).Select(f => (T)LoadFile(f, typeof(T))).ToArray();

        /// <summary>One instance per file: the same asset is the same object everywhere.</summary>
        static Object Load(string file, Type type)
        {
            if (loaded.TryGetValue(file, out Object asset)) return asset;
            asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            loaded[file] = asset;
            JsonConvert.PopulateObject(File.ReadAllText(file), asset, settings);
            return asset;
        }

        static Object LoadFile(string file, Type type) => Load(Path.GetFullPath(file), type);

        internal static Object LoadByName(string assetName, Type type) =>
            LoadFile(Directory.GetFiles(Root, assetName + ".json", SearchOption.AllDirectories).Single(), type);

        /// <summary>A reference to another asset is written as its name.</summary>
        class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer) =>
                reader.TokenType == JsonToken.Null ? null : LoadByName((string)reader.Value, t);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }

        /// <summary>A dictionary keyed by assets is an object keyed by their names.</summary>
        class AssetKeyedDictionaryConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)
                && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]);

            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
            {
                var dictionary = (IDictionary)Activator.CreateInstance(t);
                Type[] types = t.GetGenericArguments();
                foreach (JProperty p in JObject.Load(reader).Properties())
                    dictionary.Add(LoadByName(p.Name, types[0]), p.Value.ToObject(types[1], serializer));
                return dictionary;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : System.Attribute { }

    public class PropertyAttribute : System.Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : System.Attribute
    {
        public string menuName, fileName;
    }

    /// <summary>The engine's loop: scene roots, Unity messages, frames and deferred work.</summary>
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static bool loading;

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<Transform>(Enumerable.Reverse(roots));
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        /// <summary>Active objects in drawing order: a later one lies on top.</summary>
        public static List<GameObject> ActiveObjects() => AllObjects().Where(go => go.activeInHierarchy).ToList();

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Finds a Unity message by name, private ones and base classes' too, and logs its exceptions as Unity does.</summary>
        internal static void Send(Component c, string message)
        {
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(c, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        internal static void WakeComponent(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        /// <summary>Awake and OnEnable for everything that has just become active.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) if (!c.destroyed) WakeComponent(c);
            foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c.awoken && c is Behaviour b && b.enabled) Send(c, "OnDisable");
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Sleep(child.gameObject);
        }

        internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            copy.transform.SetParent(parent);
            for (int i = 0; i < source.components.Count; i++)
            {
                Component c = i == 0 ? copy.transform : (Component)Activator.CreateInstance(source.components[i].GetType());
                c.gameObject = copy;
                if (i > 0) copy.components.Add(c);
                map[source.components[i]] = c;
            }
            var from = (RectTransform)source.transform;
            var to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localRotation = from.localRotation;
            to.sizeDelta = from.sizeDelta;
            foreach (Transform child in from.children) Clone(child.gameObject, to, map);
            return copy;
        }

        /// <summary>Copies the fields a scene file would keep, pointing references into the original hierarchy at the copies.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform) return;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        value = copy;
                    }
                    f.SetValue(to, value);
                }
        }

        /// <summary>One frame: Starts, Updates, Photon's dispatch and net tick, tweens, deferred Destroys, a pending scene load.</summary>
        public static void RunFrame()
        {
            Input.down.Clear();
            Input.down.UnionWith(Input.pressed);
            Input.pressed.Clear();
            List<Behaviour> behaviours = ActiveObjects().SelectMany(go => go.components.OfType<Behaviour>()).ToList();
            foreach (Behaviour b in behaviours)
                if (!b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
            foreach (Behaviour b in behaviours)
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "Update");
            Photon.Pun.PhotonNetwork.Dispatch();
            Photon.Pun.Simple.NetMasterCallbacks.Tick();
            DG.Tweening.DOTween.Step(Time.deltaTime);
            DestroyPending();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void DestroyPending()
        {
            foreach (Object o in toDestroy.ToList())
            {
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    if (go.activeInHierarchy) Sleep(go);
                    Transform parent = go.transform.parent;
                    (parent == null ? roots : parent.children).Remove(go.transform);
                    MarkDestroyed(go);
                }
                else if (o is Component c)
                {
                    if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                    if (c.awoken) Send(c, "OnDestroy");
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else o.destroyed = true;
            }
            toDestroy.Clear();
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
            foreach (Component c in go.components) if (c.awoken) Send(c, "OnDestroy");
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        /// <summary>Empties the scene and every stand-in's state.</summary>
        public static void Reset()
        {
            toDestroy.AddRange(roots.Select(t => t.gameObject));
            DestroyPending();
            Input.pressed.Clear();
            Input.down.Clear();
            Application.quitRequested = false;
            SceneManagement.SceneManager.Reset();
            Photon.Pun.PhotonNetwork.Reset();
            DG.Tweening.DOTween.Reset();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;

        /// <summary>Registers the code that builds a scene, as its scene file would hold it.</summary>
        public static void AddScene(string sceneName, Action builder) => builders[sceneName] = builder;

        /// <summary>At the end of the frame, destroys the current scene and builds the named one.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            Engine.toDestroy.AddRange(Engine.roots.Select(t => t.gameObject));
            Engine.DestroyPending();
            Engine.loading = true;
            builders[sceneName]();
            Engine.loading = false;
            foreach (Transform root in Engine.roots.ToList()) Engine.Wake(root.gameObject);
        }

        internal static void Reset() => pending = null;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void OnEnable() { current = this; }

        /// <summary>Every active object with a Graphic whose rect holds the point, top-most first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (GameObject go in Enumerable.Reverse(Engine.ActiveObjects()))
            {
                if (go.GetComponent<UI.Graphic>() == null) continue;
                var rect = (RectTransform)go.transform;
                Vector3 p = rect.position;
                if (Math.Abs(eventData.position.x - p.x) < rect.sizeDelta.x / 2 && Math.Abs(eventData.position.y - p.y) < rect.sizeDelta.y / 2)
                    raycastResults.Add(new RaycastResult { gameObject = go });
            }
        }

        static GameObject Hit(Vector2 point)
        {
            var results = new List<RaycastResult>();
            current.RaycastAll(new PointerEventData(current) { position = point }, results);
            return results.FirstOrDefault().gameObject;
        }

        /// <summary>As in Unity: every handler on the hit or on its nearest parent that has one.</summary>
        static void Execute<T>(GameObject hit, Action<T> call)
        {
            for (Transform t = hit.transform; t != null; t = t.parent)
            {
                List<T> handlers = t.gameObject.components.OfType<T>().ToList();
                if (handlers.Count == 0) continue;
                foreach (T h in handlers)
                    try { call(h); } catch (Exception e) { Engine.LogException(e); }
                return;
            }
        }

        /// <summary>Presses the left button at from, drags to to over a frame, and releases it there.</summary>
        public static void Drag(Vector2 from, Vector2 to)
        {
            GameObject hit = Hit(from);
            if (hit == null) return;
            var data = new PointerEventData(current) { position = from, button = PointerEventData.InputButton.Left };
            Input.mousePosition = from;
            Execute<IPointerDownHandler>(hit, h => h.OnPointerDown(data));
            Execute<IBeginDragHandler>(hit, h => h.OnBeginDrag(data));
            Input.mousePosition = data.position = to;
            Execute<IDragHandler>(hit, h => h.OnDrag(data));
            Engine.RunFrame();
            Execute<IEndDragHandler>(hit, h => h.OnEndDrag(data));
            Execute<IPointerUpHandler>(hit, h => h.OnPointerUp(data));
        }

        public static void RightClick(Vector2 at)
        {
            GameObject hit = Hit(at);
            if (hit == null) return;
            var data = new PointerEventData(current) { position = at, button = PointerEventData.InputButton.Right };
            Input.mousePosition = at;
            Execute<IPointerDownHandler>(hit, h => h.OnPointerDown(data));
            Execute<IPointerUpHandler>(hit, h => h.OnPointerUp(data));
        }
    }

    public class PointerEventData
    {
        public enum InputButton { Left, Right }
        public Vector2 position;
        public InputButton button;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }
}
