// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform. Written from the game's calls; the frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !Alive(a), bNull = !Alive(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// The argument is cast to GameObject, so passing a component throws InvalidCastException,
        /// whereas Unity can clone a component with its object.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate((GameObject)original, position, rotation);
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // The flag is set even when the object has a parent, whereas Unity honours this only
            // for root objects and warns otherwise.
            if (go) go.kept = true;
        }
        public static Object FindObjectOfType(Type type) =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
        public static T[] FindObjectsOfType<T>() =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        public override string ToString() => name + " (" + GetType().Name + ")";
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, kept, isAsset;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingAssets;
            transform = new Transform();
            Attach(transform);
            if (!isAsset) Engine.objects.Add(this);
        }

        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActiveRecursively(bool state)
        {
            List<GameObject> waking = new List<GameObject>();
            foreach (Transform t in transform.Descendants())
            {
                if (state && !t.gameObject.activeInHierarchy) waking.Add(t.gameObject);
                t.gameObject.activeSelf = state;
            }
            // Engine.Activated is called only for objects that were inactive before this call, so
            // objects that were already active are not woken a second time.
            foreach (GameObject go in waking) Engine.Activated(go);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            transform.Descendants().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            // Awake runs at once only when the object is active, is not an asset and no scene is
            // being built; otherwise the component waits, not awoken, until something in Engine
            // handles it.
            if (!Engine.building && !isAsset && activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();
        public Camera camera => GetComponent<Camera>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        /// <summary>
        /// The name is matched whole, so a path with slashes finds nothing, whereas Unity's Find
        /// also accepts hierarchy paths.
        /// </summary>
        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>Calls the method on every behaviour of this object that has it; an IEnumerator
        /// one runs as a coroutine.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray()) Engine.Send(c, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Renderer renderer => gameObject.renderer;
        public Animation animation => gameObject.animation;
        public Camera camera => gameObject.camera;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        internal bool awoken, started;

        /// <summary>A copy for Instantiate; components holding per-instance state copy it here.</summary>
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position; Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p; rotation = r;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Vector3 d = new Vector3(x, y, z);
            position += relativeTo == Space.Self ? rotation * d : d;
        }

        internal IEnumerable<Transform> Descendants()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform d in c.Descendants()) yield return d;
        }
    }
}
