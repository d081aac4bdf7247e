// A plain stand-in for the Unity engine: objects, components, transforms and the player loop, with
// only the members that the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's objects, components and player loop: each Engine.Step wakes and starts
    /// scripts, runs FixedUpdate, physics and Update, then coroutines, visibility, destruction and
    /// scene loading. Destroy only queues objects, and DestroyPending removes them with their
    /// children at the end of the frame.
    /// </summary>
    public class Object
    {
        string objName;
        public virtual string name { get => objName; set => objName = value; }

        internal virtual bool gone => false;

        public static implicit operator bool(Object o) => o is not null && !o.gone;

        static readonly List<GameObject> doomed = new List<GameObject>();

        /// <summary>Clones the object with its components; the clone wakes at once.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var go = new GameObject(original.name + "(Clone)") { tag = original.tag };
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.transform.localScale = original.transform.localScale;
            // Only the root's own components are copied; its children are not cloned in this stub,
            // unlike Unity, which copies the whole hierarchy.
            foreach (var c in original.components.Where(c => c is not Transform))
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = go;
                if (copy is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                    b.routines = new List<MonoBehaviour.Routine>();
                }
                go.components.Add(copy);
            }
            go.SetActive(original.activeSelf);
            return go;
        }

        /// <summary>Takes a GameObject and its children out at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // A Component passed here is ignored in this stub, unlike Unity, which removes that
            // component.
            if (obj is GameObject go && !doomed.Contains(go))
                doomed.Add(go);
        }

        internal static void DestroyPending()
        {
            while (doomed.Count > 0)
            {
                var root = doomed[0];
                doomed.RemoveAt(0);
                foreach (var go in GameObject.all.Where(g => g.transform.IsUnder(root.transform)).ToArray())
                {
                    go.destroyed = true;
                    GameObject.all.Remove(go);
                    foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                        b.Call("OnDestroy");
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        internal bool visible;

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal override bool gone => destroyed;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }

        /// <summary>Finds an object by name or by a path of names such as "Parent/Child", inactive
        /// ones too, so that a host can reach every object.</summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => Path(g.transform).EndsWith("/" + name));

        static string Path(Transform t) => (t.parent == null ? "" : Path(t.parent)) + "/" + t.name;

        internal static IEnumerable<T> Live<T>() =>
            all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>A Transform added replaces the one the object has, as a RectTransform does.</summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            Engine.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake();
        }

        /// <summary>Calls the named method on each script of the object, as a UI button or a trigger
        /// does; false when none has it.</summary>
        public bool SendMessage(string methodName, object value = null)
        {
            // A message that no script receives only gives false here, while Unity's SendMessage
            // returns nothing and logs an error by default.
            var args = value == null ? new object[0] : new[] { value };
            bool found = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                found |= b.Call(methodName, args);
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool gone => gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Routine
        {
            public IEnumerator body;
            public float wakeAt;
            public int frame;

            /// <summary>Runs the body to its next yield when it is due; false once it has ended.</summary>
            public bool Advance()
            {
                if (frame == Time.frameCount || Time.time < wakeAt)
                    return true;
                frame = Time.frameCount;
                if (!body.MoveNext())
                    return false;
                if (body.Current is WaitForSeconds w)
                    wakeAt = Time.time + w.seconds;
                return true;
            }
        }

        /// <summary>Runs the routine to its first yield now, then a step a frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine, frame = -1 };
            try
            {
                if (r.Advance())
                    routines.Add(r);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        internal void RunCoroutines()
        {
            foreach (var r in routines.ToArray())
            {
                bool alive;
                try
                {
                    alive = r.Advance();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    alive = false;
                }
                if (!alive)
                    routines.Remove(r);
            }
        }

        /// <summary>Calls a method of the script by name, as the engine does; a method that returns an
        /// IEnumerator runs as a coroutine. False when the script has no such method.</summary>
        internal bool Call(string name, params object[] args)
        {
            var key = (GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null)
                return false;
            try
            {
                if (m.Invoke(this, args) is IEnumerator e)
                    StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }
    }

    public class Transform : Component
    {
        Transform parentT;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Keeps the world pose when the parent changes.</summary>
        public Transform parent
        {
            get => parentT;
            set
            {
                var p = position;
                var r = rotation;
                parentT = value;
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // Parent scale is left out of the world position, unlike Unity, which applies it.
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
            set => localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * new Vector3(0, 0, 1); set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up { get => rotation * new Vector3(0, 1, 0); set => rotation = Quaternion.FromToRotation(new Vector3(0, 1, 0), value); }
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        internal bool IsUnder(Transform root)
        {
            for (var t = this; t != null; t = t.parentT)
                if (t == root)
                    return true;
            return false;
        }
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>The player loop, stepped by the host one frame a call.</summary>
    public static class Engine
    {
        internal static bool loading;

        static IEnumerable<MonoBehaviour> Scripts() => GameObject.Live<MonoBehaviour>().Where(b => b.enabled);

        /// <summary>Awake for each script of an active object that has not woken, unless a scene is
        /// being built: then its fields are set first.</summary>
        internal static void Wake()
        {
            if (loading)
                return;
            foreach (var b in GameObject.Live<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Call("Awake");
            }
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.frameCount++;
                Time.time += Time.deltaTime;
                Wake();
                foreach (var b in Scripts().Where(b => !b.started))
                {
                    b.started = true;
                    b.Call("Start");
                }
                foreach (var b in Scripts())
                    b.Call("FixedUpdate");
                Physics.Simulate();
                foreach (var b in Scripts())
                    b.Call("Update");
                foreach (var go in GameObject.all.Where(g => !g.activeInHierarchy))
                    foreach (var b in go.components.OfType<MonoBehaviour>())
                        b.routines.Clear();
                // Coroutines of a disabled script pause here, unlike Unity, where they keep
                // running until the object is deactivated or destroyed.
                foreach (var b in Scripts())
                    b.RunCoroutines();
                Camera.SendVisibility();
                Object.DestroyPending();
                SceneManagement.SceneManager.LoadPending();
                Input.keysDown.Clear();
            }
        }
    }
}
