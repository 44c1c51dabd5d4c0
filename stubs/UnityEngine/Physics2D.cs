// Stand-in for UnityEngine's 2D physics queries and colliders (Unity engine, not available here):
// CircleCollider2D and BoxCollider2D shapes in world space (position, rotation and scale of their
// transform), Physics2D.OverlapCircleAll / RaycastAll, RaycastHit2D.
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

        internal void Axes(out Vector2 ax, out Vector2 ay)
        {
            Vector3 r = transform.rotation * Vector3.right, u = transform.rotation * Vector3.up;
            ax = Norm(new Vector2(r.x, r.y), new Vector2(1f, 0f));
            ay = Norm(new Vector2(u.x, u.y), new Vector2(0f, 1f));
        }

        static Vector2 Norm(Vector2 v, Vector2 fallback)
        {
            float m = Mathf.Sqrt(v.x * v.x + v.y * v.y);
            return m < 1e-6f ? fallback : new Vector2(v.x / m, v.y / m);
        }

        internal static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

        internal abstract bool OverlapsCircle(Vector2 c, float r);
        internal abstract bool Overlaps(Collider2D other);
        // distance along the (normalized) ray to the first contact, or -1
        internal abstract float RayEntry(Vector2 origin, Vector2 dir, out Vector2 normal);

        internal abstract Vector2 Extents();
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

        internal override Vector2 Extents() { float r = WorldRadius; return new Vector2(r, r); }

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

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 Half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(size.x * 0.5f * Mathf.Abs(s.x), size.y * 0.5f * Mathf.Abs(s.y));
            }
        }

        internal override Vector2 Extents()
        {
            Vector2 ax, ay;
            Axes(out ax, out ay);
            Vector2 h = Half;
            return new Vector2(h.x * Mathf.Abs(ax.x) + h.y * Mathf.Abs(ay.x), h.x * Mathf.Abs(ax.y) + h.y * Mathf.Abs(ay.y));
        }

        internal override bool OverlapsCircle(Vector2 c, float r)
        {
            Vector2 ax, ay;
            Axes(out ax, out ay);
            Vector2 h = Half, d = c - WorldCenter;
            float lx = Mathf.Clamp(Dot(d, ax), -h.x, h.x), ly = Mathf.Clamp(Dot(d, ay), -h.y, h.y);
            float ex = Dot(d, ax) - lx, ey = Dot(d, ay) - ly;
            float dist2 = ex * ex + ey * ey;
            return r == 0f ? dist2 == 0f : dist2 < r * r;
        }

        internal override bool Overlaps(Collider2D other)
        {
            BoxCollider2D box = other as BoxCollider2D;
            if (box == null) return other.Overlaps(this);
            Vector2 ax1, ay1, ax2, ay2;
            Axes(out ax1, out ay1);
            box.Axes(out ax2, out ay2);
            Vector2 h1 = Half, h2 = box.Half, d = box.WorldCenter - WorldCenter;
            foreach (Vector2 a in new[] { ax1, ay1, ax2, ay2 })
            {
                float r1 = h1.x * Mathf.Abs(Dot(ax1, a)) + h1.y * Mathf.Abs(Dot(ay1, a));
                float r2 = h2.x * Mathf.Abs(Dot(ax2, a)) + h2.y * Mathf.Abs(Dot(ay2, a));
                if (Mathf.Abs(Dot(d, a)) >= r1 + r2) return false;
            }
            return true;
        }

        internal override float RayEntry(Vector2 origin, Vector2 dir, out Vector2 normal)
        {
            Vector2 ax, ay;
            Axes(out ax, out ay);
            Vector2 h = Half, m = origin - WorldCenter;
            float[] o = { Dot(m, ax), Dot(m, ay) }, dd = { Dot(dir, ax), Dot(dir, ay) }, hh = { h.x, h.y };
            Vector2[] axes = { ax, ay };
            float tmin = 0f, tmax = float.MaxValue;
            int hitAxis = -1;
            float hitSign = 0f;
            normal = new Vector2(-dir.x, -dir.y);
            for (int i = 0; i < 2; i++)
            {
                if (Mathf.Abs(dd[i]) < 1e-9f)
                {
                    if (o[i] < -hh[i] || o[i] > hh[i]) return -1f;
                    continue;
                }
                float t1 = (-hh[i] - o[i]) / dd[i], t2 = (hh[i] - o[i]) / dd[i];
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tmin) { tmin = t1; hitAxis = i; hitSign = sign; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return -1f;
            }
            if (hitAxis >= 0) normal = axes[hitAxis] * hitSign;
            return tmin;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        public static bool queriesHitTriggers = true;

        static List<Collider2D> Colliders(int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.Scene())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << (go.layer & 31))) == 0) continue;
                foreach (Component c in go.components)
                {
                    Collider2D col = c as Collider2D;
                    if (col != null && col.InScene && (queriesHitTriggers || !col.isTrigger)) list.Add(col);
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
                    distance = t,
                    fraction = float.IsInfinity(distance) ? 0f : (distance > 0f ? t / distance : 0f)
                });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}
