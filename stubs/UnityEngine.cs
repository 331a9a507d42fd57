// Stand-in for the Unity engine (UnityEngine): only the members that the scripts call, so that they build
// and run without Unity. Nothing here renders or runs a frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Acts at once here, detaching a GameObject from its parent and dropping its components,
        /// and does nothing for any other Object; Unity waits until the end of the frame and also
        /// destroys a Component passed alone.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                gameObject.components.Clear();
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // scenes are never unloaded here, so every object already persists
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Add(new Transform());
            foreach (Type type in components)
            {
                Add((Component)Activator.CreateInstance(type));
            }
        }

        private Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren().OfType<T>().FirstOrDefault();
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return (found != null || transform.parent == null) ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        // The engine's start of a scene: Awake on every component of these objects and their children, then Start.
        public static void StartScene(params GameObject[] roots)
        {
            foreach (string message in new[] { "Awake", "Start" })
            {
                foreach (Component component in roots.SelectMany(root => root.GetComponentsInChildren()).ToList())
                {
                    component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, null);
                }
            }
        }

        private IEnumerable<Component> GetComponentsInChildren()
        {
            return components.Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren()));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeFieldAttribute : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public enum KeyCode
    {
        LeftShift,
        LeftAlt
    }

    public static class Input
    {
        // the keys that the host holds down
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
    }

    public static class GUIUtility
    {
        /// <summary>
        /// A plain static string here, starting empty; Unity reads and writes the system clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class Application
    {
        public static void Quit() => Environment.Exit(0);
    }
}
