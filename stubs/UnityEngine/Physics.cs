// Stand-in for Unity's 2D physics, not Unity's code: bodies fall and move by their velocity, a dynamic
// body is pushed out of solid colliders that have no body or a kinematic one, and colliders that begin
// to overlap send OnTriggerEnter2D or OnCollisionEnter2D. Every collider is an axis-aligned box.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;
        internal Vector2 force;
        internal float torque;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic)
                return;
            if (mode == ForceMode2D.Impulse)
                velocity += force / mass;
            else
                this.force += force;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic)
                return;
            if (mode == ForceMode2D.Impulse)
                angularVelocity += torque / mass;
            else
                this.torque += torque;
        }
    }

    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 center => transform.TransformPoint(offset);
        internal abstract Vector2 half { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 half
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) / 2;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 half
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
                return new Vector2(r, r);
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public GameObject gameObject;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };
        public int value;

        /// <summary>
        /// An unknown name is added and gets the next index, unlike Unity, which returns -1 for a
        /// layer not defined in the project.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName))
                names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            EngineLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).ToList();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlaps(c, point, radius)).ToArray();

        static bool Overlaps(Collider2D c, Vector2 point, float radius)
        {
            Vector2 d = c.center - point, h = c.half;
            float dx = Mathf.Max(Mathf.Abs(d.x) - h.x, 0), dy = Mathf.Max(Mathf.Abs(d.y) - h.y, 0);
            return dx * dx + dy * dy <= radius * radius;
        }

        static Vector2 Penetration(Collider2D a, Collider2D b)
        {
            Vector2 d = a.center - b.center, ha = a.half, hb = b.half;
            return new Vector2(ha.x + hb.x - Mathf.Abs(d.x), ha.y + hb.y - Mathf.Abs(d.y));
        }

        internal static void Simulate(float dt)
        {
            if (dt <= 0)
                return;
            List<Collider2D> colliders = Colliders();
            Dictionary<Collider2D, Rigidbody2D> bodyOf = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            // Dynamic bodies never block each other, as only bodyless or kinematic colliders are
            // solid, unlike Unity, where two dynamic bodies collide.
            List<Collider2D> solids = colliders.Where(c => !c.isTrigger && (bodyOf[c] == null || bodyOf[c].isKinematic)).ToList();
            foreach (Rigidbody2D body in EngineLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
            {
                if (!body.isKinematic)
                    body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
                body.angularVelocity += body.torque / body.mass * dt;
                body.force = Vector2.zero;
                body.torque = 0;
                body.transform.position += (Vector3)(body.velocity * dt);
                body.transform.rotation = body.transform.rotation * Quaternion.Euler(0, 0, body.angularVelocity * dt);
                if (body.isKinematic)
                    continue;
                foreach (Collider2D own in colliders.Where(c => !c.isTrigger && bodyOf[c] == body))
                    foreach (Collider2D solid in solids)
                        PushOut(body, own, solid);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = bodyOf[a], rb = bodyOf[b];
                    if (ra == rb)
                        continue;
                    Vector2 p = Penetration(a, b);
                    if (p.x <= 0.001f || p.y <= 0.001f)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    // Only Enter messages are sent; no Stay or Exit message is ever sent, unlike
                    // Unity.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a, ra, "OnTriggerEnter2D", b);
                        Tell(b, rb, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        // Non-trigger contacts between two kinematic bodies, or a kinematic body
                        // and a bodyless collider, also send OnCollisionEnter2D here, which Unity
                        // by default does not.
                        Tell(a, ra, "OnCollisionEnter2D", new Collision2D { collider = b, rigidbody = rb, gameObject = b.gameObject });
                        Tell(b, rb, "OnCollisionEnter2D", new Collision2D { collider = a, rigidbody = ra, gameObject = a.gameObject });
                    }
                }
            touching = now;
        }

        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D solid)
        {
            Vector2 p = Penetration(own, solid), d = own.center - solid.center;
            if (p.x <= 0 || p.y <= 0)
                return;
            if (p.y <= p.x)
            {
                float side = d.y >= 0 ? 1 : -1;
                body.transform.position += new Vector3(0, p.y * side);
                if (body.velocity.y * side < 0)
                    body.velocity.y = 0;
            }
            else
            {
                float side = d.x >= 0 ? 1 : -1;
                body.transform.position += new Vector3(p.x * side, 0);
                if (body.velocity.x * side < 0)
                    body.velocity.x = 0;
            }
        }

        static void Tell(Collider2D c, Rigidbody2D body, string message, object other)
        {
            if (c.gameObject.pendingDestroy)
                return;
            EngineLoop.SendMessage(c.gameObject, message, other, false);
            if (body != null && body.gameObject != c.gameObject)
                EngineLoop.SendMessage(body.gameObject, message, other, false);
        }
    }
}
