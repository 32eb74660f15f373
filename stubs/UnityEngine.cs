// A plain stand-in for part of Unity's API (UnityEngine), not Unity: only the members that the game and its
// start call, doing their work as Unity does. Unity is the host and is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Object, this stub does not overload ==, so a destroyed object still compares
    /// unequal to null.
    /// </summary>
    public class Object
    {
        // Copies the object of the given component with its children and their components, as Unity's
        // serialization does: lists are copied, and a reference into the original points to its twin in the copy
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var twins = new Dictionary<Object, Object>();
            GameObject copy = GameObject.Twin(original as GameObject ?? (original as Component).gameObject, null, twins);
            copy.name += "(Clone)";
            // The rotation argument is ignored here, unlike Unity, which applies it to the copy.
            copy.transform.position = position;
            foreach (var (from, to) in twins)
            {
                if (from is not Component || from is Transform) continue;
                for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(to, Twin(field.GetValue(from), twins));
            }
            if (copy.activeInHierarchy) copy.Notify(true);
            return (T)twins[original];
        }

        private static object Twin(object value, Dictionary<Object, Object> twins)
        {
            if (value is Object original) return twins.TryGetValue(original, out Object twin) ? twin : original;
            if (value is not IList list || !value.GetType().IsGenericType) return value;
            var copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list) copy.Add(Twin(item, twins));
            return copy;
        }

        /// <summary>
        /// Destroys at once and ignores anything but a GameObject, unlike Unity, which waits until
        /// after the current Update loop and also removes a component given to it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is not GameObject gameObject) return;
            if (gameObject.activeInHierarchy) gameObject.Notify(false);
            gameObject.transform.SetParent(null, false);
            gameObject.destroyed = true;
            PlayerLoop.objects.RemoveAll(o => !o.alive);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            PlayerLoop.kept.Add(target as GameObject ?? (target as Component).gameObject);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        public string name;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal bool destroyed;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            PlayerLoop.objects.Add(this);
        }

        // active when it and all its parents are
        public bool activeInHierarchy => activeSelf && alive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool alive => !destroyed && (transform.parent == null || transform.parent.gameObject.alive);

        public static GameObject Find(string name)
        {
            // Matches the plain name only, unlike Unity's Find, which also takes a path with
            // slashes.
            return PlayerLoop.objects.Find(o => o.name == name && o.activeInHierarchy);
        }

        public T GetComponent<T>()
        {
            // as Unity, only components and interfaces can be asked for
            if (!typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsInterface)
                throw new ArgumentException("GetComponent requires that the requested component '" + typeof(T).Name + "' derives from MonoBehaviour or Component or is an interface.");
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour) behaviour.Enable();
            return component;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Notify(value);
        }

        // runs OnEnable or OnDisable on the behaviours of this object and of its active children
        internal void Notify(bool enabled)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (enabled) behaviour.Enable();
                else
                {
                    behaviour.Send("OnDisable");
                    PlayerLoop.coroutines.ForEach(c => c.done |= c.owner == behaviour);
                }
            }
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) child.gameObject.Notify(enabled);
        }

        internal static GameObject Twin(GameObject original, Transform parent, Dictionary<Object, Object> twins)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.SetParent(parent, false);
            copy.transform.position = original.transform.position;
            twins[original] = copy;
            twins[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                var twin = (Component)Activator.CreateInstance(component.GetType());
                twin.gameObject = copy;
                copy.components.Add(twin);
                twins[component] = twin;
            }
            foreach (Transform child in original.transform) Twin(child.gameObject, copy.transform, twins);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Transform parent { get; private set; }
        private readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// worldPositionStays is ignored and position stays a plain field, unlike Unity, where a
        /// child's position follows its parent.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = this };
            PlayerLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal void Enable()
        {
            if (!awake) Send("Awake");
            awake = true;
            Send("OnEnable");
        }

        // Unity's messages (Awake, Start, Update...) are found by name, private or not
        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        private int frame;
        private double resumeAt;

        internal bool ready => PlayerLoop.frame > frame && PlayerLoop.time >= resumeAt && (routine.Current as Coroutine)?.done != false;

        internal void Step()
        {
            done = !routine.MoveNext();
            frame = PlayerLoop.frame;
            resumeAt = PlayerLoop.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Stand-in for the host's player loop, for the start and the tests to drive, one frame at a time
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static int frame;
        internal static double time;
        internal static int? sceneToLoad;

        // Start once before a behaviour's first Update, the frame's input (as the EventSystem delivers a click),
        // Update once a frame, then the coroutines that are due; a scene load at the end of the frame
        public static void RunFrame(float deltaTime, Action input = null)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            input?.Invoke();
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.started && behaviour.gameObject.activeInHierarchy) behaviour.Send("Update");
            foreach (Coroutine coroutine in coroutines.ToList())
                if (!coroutine.done && coroutine.ready) coroutine.Step();
            coroutines.RemoveAll(c => c.done);
            keysDown.Clear();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                foreach (GameObject root in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToList())
                    Object.Destroy(root);
                SceneManagement.SceneManager.build(index);
            }
        }

        // a fresh host, with no objects
        public static void Reset()
        {
            objects.Clear();
            kept.Clear();
            coroutines.Clear();
            keysDown.Clear();
            sceneToLoad = null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    // makes no sound: a device, not rebuilt
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public static class Time
    {
        /// <summary>
        /// A settable field here, unlike Unity's read-only property; the player loop writes it each
        /// frame.
        /// </summary>
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // max excluded
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Home exists here, unlike Unity's full KeyCode enum, so the key command accepts no
        /// other name.
        /// </summary>
        Home
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return PlayerLoop.keysDown.Contains(key);
        }

        // stand-in: the host presses a key for the next frame
        public static void Press(KeyCode key)
        {
            PlayerLoop.keysDown.Add(key);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and returns, unlike Unity, which shuts the player down; here the
        /// host's handler stops the game.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // stand-in: the host creates scene i's objects, as its scene file would
        public static Action<int> build;

        // at the end of the frame, destroys every object but those given to DontDestroyOnLoad, then loads scene i
        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.sceneToLoad = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        // a stored onClick, as Unity keeps it: a target and a method name
        public MonoBehaviour target;
        public string method;

        public void Click()
        {
            target.GetType().GetMethod(method).Invoke(target, null);
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
