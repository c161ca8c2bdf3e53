// Stand-in for the Unity engine's 2D physics, which can't be had here: box and circle colliders,
// rays, circle overlaps and the contacts that start collisions, computed for real. Bodies move by
// their velocity; there is no gravity and no push between bodies. Only the members that the game,
// its Light2D library and the host call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                var corners = Corners();
                var min = new Vector2(corners.Min(c => c.x), corners.Min(c => c.y));
                var max = new Vector2(corners.Max(c => c.x), corners.Max(c => c.y));
                return new Bounds((min + max) / 2, max - min);
            }
        }

        // In world space, going round the box.
        internal Vector2[] Corners()
        {
            var half = size / 2;
            return new[] { new Vector2(-half.x, -half.y), new Vector2(half.x, -half.y), half, new Vector2(-half.x, half.y) }
                .Select(c => (Vector2)transform.TransformPoint(c + offset)).ToArray();
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal Vector2 center => transform.TransformPoint(offset);

        internal float worldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));

        public override Bounds bounds => new Bounds(center, Vector2.one * (2 * worldRadius));
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> s_IgnoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();

        // The project's layer collision matrix.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            s_IgnoredLayers.Add((layer1, layer2));
            s_IgnoredLayers.Add((layer2, layer1));
        }

        // The nearest collider on the mask along the ray; a ray that starts inside one hits it at once.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var unit = direction.normalized;
            var hit = new RaycastHit2D();
            foreach (var collider in Colliders(layerMask))
            {
                var t = Along(collider, origin, unit);
                if (t >= 0 && t <= distance && (hit.collider is null || t < hit.distance))
                {
                    hit = new RaycastHit2D { collider = collider, point = origin + unit * t, distance = t };
                }
            }
            return hit;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => TouchesCircle(c, point, radius)).ToArray();

        // Tells both sides of each pair that began to touch since the last frame; one of them must have a body.
        internal static void Contacts()
        {
            var colliders = Colliders(~0);
            var bounds = colliders.Select(c => c.bounds).ToList();
            var bodies = colliders.Select(c => c.GetComponent<Rigidbody2D>() != null).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(bodies[i] || bodies[j]) || a.gameObject == b.gameObject || !bounds[i].Intersects(bounds[j]) ||
                        s_IgnoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)) || !Touches(a, b))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    // A script may have switched either side off since.
                    if (s_Contacts.Contains((a, b)) || !Engine.Live(a) || !Engine.Live(b)) continue;
                    a.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, collider = b });
                    b.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, collider = a });
                }
            }
            s_Contacts = touching;
        }

        static List<Collider2D> Colliders(int layerMask) => Engine.objects
            .Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        static bool Touches(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D circle) return TouchesCircle(b, circle.center, circle.worldRadius);
            if (b is CircleCollider2D other) return TouchesCircle(a, other.center, other.worldRadius);
            var p = ((BoxCollider2D)a).Corners();
            var q = ((BoxCollider2D)b).Corners();
            return !Apart(p, q) && !Apart(q, p);
        }

        static bool TouchesCircle(Collider2D c, Vector2 center, float radius)
        {
            if (c is CircleCollider2D circle) return Vector2.Distance(circle.center, center) <= circle.worldRadius + radius;
            var p = ((BoxCollider2D)c).Corners();
            if (Inside(p, center)) return true;
            for (int i = 0; i < 4; i++)
            {
                var edge = p[(i + 1) % 4] - p[i];
                var t = Mathf.Clamp(Vector2.Dot(center - p[i], edge) / Vector2.Dot(edge, edge), 0, 1);
                if (Vector2.Distance(center, p[i] + edge * t) <= radius) return true;
            }
            return false;
        }

        // Whether one of p's edges separates the two boxes.
        static bool Apart(Vector2[] p, Vector2[] q)
        {
            for (int i = 0; i < 4; i++)
            {
                var edge = p[(i + 1) % 4] - p[i];
                var normal = new Vector2(-edge.y, edge.x);
                var onP = p.Select(v => Vector2.Dot(v, normal)).ToList();
                var onQ = q.Select(v => Vector2.Dot(v, normal)).ToList();
                if (onP.Max() < onQ.Min() || onQ.Max() < onP.Min()) return true;
            }
            return false;
        }

        // The point is on the same side of every edge, whichever way the corners go round.
        static bool Inside(Vector2[] p, Vector2 point)
        {
            bool left = false, right = false;
            for (int i = 0; i < 4; i++)
            {
                var side = Cross(p[(i + 1) % 4] - p[i], point - p[i]);
                left |= side > 0;
                right |= side < 0;
            }
            return !(left && right);
        }

        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        // How far along the unit direction the ray meets the collider; -1 when it misses.
        static float Along(Collider2D c, Vector2 origin, Vector2 unit)
        {
            if (c is CircleCollider2D circle)
            {
                var f = origin - circle.center;
                var b = Vector2.Dot(f, unit);
                var k = Vector2.Dot(f, f) - circle.worldRadius * circle.worldRadius;
                if (k <= 0) return 0;
                var disc = b * b - k;
                return disc < 0 || b > 0 ? -1 : -b - Mathf.Sqrt(disc);
            }
            var p = ((BoxCollider2D)c).Corners();
            if (Inside(p, origin)) return 0;
            var best = -1f;
            for (int i = 0; i < 4; i++)
            {
                var edge = p[(i + 1) % 4] - p[i];
                var den = Cross(unit, edge);
                if (den == 0) continue;
                var w = p[i] - origin;
                var t = Cross(w, edge) / den;
                var s = Cross(w, unit) / den;
                if (t >= 0 && s >= 0 && s <= 1 && (best < 0 || t < best)) best = t;
            }
            return best;
        }
    }
}
