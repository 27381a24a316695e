// Stand-in for UnityEngine's physics: no simulation, queries hit nothing.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public float distance { get; set; }

        public Collider collider { get; set; }
    }

    public class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return false; }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) { return new RaycastHit[0]; }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }

        public static void IgnoreCollision(Collider collider1, Collider collider2) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;

        public Vector3 center { get; set; }

        public bool isGrounded { get; private set; }

        public CollisionFlags collisionFlags { get; private set; }

        // Nothing to collide with: the move happens in full.
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            collisionFlags = CollisionFlags.None;
            isGrounded = false;
            return collisionFlags;
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }

        public Vector3 point { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }

    public class Rigidbody : Component
    {
        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// The transform is set at once; Unity moves the body during the next physics step, with
        /// interpolation.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public float drag { get; set; }

        public RigidbodyConstraints constraints { get; set; }

        public RigidbodyInterpolation interpolation { get; set; }

        // Forces change the velocity as Unity's integration would; nothing moves the body.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                // There is no mass, so Force and Impulse match Unity only for a mass of 1; Unity
                // divides both by the body's mass.
                case ForceMode.Force: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

        public void AddTorque(float x, float y, float z)
        {
            // Unity scales torque by the inertia tensor; here it goes straight into
            // angularVelocity.
            if (!isKinematic) angularVelocity += new Vector3(x, y, z) * Time.fixedDeltaTime;
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }

        public Vector3 connectedAnchor { get; set; }

        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    public class SpringJoint : Joint
    {
        public float spring { get; set; } = 2f;

        public float damper { get; set; } = 0.2f;

        public float maxDistance { get; set; }
    }

    public class ConstantForce : Behaviour
    {
    }
}
