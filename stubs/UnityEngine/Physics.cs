// A stand-in for the Unity engine (4.x API): plain physics. Colliders are upright boxes in world units
// (rotation and scale left out), the ground is the plane y = 0, and bodies fall without touching
// one another.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Vector3 extent { get { return new Vector3(1, 1, 1); } }
        internal Vector3 min { get { return transform.position - extent / 2; } }
        internal Vector3 max { get { return transform.position + extent / 2; } }

        internal bool Contains(Vector3 p)
        {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        internal bool Overlaps(Collider o)
        {
            return min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
        }

        // Keeps the box's bottom on the ground plane; true when it stands there.
        internal static bool Ground(Transform t)
        {
            Collider c = t.gameObject.collider;
            float bottom = t.position.y - (c ? c.extent.y / 2 : 0);
            if (bottom > 0.001f) return false;
            t.position = new Vector3(t.position.x, t.position.y - bottom, t.position.z);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 extent { get { return size; } }
    }

    public class CharacterController : Collider
    {
        public float height = 2, radius = 0.5f;
        public bool isGrounded { get; private set; }

        internal override Vector3 extent { get { return new Vector3(radius * 2, height, radius * 2); } }

        public void Move(Vector3 motion)
        {
            transform.position += motion;
            isGrounded = Ground(transform);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force) { velocity += force / mass * Time.deltaTime; }

        internal void Fall()
        {
            if (isKinematic) return;
            // Gravity is a fixed 9.81 downward, whereas Unity reads it from Physics.gravity.
            velocity.y -= 9.81f * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
            if (Collider.Ground(transform)) velocity = Vector3.zero;
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static (int, int) Pair(Collider a, Collider b)
        {
            int i = a.GetInstanceID(), j = b.GetInstanceID();
            return i < j ? (i, j) : (j, i);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            float nearest = distance;
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (c.Contains(ray.origin)) continue;
                float enter = 0, exit = nearest;
                Vector3 lo = c.min, hi = c.max;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] l = { lo.x, lo.y, lo.z }, h = { hi.x, hi.y, hi.z };
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (o[i] < l[i] || o[i] > h[i]) enter = float.MaxValue;
                        continue;
                    }
                    float t1 = (l[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > exit || enter > nearest) continue;
                nearest = enter;
                hit.collider = c;
            }
            return hit.collider != null;
        }

        public static void IgnoreCollision(Collider a, Collider b)
        {
            if (ignored.Add(Pair(a, b))) Engine.Write(a.name + " no longer collides with " + b.name);
        }

        public static bool GetIgnoreCollision(Collider a, Collider b) { return ignored.Contains(Pair(a, b)); }

        internal static void Step()
        {
            foreach (Rigidbody body in Engine.Live<Rigidbody>()) body.Fall();

            List<Collider> all = Engine.Live<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j]))
                        now.Add((all[i], all[j]));
            foreach (var pair in now) Touch(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2) Touch(pair, "OnTriggerExit");
            touching = now;
        }

        static void Touch((Collider, Collider) pair, string message)
        {
            Engine.SendToObject(pair.Item1.gameObject, message, pair.Item2);
            Engine.SendToObject(pair.Item2.gameObject, message, pair.Item1);
        }
    }
}
