// Stand-in for UnityEngine's physics: plain rigidbodies that move and turn by their velocities each
// physics step, with no gravity and no collision detection. Contacts come from the host (Host.Contact).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which applies torque through the body's inertia tensor, this stub adds it
    /// straight to angular velocity, multiplied by the fixed step in Force mode.
    /// </summary>
    public enum ForceMode { Force, Impulse }
    public enum RigidbodyConstraints { None, FreezeRotation }
    public enum RigidbodyInterpolation { None, Interpolate }
    public enum CollisionDetectionMode { Discrete, ContinuousDynamic }

    public struct RaycastHit { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float maxAngularVelocity = 7f;
        public bool freezeRotation, isKinematic;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;

        public Vector3 position => transform.position;
        public Quaternion rotation => transform.rotation;

        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (!isKinematic && !freezeRotation)
                angularVelocity += mode == ForceMode.Impulse ? torque : torque * Time.fixedDeltaTime;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            if (isKinematic)
                return;
            velocity += force * Time.fixedDeltaTime;
            AddTorque(Vector3.Cross(position - transform.position, force));
        }

        // One physics step over every body in the scene.
        internal static void Step(float dt)
        {
            foreach (Rigidbody r in GameObject.Scene().SelectMany(g => g.components).OfType<Rigidbody>().Where(r => !r.isKinematic))
            {
                if (r.freezeRotation)
                    r.angularVelocity = Vector3.zero;
                if (r.angularVelocity.magnitude > r.maxAngularVelocity)
                    r.angularVelocity = r.angularVelocity * (r.maxAngularVelocity / r.angularVelocity.magnitude);
                r.transform.position += r.velocity * dt;
                float spin = r.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                if (spin > 0f)
                    r.transform.rotation = Quaternion.AngleAxis(spin, r.angularVelocity) * r.transform.rotation;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2) => ignoredPairs.Add((collider1, collider2));

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            // Pairs are kept in the order given, so (2, 5) does not cover (5, 2), unlike Unity.
            if (ignore)
                ignoredLayers.Add((layer1, layer2));
            else
                ignoredLayers.Remove((layer1, layer2));
        }
    }

    public static class LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default" };

        /// <summary>
        /// An unknown name gets a new layer in this stub, where Unity returns -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName))
                layers.Add(layerName);
            return layers.IndexOf(layerName);
        }
    }
}
