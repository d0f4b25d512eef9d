// Stand-in for Unity's 2D physics (boxes only): Collider2D, BoxCollider2D, CompositeCollider2D
// (painted tilemap cells as solid boxes), Rigidbody2D, the OnTrigger…2D/OnCollision…2D contacts,
// Physics2D.Raycast and LayerMask; and the 3D Rigidbody that the joystick example pushes.
using System;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>On a GameObject with a Tilemap: every painted cell is a solid 1×1 box.</summary>
    public class CompositeCollider2D : Collider2D { }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        /// <summary>
        /// Rotation is never simulated here, so this flag changes nothing. In Unity a body can
        /// rotate when the flag is off.
        /// </summary>
        public bool freezeRotation;
        internal Vector2 force;
        internal Vector2? moveTo;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        public void AddForce(Vector2 f) => force += f;
        public void MovePosition(Vector2 p) => moveTo = p;
    }

    public class Collision2D
    {
        /// <summary>
        /// Only the other collider is carried, unlike Unity's Collision2D, which also gives contact
        /// points and relative velocity.
        /// </summary>
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Vector2 point, normal;
        public float distance;
        public Collider2D collider;
        public Transform transform => collider == null ? null : collider.GetComponentInParent<Rigidbody2D>()?.transform ?? collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Ground", "Player" };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
                if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Physics2D
    {
        const float Eps = 1e-4f;
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>The pairs in contact after the last step; the value tells whether it is a trigger contact.</summary>
        static Dictionary<(Collider2D a, Collider2D b), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        /// <summary>
        /// The hit's normal is always the reversed ray direction, unlike Unity, which gives the
        /// normal of the surface the ray strikes. Only box colliders and colliders on a GameObject
        /// with a Tilemap can be hit.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            var dir = direction.normalized;
            if (dir == Vector2.zero) return hit;
            foreach (var c in Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                void Consider(Vector2 min, Vector2 max)
                {
                    float t = Enter(origin, dir, min, max);
                    if (t < 0 || t > distance || hit.collider != null && t >= hit.distance) return;
                    hit = new RaycastHit2D { point = origin + dir * t, normal = -dir, distance = t, collider = c };
                }
                if (c is BoxCollider2D box) { var (min, max) = Box(box); Consider(min, max); }
                else if (c.GetComponent<Tilemap>() is Tilemap map)
                    foreach (var cell in map.cells.Keys)
                    {
                        var min = (Vector2)map.transform.position + new Vector2(cell.x, cell.y);
                        Consider(min, min + new Vector2(1, 1));
                    }
            }
            return hit;
        }

        /// <summary>
        /// Dynamic bodies are stopped only by painted cells of non-trigger tilemap colliders. Boxes
        /// pass through one another and are only reported as contacts, unlike Unity, which keeps
        /// solid colliders apart.
        /// </summary>
        internal static void Simulate(float dt)
        {
            var solids = new List<Tilemap>();
            foreach (var c in Colliders())
                if (c is CompositeCollider2D && !c.isTrigger && c.GetComponent<Tilemap>() is Tilemap map) solids.Add(map);
            foreach (var go in Engine.objects.ToArray())
                if (Engine.Live(go) && go.GetComponent<Rigidbody2D>() is Rigidbody2D rb && !rb.markedForDestroy) Move(rb, solids, dt);
            Contacts(Colliders());
        }

        /// <summary>The enabled colliders on live objects.</summary>
        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in Engine.objects)
                if (Engine.Live(go))
                    foreach (var c in go.components)
                        if (c is Collider2D col && col.enabled && !col.destroyed && !col.markedForDestroy) list.Add(col);
            return list;
        }

        /// <summary>A box collider's world box: centre at position + offset, size scaled by |localScale|.</summary>
        static (Vector2 min, Vector2 max) Box(BoxCollider2D c)
        {
            var centre = (Vector2)c.transform.position + c.offset;
            var s = c.transform.localScale;
            var half = new Vector2(c.size.x * Mathf.Abs(s.x), c.size.y * Mathf.Abs(s.y)) / 2;
            return (centre - half, centre + half);
        }

        static void Move(Rigidbody2D rb, List<Tilemap> solids, float dt)
        {
            if (rb.moveTo is Vector2 to) { rb.position = to; rb.moveTo = null; }
            if (rb.bodyType == RigidbodyType2D.Static) { rb.velocity = Vector2.zero; rb.force = Vector2.zero; return; }
            if (rb.bodyType == RigidbodyType2D.Dynamic) rb.velocity += gravity * rb.gravityScale * dt + rb.force / rb.mass * dt;
            rb.force = Vector2.zero;
            var box = rb.GetComponent<BoxCollider2D>();
            bool blocked = rb.bodyType == RigidbodyType2D.Dynamic && box != null && box.enabled && !box.isTrigger;
            if (blocked) { var (min, max) = Box(box); rb.position += PushOut(solids, min, max); }
            float dx = rb.velocity.x * dt;
            if (blocked)
            {
                var (min, max) = Box(box);
                float free = Sweep(solids, min, max, dx, true);
                if (free != dx) { dx = free; rb.velocity.x = 0; }
            }
            rb.position += new Vector2(dx, 0);
            float dy = rb.velocity.y * dt;
            if (blocked)
            {
                var (min, max) = Box(box);
                float free = Sweep(solids, min, max, dy, false);
                if (free != dy) { dy = free; rb.velocity.y = 0; }
            }
            rb.position += new Vector2(0, dy);
        }

        /// <summary>How a box that starts inside solid cells gets out, as Unity's solver pushes it: the least move
        /// along x or y that clears all the cells it overlaps (zero when it overlaps none).</summary>
        static Vector2 PushOut(List<Tilemap> solids, Vector2 min, Vector2 max)
        {
            float left = 0, right = 0, down = 0, up = 0;
            foreach (var map in solids)
            {
                Vector2 o = map.transform.position;
                for (int x = Mathf.FloorToInt(min.x - o.x + Eps); x < max.x - o.x - Eps; x++)
                    for (int y = Mathf.FloorToInt(min.y - o.y + Eps); y < max.y - o.y - Eps; y++)
                        if (map.cells.ContainsKey(new Vector3Int(x, y)))
                        {
                            left = Math.Min(left, o.x + x - max.x); right = Math.Max(right, o.x + x + 1 - min.x);
                            down = Math.Min(down, o.y + y - max.y); up = Math.Max(up, o.y + y + 1 - min.y);
                        }
            }
            if (up == 0) return Vector2.zero;
            float least = Math.Min(Math.Min(-left, right), Math.Min(-down, up));
            return least == up ? new Vector2(0, up) : least == -down ? new Vector2(0, down) : least == right ? new Vector2(right, 0) : new Vector2(left, 0);
        }

        /// <summary>How far a box may move by d along x (or y) before its leading edge meets a solid cell.</summary>
        static float Sweep(List<Tilemap> solids, Vector2 min, Vector2 max, float d, bool alongX)
        {
            foreach (var map in solids)
            {
                Vector2 o = map.transform.position;
                // a: the moving axis, b: the other one, both counted in the tilemap's cells.
                float a0 = alongX ? min.x - o.x : min.y - o.y, a1 = alongX ? max.x - o.x : max.y - o.y;
                float b0 = alongX ? min.y - o.y : min.x - o.x, b1 = alongX ? max.y - o.y : max.x - o.x;
                bool Solid(int a)
                {
                    for (int b = Mathf.FloorToInt(b0 + Eps); b < b1 - Eps; b++)
                        if (map.cells.ContainsKey(alongX ? new Vector3Int(a, b) : new Vector3Int(b, a))) return true;
                    return false;
                }
                if (d > 0)
                {
                    for (int a = Mathf.CeilToInt(a1 - Eps); a < a1 + d - Eps; a++)
                        if (Solid(a)) { d = a - a1; break; }
                }
                else if (d < 0)
                {
                    for (int a = Mathf.FloorToInt(a0 + Eps) - 1; a + 1 > a0 + d + Eps; a--)
                        if (Solid(a)) { d = a + 1 - a0; break; }
                }
            }
            return d;
        }

        /// <summary>Whether the box overlaps a painted cell of the tilemap (touching does not count).</summary>
        static bool OverlapsCells(Tilemap map, Vector2 min, Vector2 max)
        {
            Vector2 o = map.transform.position;
            for (int x = Mathf.FloorToInt(min.x - o.x + Eps); x < max.x - o.x - Eps; x++)
                for (int y = Mathf.FloorToInt(min.y - o.y + Eps); y < max.y - o.y - Eps; y++)
                    if (map.cells.ContainsKey(new Vector3Int(x, y))) return true;
            return false;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            {
                var (min1, max1) = Box(ba);
                var (min2, max2) = Box(bb);
                return min1.x < max2.x - Eps && min2.x < max1.x - Eps && min1.y < max2.y - Eps && min2.y < max1.y - Eps;
            }
            if (a is BoxCollider2D box && b.GetComponent<Tilemap>() is Tilemap map) { var (min, max) = Box(box); return OverlapsCells(map, min, max); }
            if (b is BoxCollider2D) return Overlap(b, a);
            return false;
        }

        /// <summary>Finds the pairs in contact and sends Enter, Stay and Exit to both sides.</summary>
        static void Contacts(List<Collider2D> all)
        {
            var bodies = all.ConvertAll(c => c.GetComponentInParent<Rigidbody2D>());
            var now = new Dictionary<(Collider2D a, Collider2D b), bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Collision messages go to any pair where at least one side has a body,
                    // including kinematic and static body types. By default Unity reports no
                    // collisions between a kinematic body and a static or kinematic one.
                    if (bodies[i] == null && bodies[j] == null || a.gameObject == b.gameObject || bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (Overlap(a, b)) now[contacts.ContainsKey((b, a)) ? (b, a) : (a, b)] = a.isTrigger || b.isTrigger;
                }
            var sends = new List<(GameObject to, string message, object arg)>();
            foreach (var pair in now) Tell(sends, pair.Key, pair.Value, contacts.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in contacts)
                if (!now.ContainsKey(pair.Key)) Tell(sends, pair.Key, pair.Value, "Exit");
            contacts = now;
            foreach (var (to, message, arg) in sends)
                if (Engine.Live(to)) to.SendMessage(message, arg);
        }

        static void Tell(List<(GameObject, string, object)> sends, (Collider2D a, Collider2D b) pair, bool trigger, string phase)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                sends.Add(trigger ? (self.gameObject, "OnTrigger" + phase + "2D", other)
                    : (self.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = other }));
        }

        /// <summary>Where a ray from o along d first meets the box (0 when it starts inside), or -1.</summary>
        static float Enter(Vector2 o, Vector2 d, Vector2 min, Vector2 max)
        {
            float t0 = 0, t1 = float.MaxValue;
            return Slab(o.x, d.x, min.x, max.x, ref t0, ref t1) && Slab(o.y, d.y, min.y, max.y, ref t0, ref t1) ? t0 : -1;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (d == 0) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }
    }

    /// <summary>
    /// Only two of Unity's four force modes exist here; Acceleration and Impulse are missing.
    /// </summary>
    public enum ForceMode { Force, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        internal Vector3 acceleration;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force) acceleration += force / mass;
            else velocity += force;
        }

        /// <summary>
        /// Bodies here get no gravity and hit nothing, unlike Unity, where gravity is on by default
        /// and colliders block a body.
        /// </summary>
        internal static void Simulate(float dt)
        {
            foreach (var go in Engine.objects.ToArray())
                if (Engine.Live(go) && go.GetComponent<Rigidbody>() is Rigidbody rb)
                {
                    rb.velocity += rb.acceleration * dt;
                    rb.acceleration = Vector3.zero;
                    rb.transform.position += rb.velocity * dt;
                }
        }
    }
}
