// Stand-in for the Unity engine: objects, components, behaviours and the attributes that the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// As in Unity, a null or destroyed object tests false and equals null.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            GameObject copy = Engine.Clone(original);
            if (parent)
            {
                copy.transform.SetParent(parent, false);
            }
            Engine.Enter(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Clone(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Enter(copy);
            return copy;
        }

        /// <summary>
        /// The object goes at the end of the frame, or after t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroys.Add((obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.go = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }
        public GameObject gameObject => this;

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.go = this;
            components.Add(component);
            if (Engine.InScene(this))
            {
                Engine.Awake(component);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        static IEnumerable<GameObject> Scene => Engine.objects.Where(Engine.InScene).ToArray();
        public static GameObject Find(string name) => Scene.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives null here, and an empty array from
        /// FindGameObjectsWithTag, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Scene.FirstOrDefault(g => g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();

        /// <summary>
        /// Sets up the engine's own state of a component that enters the scene, new or copied.
        /// </summary>
        internal virtual void Init()
        {
        }
    }

    public class Behaviour : Component
    {
        private bool on = true;
        internal bool awake;

        /// <summary>
        /// A switched-off behaviour gets no Start, FixedUpdate or Update; switching it on calls OnEnable.
        /// </summary>
        public bool enabled
        {
            get => on;
            set
            {
                bool was = on;
                on = value;
                // Switching a behaviour off sends no OnDisable in this stub, unlike Unity, which
                // calls OnDisable.
                if (value && !was && awake)
                {
                    Engine.Send(this, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<IEnumerator> routines;

        internal override void Init()
        {
            started = false;
            routines = new List<IEnumerator>();
        }

        /// <summary>
        /// Runs to the first yield at once, then one step a frame after the physics step.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add(routine);
            }
        }
    }

    public class WaitForFixedUpdate
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds no required component here, unlike Unity,
        /// which adds it alongside.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Editor drawing only: nothing is drawn here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// This Assert has no members, unlike Unity's, which offers checks such as IsTrue and AreEqual.
    /// </summary>
    public static class Assert
    {
    }
}
