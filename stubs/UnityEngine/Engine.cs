// Stand-in for the Unity engine's player loop, the host's part: runs frames over the scene, sends the
// engine's messages, moves bodies, finds contacts, resumes coroutines and copies objects on Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    public static class Engine {
        /// <summary>
        /// Every frame lasts a fixed 0.02 s; in Unity frame length varies, and only the fixed
        /// timestep defaults to 0.02.
        /// </summary>
        internal const float FrameTime = 0.02f;
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private class Routine {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float resumeAt;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private static readonly HashSet<Renderer> visible = new HashSet<Renderer>();
        private static int frame;

        /// <summary>One frame: Start, FixedUpdate, physics and contacts, Update, coroutines, visibility, destroys.</summary>
        public static void Step() {
            frame++;
            Time.time = frame * FrameTime;
            StartNew();
            // Each Step runs FixedUpdate exactly once and sends no LateUpdate; Unity may run
            // FixedUpdate zero or several times per frame.
            foreach (MonoBehaviour b in Running()) Send(b, "FixedUpdate");
            Move();
            Contacts();
            StartNew();
            foreach (MonoBehaviour b in Running()) Send(b, "Update");
            ResumeRoutines();
            foreach (ParticleSystem p in Components<ParticleSystem>().Where(p => p.isPlaying)) p.time += FrameTime;
            CheckVisibility();
            foreach (var due in destroys.Where(d => d.Key <= Time.time).ToList()) {
                destroys.Remove(due);
                DestroyNow(due.Value);
            }
        }

        public static void Run(float seconds) {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Step();
        }

        /// <summary>Empties the scene (its objects count as destroyed) and sets time back to zero.</summary>
        public static void Clear() {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            routines.Clear();
            destroys.Clear();
            contacts.Clear();
            visible.Clear();
            frame = 0;
            Time.time = 0;
            Social.Reset();
        }

        /// <summary>An object held out of the scene, as a prefab asset is: no message reaches it or its children.</summary>
        public static GameObject Prefab(string name) {
            GameObject prefab = new GameObject(name);
            prefab.isPrefab = true;
            return prefab;
        }

        /// <summary>Sets a serialized field by name, as a scene file would.</summary>
        public static void Set(object target, string field, object value) {
            for (Type t = target.GetType(); t != null; t = t.BaseType) {
                FieldInfo f = t.GetField(field, Declared);
                if (f == null) continue;
                f.SetValue(target, f.FieldType.IsPrimitive ? Convert.ChangeType(value, f.FieldType) : value);
                return;
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }

        internal static IEnumerable<T> Components<T>() {
            return objects.Where(o => o.InScene && o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();
        }

        private static IEnumerable<MonoBehaviour> Running(bool started = true) {
            return Components<MonoBehaviour>().Where(b => b.started == started && b.Alive && b.enabled && b.gameObject.activeInHierarchy);
        }

        private static void StartNew() {
            foreach (MonoBehaviour b in Running(false)) {
                b.started = true;
                Send(b, "Start");
            }
        }

        internal static void Send(Component target, string message, params object[] args) {
            if (!(target is MonoBehaviour) || !target.Alive) return;
            for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
                MethodInfo m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)target, routine);
                return;
            }
        }

        private static void SendAll(GameObject target, string message, params object[] args) {
            foreach (Component c in target.components.ToList()) Send(c, message, args);
        }

        internal static void Wake(Component c) {
            if (!(c is Behaviour b)) return;
            if (!b.awoken) {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject target, bool active) {
            if (!target.InScene) return;
            foreach (Component c in target.components.ToList()) {
                if (active) Wake(c);
                else if (c is Behaviour b && b.awoken && b.enabled) Send(b, "OnDisable");
            }
            foreach (Transform child in target.transform.children.ToList()) {
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) {
            Routine routine = new Routine { owner = owner, steps = steps };
            if (Advance(routine)) routines.Add(routine);
        }

        private static bool Advance(Routine routine) {
            if (!routine.steps.MoveNext()) return false;
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.resumeAt = Time.time + (wait != null ? wait.seconds : 0);
            routine.frame = frame;
            return true;
        }

        private static void ResumeRoutines() {
            foreach (Routine r in routines.ToList()) {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < frame && Time.time >= r.resumeAt - FrameTime / 2 && !Advance(r)) routines.Remove(r);
            }
        }

        /// <summary>
        /// Bodies move only by their velocity, and dynamic ones by gravity too; unlike Unity's
        /// physics there is no collision response, drag or rotation, so bodies pass through each
        /// other.
        /// </summary>
        private static void Move() {
            foreach (Rigidbody2D body in Components<Rigidbody2D>().Where(b => b.simulated && b.bodyType != RigidbodyType2D.Static)) {
                if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity = body.velocity + Physics2D.gravity * (body.gravityScale * FrameTime);
                body.transform.position = body.transform.position + (Vector3)(body.velocity * FrameTime);
            }
        }

        internal static List<Collider2D> Colliders() {
            return Components<Collider2D>().Where(c => c.enabled && (c.attachedRigidbody == null || c.attachedRigidbody.simulated)).ToList();
        }

        private static void Contacts() {
            List<Collider2D> colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    // Any pair with at least one body reports a contact, including kinematic
                    // against kinematic or static; Unity by default reports such pairs only for
                    // triggers.
                    if ((bodyA || bodyB) && bodyA != bodyB && a.Overlaps(b.transform.position, b.HalfSize)) now.Add((a, b));
                }
            }
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p) && !contacts.Contains((p.Item2, p.Item1)))) {
                if (a.isTrigger || b.isTrigger) {
                    SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    SendAll(b.gameObject, "OnTriggerEnter2D", a);
                } else {
                    SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            // Only trigger exits are sent; Unity also sends OnCollisionExit2D and the Stay
            // messages, which are never sent here.
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1)))) {
                if (!a.isTrigger && !b.isTrigger) continue;
                if (a) SendAll(a.gameObject, "OnTriggerExit2D", b);
                if (b) SendAll(b.gameObject, "OnTriggerExit2D", a);
            }
            contacts = now;
        }

        /// <summary>
        /// Only Camera.main counts, and an object's size is taken from its transform scale; Unity
        /// counts every camera and uses the renderer's bounds.
        /// </summary>
        private static void CheckVisibility() {
            Camera camera = Camera.main;
            visible.RemoveWhere(r => !r || !r.gameObject.activeInHierarchy || !r.enabled);
            if (!camera) return;
            foreach (Renderer r in Components<Renderer>().Where(r => r.enabled)) {
                bool sees = camera.Sees(r.transform.position, r.transform.localScale);
                if (sees && visible.Add(r)) SendAll(r.gameObject, "OnBecameVisible");
                else if (!sees && visible.Remove(r)) SendAll(r.gameObject, "OnBecameInvisible");
            }
        }

        internal static void Destroy(Object target, float delay) {
            if (target) destroys.Add(new KeyValuePair<float, Object>(Time.time + delay, target));
        }

        private static void DestroyNow(Object target) {
            if (!target) return;
            if (target is Component c) {
                if (c is Behaviour b && b.awoken) {
                    if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject o = (GameObject)target;
            foreach (Transform child in o.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (Component comp in o.components.Where(x => !(x is Transform)).ToList()) DestroyNow(comp);
            o.transform.SetParent(null);
            o.destroyed = true;
            objects.Remove(o);
        }

        /// <summary>Copies the whole hierarchy field by field; references inside it point at the copies.</summary>
        internal static T Instantiate<T>(T original) where T : Object {
            GameObject root = original is Component c ? c.gameObject : (GameObject)(Object)original;
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> hierarchy = Hierarchy(root);
            foreach (GameObject o in hierarchy) {
                copies[o] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
                foreach (Component comp in o.components) copies[comp] = RuntimeHelpers.GetUninitializedObject(comp.GetType());
            }
            foreach (var pair in copies) {
                for (Type t = pair.Key.GetType(); t != typeof(object); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(Declared)) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), copies));
                }
                if (pair.Value is Behaviour b) b.awoken = b.started = false;
            }
            GameObject copy = (GameObject)copies[root];
            copy.transform.SetParent(null, false);
            copy.transform.localPosition = root.transform.position;
            copy.name = root.name + "(Clone)";
            copy.isPrefab = false;
            foreach (GameObject o in hierarchy) objects.Add((GameObject)copies[o]);
            if (copy.activeSelf) ActiveChanged(copy, true);
            return (T)copies[original];
        }

        private static List<GameObject> Hierarchy(GameObject root) {
            List<GameObject> all = new List<GameObject> { root };
            foreach (Transform child in root.transform.children) all.AddRange(Hierarchy(child.gameObject));
            return all;
        }

        private static object Remap(object value, Dictionary<object, object> copies) {
            if (value == null || value is Delegate) return null;
            if (copies.TryGetValue(value, out object copy)) return copy;
            if (value is Array array) {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array.GetValue(i), copies), i);
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType) {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) result.Add(Remap(item, copies));
                return result;
            }
            return value;
        }
    }
}
