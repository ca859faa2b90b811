// Stand-in for the Unity engine's objects and components: GameObject, Transform, MonoBehaviour,
// Camera, Renderer and audio. A plain stand-in: a Transform's position is its world position and
// its parent only a link; an AudioSource records what it plays instead of playing it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static void Destroy(Object o)
        {
            o.destroyed = true;
            // Unity delays the actual destruction to the end of the current Update loop. Here the
            // object is marked and removed from the list at once, and a destroyed Component stays
            // in its object's list.
            GameObject.all.Remove(o as GameObject);
        }

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
        public static GameObject Find(string name) => all.FindLast(g => g.name == name);

        // Calls the named method, public or private, on every component that has it.
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is passed over silently, whereas Unity's SendMessage
            // reports an error by default when nothing receives it.
            foreach (var c in components.ToArray())
                Call(c, methodName, value);
        }

        internal static void Call(Component c, string methodName, object value = null)
        {
            var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public AudioSource audio => GetComponent<AudioSource>();
        public Renderer renderer => GetComponent<Renderer>();
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(localScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var v = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<(string method, float due, float rate)> repeats = new List<(string, float, float)>();

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            repeats.Add((methodName, Time.time + time, repeatRate));

        internal void RunRepeats()
        {
            for (int i = 0; i < repeats.Count; i++)
            {
                var (method, due, rate) = repeats[i];
                if (Time.time + 1e-4f < due) continue;
                repeats[i] = (method, due + rate, rate);
                GameObject.Call(this, method);
            }
        }
    }

    public class Camera : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public List<string> played = new List<string>(); // "clip volume", one a PlayOneShot

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(FormattableString.Invariant($"{clip.name} {volumeScale}"));
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The attribute is ignored here: AddComponent adds no required component, unlike Unity.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
