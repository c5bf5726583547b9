// Stand-in for UnityEngine's physics: Rigidbody, SphereCollider, BoxCollider, ray and sweep
// queries, and a plain fixed step (gravity, velocity, trigger enter/exit, solid contacts that
// reflect the velocity). Not the engine's solver: spheres against spheres and oriented boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1
    }

    public struct RaycastHit
    {
        private Collider hitCollider;

        internal RaycastHit(Collider collider, Vector3 point, float distance) : this()
        {
            hitCollider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider collider { get { return hitCollider; } }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public class Collision
    {
        internal Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; private set; }
    }

    public abstract class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform current = transform; current != null; current = current.parent)
                {
                    Rigidbody body = current.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>Where the line o + d*t enters and leaves the shape grown by inflate.</summary>
        internal abstract bool Cast(Vector3 origin, Vector3 direction, float inflate, out float enter, out float exit);

        /// <summary>The nearest point of the surface, and whether the point is inside.</summary>
        internal abstract Vector3 ClosestSurfacePoint(Vector3 point, out bool inside);
    }

    public class SphereCollider : Collider
    {
        [SerializeField]
        private float m_Radius = 0.5f;
        [SerializeField]
        private Vector3 m_Center = Vector3.zero;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal Vector3 WorldCenter { get { return transform.TransformPoint(m_Center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return m_Radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            }
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, float inflate, out float enter, out float exit)
        {
            Vector3 offset = origin - WorldCenter;
            float reach = WorldRadius + inflate;
            float a = Vector3.Dot(direction, direction);
            float b = Vector3.Dot(offset, direction);
            float c = Vector3.Dot(offset, offset) - reach * reach;
            enter = float.NegativeInfinity;
            exit = float.PositiveInfinity;
            if (a < 1e-12f)
            {
                return c <= 0f;
            }
            float discriminant = b * b - a * c;
            if (discriminant < 0f)
            {
                return false;
            }
            float root = (float)Math.Sqrt(discriminant);
            enter = (-b - root) / a;
            exit = (-b + root) / a;
            return true;
        }

        internal override Vector3 ClosestSurfacePoint(Vector3 point, out bool inside)
        {
            Vector3 offset = point - WorldCenter;
            inside = offset.magnitude < WorldRadius;
            Vector3 outward = offset.magnitude > 1e-5f ? offset.normalized : Vector3.up;
            return WorldCenter + outward * WorldRadius;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Size = Vector3.one;
        [SerializeField]
        private Vector3 m_Center = Vector3.zero;

        // Half extents in world units along the box's own axes.
        private float[] HalfExtents(float inflate)
        {
            Vector3 half = Vector3.Scale(m_Size, transform.lossyScale) * 0.5f;
            return new[] { Math.Abs(half.x) + inflate, Math.Abs(half.y) + inflate, Math.Abs(half.z) + inflate };
        }

        private float[] ToBox(Vector3 vector, bool isPoint)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (isPoint ? vector - transform.TransformPoint(m_Center) : vector);
            return new[] { local.x, local.y, local.z };
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, float inflate, out float enter, out float exit)
        {
            float[] half = HalfExtents(inflate);
            float[] o = ToBox(origin, true);
            float[] d = ToBox(direction, false);
            enter = float.NegativeInfinity;
            exit = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-9f)
                {
                    if (Math.Abs(o[axis]) > half[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float near = (-half[axis] - o[axis]) / d[axis];
                float far = (half[axis] - o[axis]) / d[axis];
                enter = Math.Max(enter, Math.Min(near, far));
                exit = Math.Min(exit, Math.Max(near, far));
            }
            return enter <= exit;
        }

        internal override Vector3 ClosestSurfacePoint(Vector3 point, out bool inside)
        {
            float[] half = HalfExtents(0f);
            float[] p = ToBox(point, true);
            float[] q = new float[3];
            inside = true;
            for (int axis = 0; axis < 3; axis++)
            {
                q[axis] = Mathf.Clamp(p[axis], -half[axis], half[axis]);
                inside &= q[axis] == p[axis];
            }
            if (inside)
            {
                int nearest = Enumerable.Range(0, 3).OrderBy(axis => half[axis] - Math.Abs(p[axis])).First();
                q[nearest] = p[nearest] < 0f ? -half[nearest] : half[nearest];
            }
            return transform.TransformPoint(m_Center) + transform.rotation * new Vector3(q[0], q[1], q[2]);
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField]
        private bool m_IsKinematic;
        [SerializeField]
        private bool m_UseGravity = true;

        public Vector3 velocity { get; set; }

        // A kinematic body is moved by its transform only, so it keeps no velocity.
        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set
            {
                m_IsKinematic = value;
                if (value)
                {
                    velocity = Vector3.zero;
                }
            }
        }

        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }

        // The mass is 1: an impulse changes the velocity by itself.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }

        /// <summary>Sweeps this body's sphere colliders; colliders touched at the start are hit at distance 0.</summary>
        public RaycastHit[] SweepTestAll(Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            List<Collider> colliders = Physics.ActiveColliders();
            // Only the sphere colliders of this body are swept in this stub; Unity sweeps the
            // body's other collider shapes too, box colliders included.
            foreach (SphereCollider sphere in colliders.OfType<SphereCollider>().Where(own => own.attachedRigidbody == this))
            {
                Vector3 start = sphere.WorldCenter;
                foreach (Collider other in colliders.Where(other => other.attachedRigidbody != this))
                {
                    float enter, exit;
                    if (other.Cast(start, direction, sphere.WorldRadius, out enter, out exit) && exit >= 0f && enter <= maxDistance)
                    {
                        float distance = Math.Max(enter, 0f);
                        bool inside;
                        hits.Add(new RaycastHit(other, other.ClosestSurfacePoint(start + direction * distance, out inside), distance));
                    }
                }
            }
            return hits.ToArray();
        }

        internal void Integrate(float deltaTime)
        {
            velocity += (m_UseGravity ? Physics.gravity : Vector3.zero) * deltaTime;
            transform.position += velocity * deltaTime;
        }

        // Moves the body out along the contact normal and reflects the velocity that goes into it.
        internal void Resolve(Vector3 normal, float depth)
        {
            transform.position += normal * depth;
            float into = Vector3.Dot(velocity, normal);
            if (into < 0f)
            {
                // Subtracting twice the inward part reverses it at full speed, a fully elastic
                // bounce; under Unity's default physic material, whose bounciness is zero, the
                // body is not sent back.
                velocity -= normal * (2f * into);
            }
        }
    }

    public class Physics
    {
        private class Contact
        {
            public Collider A;
            public Collider B;
            public bool Trigger;
        }

        private static List<Contact> contacts = new List<Contact>();

        /// <summary>
        /// Fixed and internal here; Unity's Physics.gravity has the same default but is public and
        /// can be set.
        /// </summary>
        internal static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

        /// <summary>Every collider the ray crosses, triggers included; none the ray starts inside.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider collider in ActiveColliders())
            {
                float enter, exit;
                if (collider.Cast(ray.origin, ray.direction, 0f, out enter, out exit) && enter >= 0f)
                {
                    hits.Add(new RaycastHit(collider, ray.GetPoint(enter), enter));
                }
            }
            return hits.ToArray();
        }

        internal static List<Collider> ActiveColliders()
        {
            return EngineHost.Objects.Where(gameObject => gameObject.activeInHierarchy)
                .SelectMany(gameObject => gameObject.GetComponents<Collider>())
                .Where(collider => collider.enabled).ToList();
        }

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in EngineHost.Objects.Where(gameObject => gameObject.activeInHierarchy)
                .SelectMany(gameObject => gameObject.GetComponents<Rigidbody>()).Where(body => !body.isKinematic))
            {
                body.Integrate(deltaTime);
            }
            List<Collider> colliders = ActiveColliders();
            var touching = new List<Contact>();
            var messages = new List<Action>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynamicA = bodyA != null && !bodyA.isKinematic, dynamicB = bodyB != null && !bodyB.isKinematic;
                    Vector3 normal;
                    float depth;
                    if (bodyA == bodyB || (!trigger && !dynamicA && !dynamicB) || !Touch(a, b, out normal, out depth))
                    {
                        continue;
                    }
                    if (!trigger)
                    {
                        float share = dynamicA && dynamicB ? 0.5f : 1f;
                        if (dynamicA)
                        {
                            bodyA.Resolve(normal, depth * share);
                        }
                        if (dynamicB)
                        {
                            bodyB.Resolve(-normal, depth * share);
                        }
                    }
                    touching.Add(new Contact { A = a, B = b, Trigger = trigger });
                    if (Find(contacts, a, b) == null)
                    {
                        messages.Add(() => Notify(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger));
                    }
                }
            }
            // This step sends only enter messages for both kinds of contact and exit messages for
            // triggers; Unity also sends OnCollisionStay, OnTriggerStay and OnCollisionExit, none
            // of which come from this stub.
            foreach (Contact ended in contacts.Where(contact => contact.Trigger && Find(touching, contact.A, contact.B) == null))
            {
                if (colliders.Contains(ended.A) && colliders.Contains(ended.B))
                {
                    messages.Add(() => Notify(ended.A, ended.B, "OnTriggerExit", true));
                }
            }
            contacts = touching;
            messages.ForEach(message => message());
        }

        internal static void Reset()
        {
            contacts.Clear();
        }

        private static Contact Find(List<Contact> list, Collider a, Collider b)
        {
            return list.FirstOrDefault(contact => (ReferenceEquals(contact.A, a) && ReferenceEquals(contact.B, b)) || (ReferenceEquals(contact.A, b) && ReferenceEquals(contact.B, a)));
        }

        // Each side hears of the other: on the collider's object and on its rigidbody's, if elsewhere.
        private static void Notify(Collider a, Collider b, string message, bool trigger)
        {
            foreach (Collider[] side in new[] { new[] { a, b }, new[] { b, a } })
            {
                // The Collision built here holds only the other collider; Unity's Collision also
                // carries contact points and relative velocity.
                object argument = trigger ? (object)side[1] : new Collision(side[1]);
                EngineHost.SendMessage(side[0].gameObject, message, argument);
                Rigidbody body = side[0].attachedRigidbody;
                if (body != null && body.gameObject != side[0].gameObject)
                {
                    EngineHost.SendMessage(body.gameObject, message, argument);
                }
            }
        }

        // A sphere against any shape; the normal points from b to a.
        private static bool Touch(Collider a, Collider b, out Vector3 normal, out float depth)
        {
            var sphere = a as SphereCollider;
            Collider other = b;
            float sign = 1f;
            if (sphere == null)
            {
                sphere = b as SphereCollider;
                other = a;
                sign = -1f;
            }
            normal = Vector3.zero;
            depth = 0f;
            if (sphere == null)
            {
                // Two colliders that are both not spheres, such as two boxes, never touch in this
                // stub, while Unity detects contacts between boxes as well.
                return false;
            }
            Vector3 center = sphere.WorldCenter;
            bool inside;
            Vector3 surface = other.ClosestSurfacePoint(center, out inside);
            Vector3 offset = center - surface;
            float distance = offset.magnitude;
            if (inside)
            {
                normal = -offset.normalized;
                depth = sphere.WorldRadius + distance;
            }
            else
            {
                normal = offset.normalized;
                depth = sphere.WorldRadius - distance;
            }
            normal = normal * sign;
            return depth > 0f;
        }
    }
}
