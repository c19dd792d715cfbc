// Stand-in for Unity's physics: rigid bodies moved under gravity and turned by their angular
// velocity each fixed step, world-aligned box colliders, and OnTriggerEnter sent once when a
// rigid body's collider starts to overlap a trigger. No collisions between solid bodies.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        /// <summary>Radians a second, about the world axes.</summary>
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;
        public bool useGravity = true;
        public bool isKinematic;

        private static Vector3 Change(Vector3 v, ForceMode mode, float mass) => mode switch
        {
            ForceMode.Force => v * Time.fixedDeltaTime / mass,
            ForceMode.Acceleration => v * Time.fixedDeltaTime,
            ForceMode.Impulse => v / mass,
            _ => v,
        };

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode, mass);

        /// <summary>A unit inertia about every axis.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += Change(torque, mode, mass);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
            float speed = angularVelocity.magnitude;
            if (speed > 1e-6f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body is not null) return body;
                }
                return null;
            }
        }

        internal virtual bool Overlaps(Collider other) => false;
    }

    /// <summary>A box that stays aligned with the world axes whatever its object's rotation.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Overlaps(Collider other)
        {
            if (!(other is BoxCollider box)) return false;
            Vector3 a = transform.position + center, b = box.transform.position + box.center;
            return Mathf.Abs(a.x - b.x) * 2 <= size.x + box.size.x
                && Mathf.Abs(a.y - b.y) * 2 <= size.y + box.size.y
                && Mathf.Abs(a.z - b.z) * 2 <= size.z + box.size.z;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() => _touching.Clear();

        internal static void Step(float dt)
        {
            var colliders = new List<Collider>();
            foreach (GameObject g in Engine.SceneObjects(true))
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Rigidbody body && !c.destroyed) body.Step(dt);
                    if (c is Collider collider && collider.enabled) colliders.Add(collider);
                }
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in colliders)
            {
                Rigidbody body = a.attachedRigidbody;
                if (body is null) continue;
                foreach (Collider trigger in colliders)
                {
                    if (!trigger.isTrigger || trigger == a || trigger.attachedRigidbody == body || !a.Overlaps(trigger)) continue;
                    now.Add((a, trigger));
                    // Unity sends OnTriggerEnter to both objects and also sends OnTriggerStay and
                    // OnTriggerExit; this stub sends only OnTriggerEnter, only to the trigger's
                    // object, with the body's collider as the argument.
                    if (!_touching.Contains((a, trigger)) && trigger.gameObject.activeInHierarchy && a.gameObject.activeInHierarchy)
                        Engine.SendToObject(trigger.gameObject, "OnTriggerEnter", a);
                }
            }
            _touching = now;
        }
    }
}
