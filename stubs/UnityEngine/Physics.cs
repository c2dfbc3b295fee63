// Stand-in for UnityEngine.Physics: colliders are axis-aligned boxes; after each FixedUpdate,
// overlaps that involve a Rigidbody raise OnTriggerEnter/Stay/Exit (when either side is a trigger)
// or OnCollisionEnter/Stay/Exit on the scripts of both objects. Bodies are not moved.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        private static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

        private static List<Collider> Colliders()
        {
            return PlayerLoop.SceneObjects()
                .Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Collider>())
                .Where(c => c.enabledValue && !c.destroyed)
                .ToList();
        }

        /// <summary>
        /// True when the segment meets a collider that does not hold the origin, as in Unity.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
        {
            Vector3 end = origin + direction / direction.magnitude * distance;

            // Every collider is tested whatever its layer, unlike Unity, whose overload without a
            // mask leaves out the Ignore Raycast layer.
            return Colliders().Any(c => Hits(c.bounds, origin, end));
        }

        private static bool Hits(Bounds b, Vector3 from, Vector3 to)
        {
            float enter = 0, exit = 1;
            float[] o = { from.x, from.y, from.z }, d = { to.x - from.x, to.y - from.y, to.z - from.z };
            float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
            bool inside = true;

            for (int i = 0; i < 3; i++)
            {
                inside &= o[i] >= min[i] && o[i] <= max[i];

                if (d[i] == 0)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }

                    continue;
                }

                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];

                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }

            return !inside && enter <= exit;
        }

        internal static void Simulate()
        {
            List<Collider> all = Colliders();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();

            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];

                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()) && a.bounds.Intersects(b.bounds))
                    {
                        now.Add(Tuple.Create(a, b));
                    }
                }
            }

            foreach (Tuple<Collider, Collider> pair in now)
            {
                Report(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            }

            foreach (Tuple<Collider, Collider> pair in contacts.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
            {
                Report(pair, "Exit");
            }

            contacts = now;
        }

        private static void Report(Tuple<Collider, Collider> pair, string phase)
        {
            bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;

            Send(pair.Item1.gameObject, pair.Item2, trigger, phase);
            Send(pair.Item2.gameObject, pair.Item1, trigger, phase);
        }

        private static void Send(GameObject receiver, Collider other, bool trigger, string phase)
        {
            object argument = trigger ? (object)other : new Collision(other);

            foreach (MonoBehaviour mb in receiver.components.OfType<MonoBehaviour>().ToList())
            {
                // Disabled scripts are skipped here, unlike Unity, which sends trigger and
                // collision messages to disabled scripts as well.
                if (!mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy)
                {
                    Messages.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, argument);
                }
            }
        }

        internal static void Reset()
        {
            contacts.Clear();
        }
    }
}
