// Stand-in for the Unity engine (UnityEngine), which can't be had here: the objects, the scene
// tree, input, sound output and the player loop that the game's scripts call. The host in
// example/ builds the scene and calls Player.Frame once a frame, as the Unity player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized]
        internal bool m_bDestroyed;
        string m_name;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> dicCopy = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(dicCopy);
            foreach (KeyValuePair<Object, Object> pair in dicCopy)
            {
                CopyFields(pair.Key, pair.Value, dicCopy);
            }
            copy.name = source.name + "(Clone)";
            Player.AwakeTree(copy);
            return dicCopy[original];
        }

        // Copies what Unity serializes: public fields, and the engine's own state, re-pointing
        // references into the copied hierarchy at their copies.
        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> dicCopy)
        {
            for (Type type = source.GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, private fields of game scripts are never copied, even with
                    // SerializeField, and arrays whose elements are not Objects, like lists, are
                    // shared with the original rather than copied.
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || (field.IsPublic == false && type.Assembly != typeof(Object).Assembly))
                        continue;
                    object value = field.GetValue(source);
                    Object reference = value as Object;
                    Array array = value as Array;
                    if (reference != null && dicCopy.ContainsKey(reference))
                    {
                        value = dicCopy[reference];
                    }
                    else if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array arrayCopy = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            Object element = array.GetValue(i) as Object;
                            if (element != null && dicCopy.ContainsKey(element))
                                arrayCopy.SetValue(dicCopy[element], i);
                        }
                        value = arrayCopy;
                    }
                    field.SetValue(copy, value);
                }
            }
        }

        /// <summary>
        /// Destruction is immediate here, where Unity defers it to the end of the frame, and no
        /// OnDestroy or OnDisable is called; from this call on the object compares equal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.transform.SetParent(null);
                Player.s_listRoot.Remove(gameObject);
                gameObject.MarkDestroyed();
            }
            else
            {
                ((Component)obj).gameObject.m_listComponent.Remove((Component)obj);
                obj.m_bDestroyed = true;
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool bNullA = (object)a == null || a.m_bDestroyed;
            bool bNullB = (object)b == null || b.m_bDestroyed;
            if (bNullA || bNullB)
                return bNullA && bNullB;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other) { return base.Equals(other); }

        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        [NonSerialized]
        internal List<Component> m_listComponent = new List<Component>();
        [NonSerialized]
        bool m_bActive = true;

        public GameObject(string name)
        {
            this.name = name;
            // New objects get a RectTransform, where Unity gives a plain Transform.
            m_listComponent.Add(new RectTransform { m_gameObject = this });
            Player.s_listRoot.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)m_listComponent[0]; } }
        public bool activeSelf { get { return m_bActive; } }
        public bool activeInHierarchy { get { return m_bActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only Awake is run on activation; Unity's OnEnable and OnDisable are never called, here
        /// or when enabled changes.
        /// </summary>
        public void SetActive(bool value)
        {
            m_bActive = value;
            Player.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.m_gameObject = this;
            m_listComponent.Add(component);
            Player.AwakeTree(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_listComponent)
            {
                if (component is T)
                    return (T)(object)component;
            }
            return default(T);
        }

        internal GameObject Copy(Dictionary<Object, Object> dicCopy)
        {
            GameObject copy = new GameObject(name);
            copy.m_bActive = false;
            copy.m_listComponent.Clear();
            foreach (Component component in m_listComponent)
            {
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                componentCopy.m_gameObject = copy;
                copy.m_listComponent.Add(componentCopy);
                dicCopy[component] = componentCopy;
            }
            dicCopy[this] = copy;
            foreach (Transform child in transform.m_listChild)
            {
                child.gameObject.Copy(dicCopy).transform.SetParent(copy.transform);
            }
            copy.m_bActive = m_bActive;
            return copy;
        }

        internal void MarkDestroyed()
        {
            m_bDestroyed = true;
            foreach (Component component in m_listComponent)
                component.m_bDestroyed = true;
            foreach (Transform child in transform.m_listChild)
                child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        [NonSerialized]
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool m_bAwoken, m_bStarted;
    }

    public class Transform : Component
    {
        [NonSerialized]
        internal Transform m_parent;
        [NonSerialized]
        internal List<Transform> m_listChild = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Transform parent { get { return m_parent; } }
        public int childCount { get { return m_listChild.Count; } }
        /// <summary>
        /// Angles read back as they were set, so -90 stays -90 where Unity gives 270.
        /// </summary>
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 scale = m_parent == null ? Vector3.one : m_parent.lossyScale;
                return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
            }
        }

        /// <summary>
        /// Rotation is ignored here and in lossyScale: the world position is the parent's position
        /// plus the local position scaled by the parent's lossy scale, where Unity also rotates it.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if (m_parent == null)
                    return localPosition;
                Vector3 origin = m_parent.position;
                Vector3 scale = m_parent.lossyScale;
                return new Vector3(origin.x + scale.x * localPosition.x, origin.y + scale.y * localPosition.y, origin.z + scale.z * localPosition.z);
            }
            set
            {
                if (m_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 origin = m_parent.position;
                Vector3 scale = m_parent.lossyScale;
                localPosition = new Vector3((value.x - origin.x) / scale.x, (value.y - origin.y) / scale.y, (value.z - origin.z) / scale.z);
            }
        }

        /// <summary>
        /// The local position is kept, so the world position moves; Unity's SetParent keeps the
        /// world position by default.
        /// </summary>
        public void SetParent(Transform parent)
        {
            if (m_parent != null)
                m_parent.m_listChild.Remove(this);
            else
                Player.s_listRoot.Remove(gameObject);
            m_parent = parent;
            if (parent != null)
                parent.m_listChild.Add(this);
            else if (m_bDestroyed == false)
                Player.s_listRoot.Add(gameObject);
            Player.AwakeTree(gameObject);
        }

        /// <summary>
        /// A root object has no parent list here, so this throws, where Unity reorders root objects
        /// in the scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            List<Transform> list = m_parent.m_listChild;
            list.Remove(this);
            list.Insert(Math.Min(index, list.Count), this);
        }

        public Transform GetChild(int index)
        {
            return m_listChild[index];
        }

        /// <summary>
        /// Only a direct child whose name matches exactly is found; Unity also takes a path such as
        /// a/b.
        /// </summary>
        public Transform Find(string name)
        {
            return m_listChild.Find(child => child.name == name);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

        // The anchors' point in the parent's rect, from the parent's centre.
        Vector2 anchorPoint
        {
            get
            {
                // Pivots are not modelled: the parent rect is taken as centred on its position,
                // which matches Unity only for a pivot of (0.5, 0.5).
                RectTransform parentRect = m_parent as RectTransform;
                Vector2 size = parentRect == null ? Vector2.zero : parentRect.sizeDelta;
                return new Vector2(((anchorMin.x + anchorMax.x) * 0.5f - 0.5f) * size.x, ((anchorMin.y + anchorMax.y) * 0.5f - 0.5f) * size.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x - anchorPoint.x, localPosition.y - anchorPoint.y); }
            set { localPosition = new Vector3(value.x + anchorPoint.x, value.y + anchorPoint.y, localPosition.z); }
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
        /// <summary>
        /// Exact comparison; Unity's Vector3 == also treats vectors less than about 1e-5 apart as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    // Keeps the Euler angles it was made from; nothing in the stand-in turns by rotation.
    public struct Quaternion
    {
        Vector3 m_vecEuler;

        public Vector3 eulerAngles { get { return m_vecEuler; } }

        public static Quaternion Euler(Vector3 euler) { return new Quaternion { m_vecEuler = euler }; }
        public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Collider2D : Behaviour { }

    public class PolygonCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // A point test: of the enabled colliders in active objects whose rect holds the origin,
        // the one drawn last wins.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (GameObject root in Player.s_listRoot)
                Hit(root, origin, ref hit);
            return hit;
        }

        static void Hit(GameObject obj, Vector2 point, ref RaycastHit2D hit)
        {
            if (obj.activeSelf == false)
                return;
            Collider2D collider = obj.GetComponent<Collider2D>();
            RectTransform rect = obj.GetComponent<RectTransform>();
            Vector3 center = rect.position;
            Vector3 scale = rect.lossyScale;
            if (collider != null && collider.enabled
                && Math.Abs(point.x - center.x) <= Math.Abs(rect.sizeDelta.x * scale.x) * 0.5f
                && Math.Abs(point.y - center.y) <= Math.Abs(rect.sizeDelta.y * scale.y) * 0.5f)
            {
                hit.collider = collider;
            }
            foreach (Transform child in rect.m_listChild)
                Hit(child.gameObject, point, ref hit);
        }
    }

    public class Camera
    {
        public static Camera main { get; } = new Camera();

        // Screen pixels, origin bottom-left, to canvas units centred on the screen.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, position.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Zero until SetResolution is called; Unity reports the real window size.
        /// </summary>
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode
    {
        None, Backspace, Delete, Return, Space, KeypadEnter, LeftControl,
        UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
    }

    // Fed by the host: keys set down or up hold for the next frame only.
    public static class Input
    {
        internal static HashSet<KeyCode> s_setDown = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> s_setUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return s_setDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_setUp.Contains(key); }

        public static void SetKeyDown(KeyCode key) { s_setDown.Add(key); }
        public static void SetKeyUp(KeyCode key) { s_setUp.Add(key); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// Handlers of logMessageReceived get an empty stack trace here.
        /// </summary>
        public static void Log(object message) { Application.Log(message, LogType.Log); }
        public static void LogError(object message) { Application.Log(message, LogType.Error); }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// A folder beside the program, not Unity's per-user data folder.
        /// </summary>
        public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "PersistentData"); } }

        public static void Quit()
        {
            // Only sets bQuit; nothing stops, unlike Unity, which shuts the player down.
            Player.bQuit = true;
        }

        internal static void Log(object message, LogType type)
        {
            Console.WriteLine(message);
            logMessageReceived?.Invoke(message.ToString(), "", type);
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; }
    }

    public static class AudioListener
    {
        /// <summary>
        /// Starts at 0, where Unity's starts at 1.
        /// </summary>
        public static float volume { get; set; }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    // The speaker: a clip played is printed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop;

        /// <summary>
        /// Mute and loop are ignored: a muted source prints too, and a looping one prints once.
        /// </summary>
        public void Play()
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();

        public static int Range(int min, int max) { return s_random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
    }

    // Assets the host registered under a path; a registered object leaves the scene.
    public static class Resources
    {
        static Dictionary<string, Object> s_dicAsset = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            s_dicAsset.TryGetValue(path, out asset);
            return asset;
        }

        public static void Register(string path, GameObject asset)
        {
            asset.transform.SetParent(null);
            Player.s_listRoot.Remove(asset);
            s_dicAsset[path] = asset;
        }
    }

    public class WaitForSeconds
    {
        /// <summary>
        /// The delay is ignored.
        /// </summary>
        public WaitForSeconds(float seconds) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    // The player loop: Awake when a behaviour comes alive in an active object, Start once before
    // its first Update, then Update of every enabled behaviour in an active object.
    public static class Player
    {
        internal static List<GameObject> s_listRoot = new List<GameObject>();
        static Dictionary<(Type, string), MethodInfo> s_dicMethod = new Dictionary<(Type, string), MethodInfo>();

        public static bool bQuit { get; internal set; }

        // A fresh world: every object in the scene is destroyed.
        public static void Reset()
        {
            foreach (GameObject root in s_listRoot.ToArray())
                Object.Destroy(root);
            s_listRoot.Clear();
            Input.s_setDown.Clear();
            Input.s_setUp.Clear();
            Input.mousePosition = Vector3.zero;
            bQuit = false;
        }

        /// <summary>
        /// Only Awake, Start and Update are ever called; LateUpdate, FixedUpdate and Unity's other
        /// messages never run.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in s_listRoot)
                Collect(root, list);
            foreach (MonoBehaviour behaviour in list)
            {
                if (IsAlive(behaviour) && behaviour.m_bStarted == false)
                {
                    behaviour.m_bStarted = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in list)
            {
                if (IsAlive(behaviour) && behaviour.m_bStarted)
                    Call(behaviour, "Update");
            }
            Input.s_setDown.Clear();
            Input.s_setUp.Clear();
        }

        internal static void AwakeTree(GameObject obj)
        {
            if (obj.activeInHierarchy == false || obj.m_bDestroyed)
                return;
            foreach (Component component in obj.m_listComponent.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.m_bAwoken == false)
                {
                    behaviour.m_bAwoken = true;
                    Call(behaviour, "Awake");
                }
            }
            foreach (Transform child in obj.transform.m_listChild.ToArray())
                AwakeTree(child.gameObject);
        }

        static void Collect(GameObject obj, List<MonoBehaviour> list)
        {
            if (obj.activeSelf == false)
                return;
            foreach (Component component in obj.m_listComponent)
            {
                if (component is MonoBehaviour)
                    list.Add((MonoBehaviour)component);
            }
            foreach (Transform child in obj.transform.m_listChild)
                Collect(child.gameObject, list);
        }

        static bool IsAlive(MonoBehaviour behaviour)
        {
            return behaviour.m_bDestroyed == false && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void Call(MonoBehaviour behaviour, string strMethod)
        {
            (Type, string) key = (behaviour.GetType(), strMethod);
            MethodInfo method;
            if (s_dicMethod.TryGetValue(key, out method) == false)
            {
                for (Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_dicMethod[key] = method;
            }
            if (method != null)
                method.Invoke(behaviour, null);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem { }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager { }
}
