// Stand-in for the Unity engine, not the engine itself: plain physics (bodies that move by their
// velocity, box colliders, triggers and raycasts) and a NavMeshAgent that only points the way.
// Own code, written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        internal Vector3 acceleration;

        public void AddForce(Vector3 force, ForceMode mode) => acceleration += force;
    }

    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
    }

    /// <summary>Axis-aligned at the object's position, whatever its rotation.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;

        internal bool Holds(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        internal bool Overlaps(BoxCollider o) =>
            min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y && min.z <= o.max.z && o.min.z <= max.z;
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static BoxCollider[] Colliders() => Engine.components.OfType<BoxCollider>().Where(c => c.gameObject.activeInHierarchy).ToArray();

        /// <summary>The nearest collider on a layer of the mask, leaving out those that hold the origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            foreach (BoxCollider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Holds(origin)) continue;
                float near = 0, far = maxDistance;
                for (int k = 0; k < 3 && near <= far; k++)
                {
                    if (Mathf.Abs(dir[k]) < 1e-6f)
                    {
                        if (origin[k] < c.min[k] || origin[k] > c.max[k]) near = far + 1;
                        continue;
                    }
                    float t1 = (c.min[k] - origin[k]) / dir[k], t2 = (c.max[k] - origin[k]) / dir[k];
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Moves each dynamic body by gravity, its forces and its velocity, then sends OnTriggerEnter
        /// to every MonoBehaviour of both objects for each pair that starts to overlap, where one is
        /// a trigger and either has a Rigidbody on itself or a parent.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody r in Engine.components.OfType<Rigidbody>().ToArray())
            {
                if (!r.isKinematic && r.gameObject.activeInHierarchy)
                {
                    r.velocity += ((r.useGravity ? gravity : Vector3.zero) + r.acceleration) * dt;
                    r.transform.position += r.velocity * dt;
                }
                r.acceleration = Vector3.zero;
            }
            BoxCollider[] live = Colliders();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    BoxCollider a = live[i], b = live[j];
                    if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    if (a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Tell(a, b);
                    Tell(b, a);
                }
            touching = now;
        }

        static void Tell(Collider self, Collider other)
        {
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Engine.Send(m, "OnTriggerEnter", other);
        }
    }

    /// <summary>Finds no path around anything and does not move: it points level at its destination.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public Vector3 desiredVelocity
        {
            get
            {
                Vector3 way = destination - transform.position;
                way.y = 0;
                return way.magnitude <= stoppingDistance ? Vector3.zero : way.normalized * speed;
            }
        }
    }
}
