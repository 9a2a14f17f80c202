// Stand-in for UnityEngine physics queries and triggers: Collider, SphereCollider, BoxCollider, Ray,
// RaycastHit and Physics (Raycast; trigger enter/exit between overlapping colliders each frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_ColliderEnabled = true;

        public bool enabled
        {
            get { return m_ColliderEnabled; }
            set { m_ColliderEnabled = value; }
        }

        public bool isTrigger;

        // Usable by queries and triggers: enabled, on an active object in the scene.
        internal bool IsLive
        {
            get { return m_ColliderEnabled && !m_Destroyed && !ReferenceEquals(m_GameObject, null) && m_GameObject.activeInHierarchy; }
        }

        // Ray entry distance along a unit direction, or -1 (a ray starting inside does not hit).
        internal virtual float RayEntry(Vector3 origin, Vector3 dir, out Vector3 normal)
        {
            // A collider type that does not override this is never hit by Raycast here. Only the
            // sphere and box overrides give a distance.
            normal = Vector3.zero;
            return -1f;
        }
    }

    /// <summary>A sphere of radius (times the largest scale axis) around center (local).</summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override float RayEntry(Vector3 origin, Vector3 dir, out Vector3 normal)
        {
            normal = Vector3.zero;
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            Vector3 oc = origin - c;
            float b = Vector3.Dot(oc, dir);
            float cc = oc.sqrMagnitude - r * r;
            if (cc <= 0f) return -1f;
            float disc = b * b - cc;
            if (b > 0f || disc < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(disc);
            normal = (origin + dir * t - c).normalized;
            return t;
        }
    }

    /// <summary>A box of size (local, scaled by the object) around center (local), turned with the object.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal Vector3 WorldHalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            }
        }

        internal override float RayEntry(Vector3 origin, Vector3 dir, out Vector3 normal)
        {
            normal = Vector3.zero;
            Quaternion rot = transform.rotation;
            Quaternion inv = Quaternion.Inverse(rot);
            Vector3 o = inv * (origin - WorldCenter);
            Vector3 d = inv * dir;
            Vector3 h = WorldHalfExtents;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-9f)
                {
                    if (o[i] < -h[i] || o[i] > h[i]) return -1f;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i];
                float t2 = (h[i] - o[i]) / d[i];
                float s = -1f;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                    s = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                    sign = s;
                }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return -1f;
            }
            if (tMin < 0f || axis < 0) return -1f;
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            normal = rot * n;
            return tMin;
        }
    }

    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
        }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public float distance { get { return m_Distance; } }
        /// <summary>
        /// This is always the collider's own transform. Unity returns the transform of the attached
        /// Rigidbody when the collider has one.
        /// </summary>
        public Transform transform { get { return ReferenceEquals(m_Collider, null) ? null : m_Collider.transform; } }
    }

    public static class Physics
    {
        private const int IgnoreRaycastLayer = 2;

        private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        /// <summary>The nearest enabled collider (triggers included) on an active object that the ray enters
        /// within maxDistance; objects on layer 2 (Ignore Raycast) are skipped.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders())
            {
                if (c.m_GameObject.m_Layer == IgnoreRaycastLayer) continue;
                Vector3 n;
                float t = c.RayEntry(ray.origin, ray.direction, out n);
                if (t < 0f || t > maxDistance || t >= best) continue;
                best = t;
                hitInfo.m_Collider = c;
                hitInfo.m_Distance = t;
                hitInfo.m_Point = ray.origin + ray.direction * t;
                hitInfo.m_Normal = n;
            }
            return !ReferenceEquals(hitInfo.m_Collider, null);
        }

        private static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Component c in World.LiveComponents(typeof(Collider), false))
            {
                Collider col = (Collider)c;
                if (col.IsLive) list.Add(col);
            }
            return list;
        }

        /// <summary>After LateUpdate: OnTriggerEnter / OnTriggerExit(Collider other) on the scripts of both objects
        /// of each pair that starts / stops overlapping, where at least one is a trigger. Colliders on the same
        /// object, or one under the other, make no pair. A collider disabled, deactivated or destroyed leaves its
        /// pairs without OnTriggerExit.</summary>
        internal static void SimulateTriggers()
        {
            // No Rigidbody is needed here, whereas Unity sends trigger messages only when at least
            // one of the two objects has a Rigidbody. OnTriggerStay is never sent, while Unity
            // sends it on each physics step that the pair stays overlapping.
            List<Collider> cols = LiveColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ReferenceEquals(a.m_GameObject, b.m_GameObject)) continue;
                    if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
                    if (!Overlap(a, b)) continue;
                    (Collider, Collider) key = a.m_InstanceId < b.m_InstanceId ? (a, b) : (b, a);
                    now.Add(key);
                    if (!s_Touching.Contains(key)) entered.Add(key);
                }
            }
            List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
            foreach ((Collider, Collider) key in s_Touching)
            {
                if (!now.Contains(key) && key.Item1.IsLive && key.Item2.IsLive) exited.Add(key);
            }
            s_Touching = now;
            foreach ((Collider a, Collider b) in entered)
            {
                Send(a, b, true);
            }
            foreach ((Collider a, Collider b) in exited)
            {
                Send(a, b, false);
            }
        }

        private static void Send(Collider a, Collider b, bool enter)
        {
            if (a.m_Destroyed || b.m_Destroyed) return;
            World.SendTriggerMessage(a.m_GameObject, enter, b);
            if (a.m_Destroyed || b.m_Destroyed) return;
            World.SendTriggerMessage(b.m_GameObject, enter, a);
        }

        internal static void Reset()
        {
            s_Touching = new HashSet<(Collider, Collider)>();
        }

        private static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
            BoxCollider ba = a as BoxCollider, bb = b as BoxCollider;
            if (sa != null && sb != null)
            {
                float r = sa.WorldRadius + sb.WorldRadius;
                return (sa.WorldCenter - sb.WorldCenter).sqrMagnitude < r * r;
            }
            if (sa != null && bb != null) return SphereBox(sa, bb);
            if (ba != null && sb != null) return SphereBox(sb, ba);
            if (ba != null && bb != null) return BoxBox(ba, bb);
            // A pair that includes a collider other than a sphere or a box never counts as
            // overlapping here. Unity tests every collider shape.
            return false;
        }

        private static bool SphereBox(SphereCollider s, BoxCollider b)
        {
            Vector3 p = Quaternion.Inverse(b.transform.rotation) * (s.WorldCenter - b.WorldCenter);
            Vector3 h = b.WorldHalfExtents;
            Vector3 q = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
            float r = s.WorldRadius;
            return (p - q).sqrMagnitude < r * r;
        }

        // Separating axis test of two turned boxes.
        private static bool BoxBox(BoxCollider a, BoxCollider b)
        {
            Quaternion ra = a.transform.rotation, rb = b.transform.rotation;
            Vector3[] ax = { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward };
            Vector3[] bx = { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            Vector3 ha = a.WorldHalfExtents, hb = b.WorldHalfExtents;
            Vector3 d = b.WorldCenter - a.WorldCenter;
            List<Vector3> axes = new List<Vector3>(15);
            axes.AddRange(ax);
            axes.AddRange(bx);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Vector3 c = Vector3.Cross(ax[i], bx[j]);
                    if (c.sqrMagnitude > 1E-10f) axes.Add(c.normalized);
                }
            }
            foreach (Vector3 l in axes)
            {
                float pa = ha.x * Math.Abs(Vector3.Dot(ax[0], l)) + ha.y * Math.Abs(Vector3.Dot(ax[1], l)) + ha.z * Math.Abs(Vector3.Dot(ax[2], l));
                float pb = hb.x * Math.Abs(Vector3.Dot(bx[0], l)) + hb.y * Math.Abs(Vector3.Dot(bx[1], l)) + hb.z * Math.Abs(Vector3.Dot(bx[2], l));
                if (Math.Abs(Vector3.Dot(d, l)) >= pa + pb) return false;
            }
            return true;
        }
    }
}
