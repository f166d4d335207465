// A plain stand-in for the Unity engine: only what the scripts use and the start needs.
// No script uses z, so Vector3 is Vector2; a LayerMask is used as an int mask
global using Vector3 = UnityEngine.Vector2;
global using LayerMask = System.Int32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public class Transform
    {
        public Vector3 position;
    }

    public class GameObject
    {
        public string name, tag;
        public int layer;
        public bool activeSelf = true;
        public Transform transform = new();
        internal readonly Component[] components;

        public GameObject(string name, params Component[] components)
        {
            this.name = name;
            this.components = components;
            Array.ForEach(components, c => c.gameObject = this);
        }

        public static GameObject Find(string name) => SceneManager.objects.Find(o => o.activeSelf && o.name == name);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;

        // Calls the scripts' method of that name, as Unity does
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components)
            {
                MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // A copy of the prefab in the scene, its scripts started
        public static GameObject Instantiate(GameObject original)
        {
            // The copy keeps the prefab's name here, while Unity adds "(Clone)" to it. Its Start
            // also runs at once, where Unity runs it just before the copy's first Update.
            GameObject copy = new(original.name, original.components.Select(c => (Component)c.MemberwiseClone()).ToArray()) { layer = original.layer };
            SceneManager.objects.Add(copy);
            copy.SendMessage("Start");
            return copy;
        }

        /// <summary>
        /// The object leaves the scene at once here, unlike Unity, which destroys it after the
        /// current frame's updates.
        /// </summary>
        public static void Destroy(GameObject obj) => SceneManager.objects.Remove(obj);
    }

    public class MonoBehaviour : Component { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public Vector2 position => transform.position;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        // Whether an object on the masked layers, a unit square, lies within the circle
        public static bool OverlapCircle(Vector2 point, float radius, int layerMask) => SceneManager.objects.Exists(o =>
            (layerMask & 1 << o.layer) != 0 && Edge(point.x - o.transform.position.x) + Edge(point.y - o.transform.position.y) <= radius * radius);

        // Squared distance past a unit square's edge on one axis
        private static float Edge(float d) => MathF.Pow(MathF.Max(MathF.Abs(d) - 0.5f, 0), 2);
    }

    public static class Input
    {
        public static bool tap;
        /// <summary>
        /// The button number is ignored here, unlike Unity, which reports each mouse button on its
        /// own.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => tap;
    }

    public static class Resources
    {
        public static readonly Dictionary<string, GameObject> prefabs = new();
        /// <summary>
        /// A path with no prefab throws here, unlike Unity, which returns null.
        /// </summary>
        public static GameObject Load(string path) => prefabs[path];
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static bool quitting;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void Quit() => quitting = true;
    }

    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className) => throw new PlatformNotSupportedException();
        public T GetStatic<T>(string fieldName) => throw new PlatformNotSupportedException();
        public void CallStatic(string methodName, params object[] args) => throw new PlatformNotSupportedException();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly List<GameObject> objects = new();
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        public readonly ClickEvent onClick = new();
    }

    public class ClickEvent
    {
        private Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}
