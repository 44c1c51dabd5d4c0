// Stand-in for UnityEngine's 2D physics queries and colliders (Unity engine, not available here):
// CircleCollider2D in world space (position and scale of its transform), Physics2D.OverlapCircleAll /
// RaycastAll, RaycastHit2D.
// The frame step sends OnTriggerEnter2D when two colliders start to overlap (see Engine.Triggers).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset = Vector2.zero;

        internal bool InScene
        {
            get { return !destroyed && enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 p = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
                return new Vector2(p.x, p.y);
            }
        }

        internal static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

        internal abstract bool OverlapsCircle(Vector2 c, float r);
        internal abstract bool Overlaps(Collider2D other);
        // distance along the (normalized) ray to the first contact, or -1
        internal abstract float RayEntry(Vector2 origin, Vector2 dir, out Vector2 normal);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        internal override bool OverlapsCircle(Vector2 c, float r)
        {
            Vector2 d = WorldCenter - c;
            float rr = WorldRadius + r;
            return Dot(d, d) < rr * rr || (r == 0f && Dot(d, d) <= rr * rr);
        }

        internal override bool Overlaps(Collider2D other)
        {
            return other.OverlapsCircle(WorldCenter, WorldRadius);
        }

        internal override float RayEntry(Vector2 origin, Vector2 dir, out Vector2 normal)
        {
            Vector2 c = WorldCenter;
            float r = WorldRadius;
            Vector2 m = origin - c;
            float b = Dot(m, dir), cc = Dot(m, m) - r * r;
            normal = new Vector2(-dir.x, -dir.y);
            if (cc <= 0f) return 0f;
            if (b > 0f) return -1f;
            float disc = b * b - cc;
            if (disc < 0f) return -1f;
            float t = -b - Mathf.Sqrt(disc);
            Vector2 p = origin + dir * t - c;
            float len = Mathf.Sqrt(Dot(p, p));
            if (len > 1e-6f) normal = new Vector2(p.x / len, p.y / len);
            return t;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        static List<Collider2D> Colliders(int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.Scene())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << (go.layer & 31))) == 0) continue;
                foreach (Component c in go.components)
                {
                    Collider2D col = c as Collider2D;
                    if (col != null && col.InScene) list.Add(col);
                }
            }
            return list;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).FindAll(c => c.OverlapsCircle(point, radius)).ToArray();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            float len = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (len < 1e-9f) return hits.ToArray();
            Vector2 dir = new Vector2(direction.x / len, direction.y / len);
            foreach (Collider2D c in Colliders(layerMask))
            {
                Vector2 normal;
                float t = c.RayEntry(origin, dir, out normal);
                if (t < 0f || t > distance) continue;
                hits.Add(new RaycastHit2D
                {
                    collider = c,
                    point = origin + dir * t,
                    normal = normal,
                    distance = t
                });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}
