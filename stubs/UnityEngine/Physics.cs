// Stand-in for the Unity engine (not Unity itself): plain physics on a flat ground at y = 0.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        internal Vector3 force;

        public float mass = 1;
        public float drag;
        public bool freezeRotation;
        public Vector3 velocity;

        /// <summary>The force acts at the body's centre: the stand-in turns nothing.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            this.force += force;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Vector3 Centre { get { return transform.position; } }
        internal virtual Vector3 HalfSize { get { return Vector3.zero; } }

        internal bool Overlaps(Collider other)
        {
            Vector3 gap = Centre - other.Centre, reach = HalfSize + other.HalfSize;
            return Math.Abs(gap.x) <= reach.x && Math.Abs(gap.y) <= reach.y && Math.Abs(gap.z) <= reach.z;
        }
    }

    /// <summary>An axis-aligned box: rotation is not applied.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Centre { get { return transform.TransformPoint(center); } }
        internal override Vector3 HalfSize { get { return size / 2; } }
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float suspensionDistance = 0.1f;
        public float steerAngle;

        /// <summary>Turns per minute of a wheel rolling at the speed of the body it is on.</summary>
        public float rpm
        {
            get
            {
                Rigidbody body = transform.root.rigidbody;
                return body ? body.velocity.magnitude / (2 * (float)Math.PI * radius) * 60 : 0;
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
    }

    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask layerMask) { return layerMask.mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { mask = mask }; }
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Collider thisCollider, Collider otherCollider)
        {
            this.point = point;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
        }

        public Vector3 point { get; }
        public Collider thisCollider { get; }
        public Collider otherCollider { get; }
    }

    /// <summary>The stand-in's physics does not make collisions; a host hands them in.</summary>
    public class Collision
    {
        public Collision(params ContactPoint[] contacts)
        {
            this.contacts = contacts;
        }

        public ContactPoint[] contacts { get; }
    }

    public static class Physics
    {
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Hits the ground plane y = 0, the only surface there is.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 unit = direction.normalized;
            if (origin.y < 0 || unit.y >= 0 || origin.y / -unit.y > maxDistance)
                return false;
            hitInfo.distance = origin.y / -unit.y;
            hitInfo.point = origin + unit * hitInfo.distance;
            return true;
        }

        /// <summary>The ground is on every layer.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance);
        }

        internal static void Reset()
        {
            touching.Clear();
        }

        /// <summary>Moves the bodies by their forces and drag, then reports trigger overlaps.</summary>
        internal static void Step(float step)
        {
            List<Component> all = Host.objects.Where(o => o).SelectMany(o => o.components).ToList();
            foreach (Rigidbody body in all.OfType<Rigidbody>())
            {
                // No gravity is applied in this stub, unlike Unity, where useGravity is on by
                // default.
                body.velocity = (body.velocity + body.force / body.mass * step) * Mathf.Clamp01(1 - body.drag * step);
                body.force = Vector3.zero;
                Vector3 position = body.transform.position + body.velocity * step;
                if (position.y < 0)
                {
                    position.y = 0;
                    body.velocity.y = Math.Max(body.velocity.y, 0);
                }
                body.transform.position = position;
            }
            List<Collider> colliders = all.OfType<Collider>().ToList();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => !c.isTrigger && c.gameObject != trigger.gameObject))
                {
                    if (trigger.Overlaps(other))
                    {
                        touching.Add((trigger, other));
                        // A first overlap sends OnTriggerStay, with no OnTriggerEnter, only to the
                        // trigger's object, and no Rigidbody is needed; Unity sends OnTriggerEnter
                        // first, messages both objects and requires a Rigidbody.
                        Host.Send(trigger.gameObject, "OnTriggerStay", other);
                    }
                    else if (touching.Remove((trigger, other)))
                    {
                        Host.Send(trigger.gameObject, "OnTriggerExit", other);
                    }
                }
            }
            touching.RemoveWhere(pair => !pair.Item1 || !pair.Item2);
        }
    }
}
