// A plain stand-in for the Unity engine: boxes, bodies, rays, contacts and agents, as src/,
// example/ and tests/ call them. No physics engine and no navigation mesh.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>
    /// An axis-aligned box centred on its object's position.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// The box ignores the object's scale and rotation, unlike Unity's BoxCollider, whose size
        /// follows the transform's scale and turns with it.
        /// </summary>
        internal float Min(int axis) => transform.position[axis] - size[axis] / 2;
        internal float Max(int axis) => transform.position[axis] + size[axis] / 2;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    /// <summary>
    /// Mass 1; bodies pass through each other.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        Vector3 force;

        public void AddForce(Vector3 force)
        {
            this.force += force;
        }

        /// <summary>
        /// No gravity is added here, unlike Unity, where a new Rigidbody falls because useGravity
        /// starts true.
        /// </summary>
        internal void Move()
        {
            velocity += force * 0.02f;
            force = new Vector3();
            velocity = velocity * Mathf.Clamp01(1 - drag * 0.02f);
            transform.position += velocity * 0.02f;
        }
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>
        /// Every box, trigger or not, that the ray enters within maxDistance, nearest first; boxes
        /// that hold the origin are skipped.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            Vector3 way = direction.normalized;
            foreach (BoxCollider box in Boxes())
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    if (way[axis] == 0)
                    {
                        if (origin[axis] <= box.Min(axis) || origin[axis] >= box.Max(axis))
                        {
                            exit = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float near = (box.Min(axis) - origin[axis]) / way[axis];
                    float far = (box.Max(axis) - origin[axis]) / way[axis];
                    enter = System.Math.Max(enter, System.Math.Min(near, far));
                    exit = System.Math.Min(exit, System.Math.Max(near, far));
                }
                if (enter > 0 && enter <= exit && enter <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = box, distance = enter });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static BoxCollider[] Boxes()
        {
            return Host.Objects.SelectMany(o => o.components.OfType<BoxCollider>()).ToArray();
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            return Enumerable.Range(0, 3).All(i => a.Min(i) < b.Max(i) && b.Min(i) < a.Max(i));
        }

        /// <summary>
        /// Bodies move, then each pair of boxes of two objects, one with a Rigidbody, that begins to
        /// overlap reports a trigger or a collision to both; a trigger pair that parts reports its
        /// exit.
        /// </summary>
        internal static void Step()
        {
            Rigidbody[] bodies = Host.Objects.SelectMany(o => o.components.OfType<Rigidbody>()).ToArray();
            foreach (Rigidbody body in bodies)
            {
                body.Move();
            }
            var withBody = new HashSet<GameObject>(bodies.Select(body => body.gameObject));
            BoxCollider[] boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b) ||
                        (!withBody.Contains(a.gameObject) && !withBody.Contains(b.gameObject)))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        Host.Send(a.gameObject, "OnTriggerEnter", b);
                        Host.Send(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Host.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Host.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            foreach ((BoxCollider a, BoxCollider b) in touching)
            {
                if ((a.isTrigger || b.isTrigger) && !now.Contains((a, b)) && boxes.Contains(a) && boxes.Contains(b))
                {
                    Host.Send(a.gameObject, "OnTriggerExit", b);
                    Host.Send(b.gameObject, "OnTriggerExit", a);
                }
            }
            touching = now;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Moves straight toward its destination: no mesh, no paths.
    /// </summary>
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3? destination;

        /// <summary>
        /// Always gives true, unlike Unity, which gives false when the destination cannot be
        /// requested, for example when the agent is off the navigation mesh.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        /// <summary>
        /// Turns to face its way and halts on arrival.
        /// </summary>
        internal void Move()
        {
            if (isStopped || destination == null)
            {
                return;
            }
            Vector3 way = destination.Value - transform.position;
            way.y = 0;
            float step = speed * Time.deltaTime;
            if (way.sqrMagnitude > 0)
            {
                // The agent turns and reaches full speed at once, unlike Unity's agent, which is
                // held back by its angularSpeed and acceleration.
                transform.rotation = Quaternion.LookRotation(way);
                transform.position += way.magnitude <= step ? way : way.normalized * step;
            }
        }
    }
}
