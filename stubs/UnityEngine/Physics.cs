// Stand-in for the Unity engine's 2D physics: bodies, box colliders, contacts and overlap queries.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        public float angularDrag;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;

        internal Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual Vector2 Size { get { return Vector2.one; } }

        internal bool Overlaps(Vector2 center, Vector2 halfSize) {
            Vector2 mine = HalfSize;
            Vector2 d = (Vector2)transform.position - center;
            return System.Math.Abs(d.x) < mine.x + halfSize.x && System.Math.Abs(d.y) < mine.y + halfSize.y;
        }

        internal Vector2 HalfSize {
            // Uses only this object's localScale, whereas Unity sizes colliders by the world
            // (lossy) scale, which includes the parents' scale.
            get { return new Vector2(System.Math.Abs(Size.x * transform.localScale.x) / 2, System.Math.Abs(Size.y * transform.localScale.y) / 2); }
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;

        internal override Vector2 Size { get { return size; } }
    }

    public class Collision2D {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) {
            return Engine.Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Touches(c, point, radius)).ToArray();
        }

        private static bool Touches(Collider2D c, Vector2 point, float radius) {
            Vector2 center = c.transform.position, half = c.HalfSize;
            float dx = System.Math.Max(System.Math.Abs(point.x - center.x) - half.x, 0);
            float dy = System.Math.Max(System.Math.Abs(point.y - center.y) - half.y, 0);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public static class LayerMask {
        /// <summary>
        /// A fixed table of four layers, whereas Unity reads layer names from the project's
        /// settings.
        /// </summary>
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
            { "Pickup", 8 }, { "Wall", 9 }, { "Enemy", 11 }, { "Trap", 12 }
        };

        public static int GetMask(params string[] layerNames) {
            return layerNames.Where(layers.ContainsKey).Aggregate(0, (mask, n) => mask | 1 << layers[n]);
        }
    }
}
