// Stand-in for the engine's plain 2D physics: rigidbodies moved by velocity, force and linear drag
// (no gravity), solid circles pushed apart without bounce, trigger messages, overlap and ray queries,
// the layer table, and a nav agent that walks straight to its destination. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float drag;
        public RigidbodyConstraints2D constraints;
        Vector2 force;
        Vector2? moveTo;

        public void AddForce(Vector2 f) => force += f;

        public void MovePosition(Vector2 position) => moveTo = position;

        internal void Step(float dt)
        {
            velocity += force / mass * dt;
            force = Vector2.zero;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            Vector3 p = transform.position;
            if (moveTo.HasValue) { p.x = moveTo.Value.x; p.y = moveTo.Value.y; moveTo = null; }
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
        }

        /// <summary>Moves the body out of another one and drops its speed into it: no bounce.</summary>
        internal void Push(Vector2 move)
        {
            transform.position += (Vector3)move;
            Vector2 n = move.normalized;
            float into = velocity.x * n.x + velocity.y * n.y;
            if (into < 0) velocity -= n * into;
        }

        /// <summary>How far it gives way in a contact: 1/mass, none with its position frozen.</summary>
        internal float Share => (constraints & RigidbodyConstraints2D.FreezePosition) == RigidbodyConstraints2D.FreezePosition ? 0 : 1 / mass;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual float WorldRadius => 0f;
        internal Vector2 Center => transform.TransformPoint(offset);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        internal static readonly string[] names = new string[32];
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        /// <summary>The layer collision matrix of the project's physics settings.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(pair);
            else ignored.Remove(pair);
        }

        static List<Collider2D> Colliders(int layerMask) => Engine.ActiveObjects()
            .Where(g => (layerMask & 1 << g.layer) != 0)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        static bool Overlaps(Collider2D c, Vector2 point, float radius) =>
            (c.Center - point).magnitude <= c.WorldRadius + radius;

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) =>
            Colliders(layerMask).FirstOrDefault(c => Overlaps(c, point, radius));

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Colliders(layerMask).Where(c => Overlaps(c, point, radius)).ToArray();

        /// <summary>The nearest circle along the ray; a ray that starts inside a circle hits it at once.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 d = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                Vector2 m = origin - c.Center;
                float r = c.WorldRadius, b = m.x * d.x + m.y * d.y, q = m.sqrMagnitude - r * r;
                float hit;
                if (q <= 0) hit = 0;
                else
                {
                    float disc = b * b - q;
                    if (b > 0 || disc < 0) continue;
                    hit = -b - (float)Math.Sqrt(disc);
                }
                if (hit <= distance && hit < best.distance)
                    best = new RaycastHit2D { collider = c, distance = hit, point = origin + d * hit };
            }
            return best;
        }

        static bool Collide(Collider2D a, Collider2D b)
        {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return a.gameObject != b.gameObject && !ignored.Contains((Math.Min(la, lb), Math.Max(la, lb)));
        }

        /// <summary>
        /// Pushes overlapping solid circles of different bodies apart along the line between their
        /// centres, each by its share of the overlap; colliders with no body of their own don't move.
        /// </summary>
        static void Separate(List<Collider2D> solids)
        {
            for (int i = 0; i < solids.Count; i++)
                for (int j = i + 1; j < solids.Count; j++)
                {
                    Collider2D a = solids[i], b = solids[j];
                    Rigidbody2D ra = a.GetComponentInParent<Rigidbody2D>(), rb = b.GetComponentInParent<Rigidbody2D>();
                    float wa = ra?.Share ?? 0, wb = rb?.Share ?? 0;
                    Vector2 d = b.Center - a.Center;
                    float overlap = a.WorldRadius + b.WorldRadius - d.magnitude;
                    if (ra == rb || wa + wb == 0 || overlap <= 0 || !Collide(a, b)) continue;
                    Vector2 n = d.magnitude > 0 ? d / d.magnitude : new Vector2(1, 0);
                    if (wa > 0) ra.Push(n * -overlap * wa / (wa + wb));
                    if (wb > 0) rb.Push(n * overlap * wb / (wa + wb));
                }
        }

        /// <summary>
        /// One physics step: finds trigger contacts, moves rigidbodies and nav agents, separates solid
        /// circles, then sends trigger messages.
        /// </summary>
        internal static void Step(float dt)
        {
            var live = Engine.ActiveObjects();
            // As in the engine, contacts are found where things stand when the step begins, so a
            // shot made inside a body touches it before it moves on.
            var colliders = Colliders(-1);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.id > b.id) (a, b) = (b, a);
                    if ((a.isTrigger || b.isTrigger) && Collide(a, b) && Overlaps(a, b.Center, b.WorldRadius))
                        now.Add((a, b));
                }
            foreach (var agent in live.SelectMany(g => g.components.OfType<NavMeshAgent>()).Where(a => a.enabled).ToList())
                agent.Step(dt);
            foreach (var rb in live.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
                rb.Step(dt);
            Separate(colliders.Where(c => !c.isTrigger).ToList());
            foreach (var (a, b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                if (a.enabled && b.enabled) Engine.SendMessage(a.gameObject, message, b);
                if (a.enabled && b.enabled) Engine.SendMessage(b.gameObject, message, a);
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                Engine.SendMessage(a.gameObject, "OnTriggerExit2D", b);
                Engine.SendMessage(b.gameObject, "OnTriggerExit2D", a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Step(float dt)
        {
            if (destination.HasValue) transform.position = Vector3.MoveTowards(transform.position, destination.Value, speed * dt);
        }
    }
}
