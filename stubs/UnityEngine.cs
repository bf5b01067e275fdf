// Stand-in for the game engine's object model (UnityEngine), so that the scripts in src/ build and
// run outside the engine. Not the engine: a plain object tree with only the members the scripts
// call; Engine.cs steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Destroy here acts at once and only on a GameObject, removing it and its children from
        /// the object list; a component passed in is ignored. Unity's Destroy also removes a single
        /// component and waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.Remove();
        }

        // Copies the object with its components (not its children) to a position.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                component.CopyTo(copy);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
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

        internal void CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            owner.components.Add(copy);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Start(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Later(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            active = value;
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Any string is accepted as a tag here, and a tag with no match gives null; Unity throws
        /// for a tag not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return all.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        internal void Remove()
        {
            all.Remove(this);
            transform.SetParent(null);
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.Remove();
            }
        }
    }

    // Positions and rotations are kept relative to the parent, as in the engine; scale is left out.
    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public void SetParent(Transform newParent)
        {
            var world = position;
            var turn = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = world;
            rotation = turn;
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * point;
        }

        // The object itself and its active children, as the engine does by default.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (gameObject.activeInHierarchy)
            {
                found.AddRange(gameObject.components.OfType<T>());
                foreach (var child in children)
                {
                    found.AddRange(child.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        /// <summary>
        /// No physics step reads this velocity, so setting it moves nothing, unlike a Unity
        /// Rigidbody.
        /// </summary>
        public Vector3 velocity;
    }

    public class Collider : Component
    {
    }

    public class Animation : Behaviour
    {
    }

    public class Animator : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
            Debug.Log("sound: " + gameObject.name);
        }
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color32 ambientLight;
        public static bool fog;
    }

    public class HideInInspector : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second; in Unity it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        LinuxPlayer
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        // The screen asked for; whoever runs the frames loads it after the frame.
        internal static string levelToLoad;

        public static void LoadLevel(string name)
        {
            levelToLoad = name;
        }
    }

    // Values are kept as key=value lines in a plain text file in the working folder (or where
    // PLAYERPREFS_FILE points), so that they last from one start to the next, as on a device.
    public static class PlayerPrefs
    {
        public static string file => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        static Dictionary<string, string> Load()
        {
            return File.Exists(file)
                ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        static void Set(string key, string value)
        {
            var values = Load();
            values[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key)
        {
            return Load().ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return Load().TryGetValue(key, out var value) && int.TryParse(value, out var number) ? number : 0;
        }

        public static string GetString(string key)
        {
            return Load().TryGetValue(key, out var value) ? value : string.Empty;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }
}
