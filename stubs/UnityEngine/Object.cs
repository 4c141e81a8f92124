/*
 * Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
 * Behaviour, MonoBehaviour): only the members the game's scripts call. A destroyed object compares
 * equal to null and converts to false, as in Unity. Life-cycle calls and messages go through Engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name;

        /// <summary>Copies the object with its children and components as a root of the active scene.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = Clone(source, null);
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            Engine.Awaken(copy);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.GetComponent(original.GetType());
        }

        static GameObject Clone(GameObject source, Transform parent)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.activeSelf = source.activeSelf;
            if (parent != null) copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                // A memberwise copy: the cloned script shares any list or array that a field
                // refers to with the original, while Unity's Instantiate gives the copy its own
                // copies of serialized lists and arrays.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
            }
            foreach (var child in source.transform.children.ToList()) Clone(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>
        /// Destruction happens at once, and OnDestroy runs inside this call; Unity delays
        /// destroying until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject);
                foreach (var component in go.components.ToList()) Engine.Destroyed(component);
                go.transform.Detach();
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                Engine.Destroyed(component);
            }
            obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Engine.SceneData scene;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            scene = Engine.CurrentScene;
            // Every object gets a RectTransform here, whereas Unity gives a plain Transform to
            // objects created this way.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            scene.roots.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Neither this nor Behaviour.enabled sends OnEnable or OnDisable, which Unity calls on the
        /// scripts when they change.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Awaken(this);
            else Engine.StopInactiveCoroutines();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>A name, or a path "a/b" whose last names must match the object and its parents.</summary>
        public static GameObject Find(string name)
        {
            var path = name.Split('/');
            return Engine.AllObjects().FirstOrDefault(o => o.activeInHierarchy && Matches(o.transform, path, path.Length - 1));
        }

        static bool Matches(Transform t, string[] path, int i) =>
            i < 0 || t != null && t.name == path[i] && Matches(t.parent, path, i - 1);

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.AllObjects().FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        public void SendMessage(string methodName) => Engine.Send(this, methodName, false, null, true);

        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, true, value, true);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);

        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    /// <summary>Position is the world position: the parents' positions added up (rotation and scale aside).</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;
        Quaternion rotation = Quaternion.identity;

        public Quaternion localRotation
        {
            get => rotation;
            // Rotations are not converted: localRotation and eulerAngles are stored separately,
            // setting localRotation zeroes eulerAngles, and Rotate changes only eulerAngles, while
            // in Unity both describe the same rotation.
            set { rotation = value; eulerAngles = Vector3.zero; }
        }

        public Transform parent => parentTransform;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var worldPosition = worldPositionStays ? position : localPosition;
            Engine.Send(gameObject, "OnBeforeTransformParentChanged", false, null, false);
            Detach();
            parentTransform = newParent;
            if (newParent == null) gameObject.scene.roots.Add(gameObject);
            else newParent.children.Add(this);
            if (worldPositionStays) position = worldPosition;
            Engine.Send(gameObject, "OnTransformParentChanged", false, null, false);
        }

        internal void Detach()
        {
            if (parentTransform == null) gameObject.scene.roots.Remove(gameObject);
            else parentTransform.children.Remove(this);
            parentTransform = null;
        }

        /// <summary>A child by name or "a/b" path; "" is this transform.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>No size: there is no layout here.</summary>
        public Rect rect => default;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null, 0);

        public void Invoke(string methodName, float time) => Engine.StartCoroutine(this, null, methodName, time);

        public static void print(object message) => Debug.Log(message);
    }
}
