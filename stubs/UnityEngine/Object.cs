// Stand-in for the Unity engine's object model: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool Alive { get { return !destroyed; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.Alive; }
        public static bool operator ==(Object a, Object b) {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj, float t = 0) { Engine.Destroy(obj, t); }
        public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original); }
    }

    public sealed class GameObject : Object {
        internal bool isPrefab;
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool InScene { get { return Alive && !transform.Root.gameObject.isPrefab; } }

        public void SetActive(bool value) {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, value);
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            if (InScene && activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.Where(c => c.Alive).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() {
            if (!activeInHierarchy) return new T[0];
            return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>
        /// Matches the whole name only, whereas Unity also treats a name containing / as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) {
            return Engine.objects.FirstOrDefault(o => o.InScene && o.activeInHierarchy && o.name == name);
        }

        /// <summary>
        /// A tag that is not defined just finds nothing here, whereas Unity throws for a tag not
        /// defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) {
            return Engine.objects.FirstOrDefault(o => o.InScene && o.activeInHierarchy && o.tag == tag);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        internal override bool Alive { get { return !destroyed && gameObject.Alive; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Behaviour : Component {
        private bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled {
            get { return isEnabled; }
            set {
                if (value == isEnabled) return;
                isEnabled = value;
                if (awoken && gameObject.InScene && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        /// <summary>
        /// Returns nothing here, whereas Unity returns a Coroutine that can be passed to
        /// StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public class Transform : Component, IEnumerable {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position {
            // Adds only the parent's position and ignores its scale, whereas Unity also applies
            // the parent's rotation and scale.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        internal Transform Root { get { return parent == null ? this : parent.Root; } }

        public void SetParent(Transform newParent, bool worldPositionStays = true) {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays) position = world;
        }

        /// <summary>
        /// Searches direct children by exact name, whereas Unity's Transform.Find also accepts a
        /// path such as a/b.
        /// </summary>
        public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
