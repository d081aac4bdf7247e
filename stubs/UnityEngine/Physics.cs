// A plain stand-in for the Unity engine: rigid bodies integrated each fixed step, sphere colliders
// that report the start of an overlap, and rays cast against them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity physics: live bodies are integrated once a frame, and sphere colliders
    /// send OnCollisionEnter when they begin to overlap, with no push-back between them.
    /// </summary>
    public enum ForceMode
    {
        Force,
        Acceleration
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        Vector3 acceleration, angularAcceleration;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            acceleration += mode == ForceMode.Force ? force / mass : force;

        /// <summary>The body's inertia is taken as its mass about every axis.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) =>
            angularAcceleration += mode == ForceMode.Force ? torque / mass : torque;

        internal void Integrate(float dt)
        {
            velocity += (acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            angularVelocity = (angularVelocity + angularAcceleration * dt) * Mathf.Clamp(1 - angularDrag * dt, 0, 1);
            acceleration = angularAcceleration = Vector3.zero;
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public readonly GameObject gameObject;

        internal Collision(GameObject other) => gameObject = other;
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(SphereCollider, SphereCollider)> contacts = new HashSet<(SphereCollider, SphereCollider)>();

        /// <summary>Moves the bodies one fixed step, then sends OnCollisionEnter to both sides of each
        /// pair of colliders that has just begun to overlap.</summary>
        internal static void Simulate()
        {
            foreach (var body in GameObject.Live<Rigidbody>())
                body.Integrate(Time.deltaTime);
            var colliders = GameObject.Live<SphereCollider>().ToArray();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    float reach = a.radius + b.radius;
                    if ((a.transform.position - b.transform.position).sqrMagnitude >= reach * reach)
                        continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b)))
                        continue;
                    // Any two overlapping spheres get the message here, even with no Rigidbody,
                    // unlike Unity, which needs one on a side.
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision(b.gameObject));
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision(a.gameObject));
                }
            contacts = now;
        }

        /// <summary>The nearest collider along the ray, leaving out any that the ray starts in.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = Mathf.Infinity };
            var d = direction.normalized;
            foreach (var c in GameObject.Live<SphereCollider>())
            {
                var toCentre = c.transform.position - origin;
                float r2 = c.radius * c.radius, along = Vector3.Dot(toCentre, d), off2 = toCentre.sqrMagnitude - along * along;
                if (toCentre.sqrMagnitude <= r2 || along < 0 || off2 > r2)
                    continue;
                float distance = along - (float)System.Math.Sqrt(r2 - off2);
                if (distance < hit.distance)
                    hit.distance = distance;
            }
            return hit.distance < Mathf.Infinity;
        }
    }
}
