// Stand-in for the Unity engine's physics: box and sphere colliders, rigidbodies moved in the fixed
// step, trigger enter messages on both sides, and raycasts against enabled colliders by layer mask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        // World-space box that holds the collider (rotation ignored apart from swapping x and z).
        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.zero); } }

        internal bool Live
        {
            get
            {
                if (!enabled || destroyed || !go.activeInHierarchy) return false;
                Rigidbody rb = go.rigidbody;
                return rb == null || rb.detectCollisions;
            }
        }

        internal virtual bool Intersect(Ray ray, out float distance)
        {
            Bounds b = bounds;
            Vector3 min = b.min, max = b.max, o = ray.origin, d = ray.direction;
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-8f) { if (oi < lo || oi > hi) { distance = 0; return false; } continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { distance = 0; return false; }
            }
            // A ray that starts inside the box hits here at distance 0, whereas Unity does not
            // report a collider the ray begins inside.
            distance = tmin;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                Vector3 r = transform.rotation * s;
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(r.x), Math.Abs(r.y), Math.Abs(r.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        public override Bounds bounds
        {
            get { float r = WorldRadius * 2; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r)); }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool detectCollisions = true;

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }

    public static class Physics
    {
        static HashSet<long> touching = new HashSet<long>();

        static IEnumerable<Collider> Colliders()
        {
            foreach (Component c in Engine.all.ToArray())
                if (c is Collider && ((Collider)c).Live) yield return (Collider)c;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            float best = distance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.go.layer)) == 0) continue;
                float d;
                if (c.Intersect(ray, out d) && d <= best)
                {
                    best = d;
                    found = true;
                    hit.collider = c;
                    hit.distance = d;
                    hit.point = ray.GetPoint(d);
                }
            }
            return found;
        }

        /// <summary>
        /// Here the default mask is every layer, while Unity's default leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, ~0); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        // Moves the non-kinematic rigidbodies, then sends OnTriggerEnter to both sides of each new overlap
        // where one side is a trigger and one side has a rigidbody, as Unity does.
        internal static void Step(float dt)
        {
            foreach (Component c in Engine.all.ToArray())
            {
                Rigidbody rb = c as Rigidbody;
                if (rb != null && !rb.destroyed && !rb.isKinematic && rb.go.activeInHierarchy)
                    rb.transform.position += rb.velocity * dt;
            }
            List<Collider> list = new List<Collider>(Colliders());
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> enter = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    Collider a = list[i], b = list[j];
                    if (a.go == b.go || !(a.isTrigger || b.isTrigger)) continue;
                    if (a.go.rigidbody == null && b.go.rigidbody == null) continue;
                    if (!Overlap(a.bounds, b.bounds)) continue;
                    long key = Math.Min(a.id, b.id) * 1000000007L + Math.Max(a.id, b.id);
                    now.Add(key);
                    if (!touching.Contains(key)) enter.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            // Only entering pairs raise messages here, and pairs that stop overlapping just drop
            // out; Unity also sends OnTriggerStay and OnTriggerExit.
            touching = now;
            foreach (KeyValuePair<Collider, Collider> p in enter)
            {
                if (!p.Key.Live || !p.Value.Live) continue;
                p.Key.go.SendMessage("OnTriggerEnter", p.Value, SendMessageOptions.DontRequireReceiver);
                if (p.Key.Live && p.Value.Live)
                    p.Value.go.SendMessage("OnTriggerEnter", p.Key, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
