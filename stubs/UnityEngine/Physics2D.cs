// Stand-in for Unity's 2D physics: Rigidbody2D with a plain integration each fixed step, colliders,
// effectors and joints that hold their values, Collision2D, and Physics2DContacts through which the
// host or a test reports contacts (no contact detection here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Physics2D.Simulate loops over a copy of Engine.s_bodies, so bodies added or removed during a
    /// step don't break the loop, and steps each body that isn't destroyed and sits on an active
    /// object. Rigidbody2D.Step first applies any pending MovePosition. It then adds queued force,
    /// gravity and drag to the velocity, clears the queued force and torque, and writes the new
    /// pose back through the transform. Scripts learn of contacts only through Physics2DContacts.
    /// It builds a mirrored Collision2D for each side and passes it to each awoken, undestroyed
    /// MonoBehaviour on the collider's object and, if that differs, on its rigidbody's object.
    /// </summary>
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }
    public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public enum EffectorSelection2D { Rigidbody, Collider }
    public enum EffectorForceMode2D { Constant, InverseLinear, InverseSquared }
    public enum JointLimitState2D { Inactive, LowerLimit, UpperLimit, EqualLimits }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool autoSimulation { get; set; } = true;
        static readonly HashSet<(Collider2D, Collider2D)> s_ignored = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> s_ignoredLayers = new HashSet<(int, int)>();
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) { if (ignore) { s_ignored.Add((a, b)); s_ignored.Add((b, a)); } else { s_ignored.Remove((a, b)); s_ignored.Remove((b, a)); } }
        public static bool GetIgnoreCollision(Collider2D a, Collider2D b) { return s_ignored.Contains((a, b)); }
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { if (ignore) { s_ignoredLayers.Add((a, b)); s_ignoredLayers.Add((b, a)); } else { s_ignoredLayers.Remove((a, b)); s_ignoredLayers.Remove((b, a)); } }
        public static bool GetIgnoreLayerCollision(int a, int b) { return s_ignoredLayers.Contains((a, b)); }

        /// <summary>One fixed step of every simulated body on an active object.</summary>
        public static bool Simulate(float step)
        {
            foreach (var rb in Engine.s_bodies.ToList())
                if (!rb.m_destroyed && rb.m_gameObject.activeInHierarchy) rb.Step(step);
            return true;
        }
    }

    public sealed class Rigidbody2D : Component
    {
        Vector2 m_velocity; float m_angularVelocity;
        float m_mass = 1f, m_gravityScale = 1f, m_drag, m_angularDrag = 0.05f;
        RigidbodyType2D m_bodyType = RigidbodyType2D.Dynamic;
        RigidbodyConstraints2D m_constraints;
        bool m_simulated = true, m_useAutoMass;
        [NonSerialized] bool m_sleeping;
        [NonSerialized] Vector2 m_force; [NonSerialized] float m_torque;
        [NonSerialized] Vector2? m_movePosition;

        public Vector2 velocity { get { return m_velocity; } set { m_velocity = value; m_sleeping = false; } }
        public float angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; m_sleeping = false; } }
        public float mass { get { return m_mass; } set { m_mass = Mathf.Max(value, 0.0001f); } }
        public float gravityScale { get { return m_gravityScale; } set { m_gravityScale = value; } }
        public float drag { get { return m_drag; } set { m_drag = Mathf.Max(0, value); } }
        public float angularDrag { get { return m_angularDrag; } set { m_angularDrag = Mathf.Max(0, value); } }
        public RigidbodyType2D bodyType { get { return m_bodyType; } set { m_bodyType = value; if (value == RigidbodyType2D.Static) { m_velocity = Vector2.zero; m_angularVelocity = 0; } } }
        public bool isKinematic { get { return m_bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public RigidbodyConstraints2D constraints { get { return m_constraints; } set { m_constraints = value; ApplyConstraints(); } }
        public bool freezeRotation { get { return (m_constraints & RigidbodyConstraints2D.FreezeRotation) != 0; } set { constraints = value ? m_constraints | RigidbodyConstraints2D.FreezeRotation : m_constraints & ~RigidbodyConstraints2D.FreezeRotation; } }
        public bool simulated { get { return m_simulated; } set { m_simulated = value; } }
        public bool useAutoMass { get { return m_useAutoMass; } set { m_useAutoMass = value; } }
        /// <summary>
        /// Inertia here is a plain settable value, 1 by default, not computed from the attached
        /// colliders as Unity does. The private Inertia property treats zero or a negative value as
        /// 1.
        /// </summary>
        public float inertia { get; set; } = 1f;
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        /// <summary>
        /// sleepMode is stored but never read, so StartAsleep does not start the body asleep,
        /// unlike Unity.
        /// </summary>
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public bool useFullKinematicContacts { get; set; }

        public Vector2 position
        {
            get { var p = transform.position; return new Vector2(p.x, p.y); }
            set { var p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { var e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }
        public void MovePosition(Vector2 position) { m_movePosition = position; m_sleeping = false; }
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (m_bodyType != RigidbodyType2D.Dynamic) return;
            m_sleeping = false;
            if (mode == ForceMode2D.Impulse) { m_velocity += force / m_mass; ApplyConstraints(); }
            else m_force += force;
        }
        public void AddRelativeForce(Vector2 relativeForce) { AddRelativeForce(relativeForce, ForceMode2D.Force); }
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode) { AddForce(GetRelativeVector(relativeForce), mode); }
        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }
        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (m_bodyType != RigidbodyType2D.Dynamic) return;
            m_sleeping = false;
            if (mode == ForceMode2D.Impulse) { m_angularVelocity += torque / Inertia; ApplyConstraints(); }
            else m_torque += torque;
        }
        float Inertia { get { return inertia > 0 ? inertia : 1f; } }
        public Vector2 GetRelativeVector(Vector2 relativeVector) { return (Vector2)(Quaternion.Euler(0, 0, rotation) * (Vector3)relativeVector); }
        public Vector2 GetRelativePoint(Vector2 relativePoint) { return position + GetRelativeVector(relativePoint); }
        public Vector2 GetPoint(Vector2 point) { var v = Quaternion.Euler(0, 0, -rotation) * (Vector3)(point - position); return v; }
        /// <summary>
        /// Returns the linear velocity whatever the point, ignoring angular velocity. Unity adds
        /// the rotational velocity at that point.
        /// </summary>
        public Vector2 GetPointVelocity(Vector2 point) { return m_velocity; }
        public void Sleep() { m_sleeping = true; m_velocity = Vector2.zero; m_angularVelocity = 0; }
        public void WakeUp() { m_sleeping = false; }
        public bool IsSleeping() { return m_sleeping; }
        public bool IsAwake() { return !m_sleeping; }

        void ApplyConstraints()
        {
            if ((m_constraints & RigidbodyConstraints2D.FreezePositionX) != 0) m_velocity.x = 0;
            if ((m_constraints & RigidbodyConstraints2D.FreezePositionY) != 0) m_velocity.y = 0;
            if ((m_constraints & RigidbodyConstraints2D.FreezeRotation) != 0) m_angularVelocity = 0;
        }

        internal void Step(float dt)
        {
            if (!m_simulated) { m_force = Vector2.zero; m_torque = 0; return; }
            if (m_movePosition.HasValue) { position = m_movePosition.Value; m_movePosition = null; }
            // Only Sleep() puts a body to sleep here. Unlike Unity, a slow or resting body is
            // never put to sleep on its own.
            if (m_bodyType == RigidbodyType2D.Static || m_sleeping) { m_force = Vector2.zero; m_torque = 0; return; }
            if (m_bodyType == RigidbodyType2D.Dynamic)
            {
                m_velocity += (m_force / m_mass + Physics2D.gravity * m_gravityScale) * dt;
                m_angularVelocity += m_torque / Inertia * dt;
                m_velocity *= 1f / (1f + dt * m_drag);
                m_angularVelocity *= 1f / (1f + dt * m_angularDrag);
            }
            m_force = Vector2.zero; m_torque = 0;
            ApplyConstraints();
            if (m_velocity != Vector2.zero) position = position + m_velocity * dt;
            if (m_angularVelocity != 0) rotation = rotation + m_angularVelocity * dt;
        }
    }

    public sealed class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;
        public float bounciness { get; set; }
        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
    }

    public class Collider2D : Behaviour
    {
        bool m_isTrigger, m_usedByEffector, m_usedByComposite;
        Vector2 m_offset;
        float m_density = 1f;
        public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }
        public bool usedByEffector { get { return m_usedByEffector; } set { m_usedByEffector = value; } }
        public bool usedByComposite { get { return m_usedByComposite; } set { m_usedByComposite = value; } }
        public Vector2 offset { get { return m_offset; } set { m_offset = value; } }
        public float density { get { return m_density; } set { m_density = value; } }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>() ?? GetComponent<Rigidbody2D>(); } }
        /// <summary>
        /// In this stub this is a zero-size box at the transform position plus offset. Unity's
        /// bounds enclose the collider's actual shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position + (Vector3)m_offset, Vector3.zero); } }
        /// <summary>
        /// Always false in this stub, while Unity reports whether the two colliders are actually in
        /// contact.
        /// </summary>
        public bool IsTouching(Collider2D collider) { return false; }
        /// <summary>
        /// Always false in this stub, while Unity tests the point against the collider's shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point) { return false; }
    }
    public sealed class CircleCollider2D : Collider2D { float m_radius = 0.5f; public float radius { get { return m_radius; } set { m_radius = value; } } }
    public sealed class BoxCollider2D : Collider2D
    {
        Vector2 m_size = Vector2.one; float m_edgeRadius; bool m_autoTiling;
        public Vector2 size { get { return m_size; } set { m_size = value; } }
        public float edgeRadius { get { return m_edgeRadius; } set { m_edgeRadius = value; } }
        public bool autoTiling { get { return m_autoTiling; } set { m_autoTiling = value; } }
    }
    public sealed class CapsuleCollider2D : Collider2D { Vector2 m_size = Vector2.one; public Vector2 size { get { return m_size; } set { m_size = value; } } }
    public sealed class PolygonCollider2D : Collider2D
    {
        Vector2[] m_points = new Vector2[0];
        public Vector2[] points { get { return m_points; } set { m_points = value ?? new Vector2[0]; } }
        public int pathCount { get; set; } = 1;
    }
    public sealed class EdgeCollider2D : Collider2D
    {
        Vector2[] m_points = new[] { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public Vector2[] points { get { return m_points; } set { m_points = value ?? new Vector2[0]; } }
        public float edgeRadius { get; set; }
    }

    public class Effector2D : Behaviour
    {
        bool m_useColliderMask; int m_colliderMask = -1;
        public bool useColliderMask { get { return m_useColliderMask; } set { m_useColliderMask = value; } }
        public int colliderMask { get { return m_colliderMask; } set { m_colliderMask = value; } }
    }
    public sealed class PointEffector2D : Effector2D
    {
        float m_forceMagnitude, m_forceVariation, m_distanceScale = 1f, m_drag, m_angularDrag;
        EffectorSelection2D m_forceSource = EffectorSelection2D.Collider, m_forceTarget = EffectorSelection2D.Rigidbody;
        EffectorForceMode2D m_forceMode = EffectorForceMode2D.InverseLinear;
        public float forceMagnitude { get { return m_forceMagnitude; } set { m_forceMagnitude = value; } }
        public float forceVariation { get { return m_forceVariation; } set { m_forceVariation = value; } }
        public float distanceScale { get { return m_distanceScale; } set { m_distanceScale = value; } }
        public float drag { get { return m_drag; } set { m_drag = value; } }
        public float angularDrag { get { return m_angularDrag; } set { m_angularDrag = value; } }
        public EffectorSelection2D forceSource { get { return m_forceSource; } set { m_forceSource = value; } }
        public EffectorSelection2D forceTarget { get { return m_forceTarget; } set { m_forceTarget = value; } }
        public EffectorForceMode2D forceMode { get { return m_forceMode; } set { m_forceMode = value; } }
    }
    public sealed class AreaEffector2D : Effector2D
    {
        float m_forceAngle, m_forceMagnitude, m_forceVariation, m_drag, m_angularDrag; bool m_useGlobalAngle;
        EffectorSelection2D m_forceTarget = EffectorSelection2D.Rigidbody;
        public float forceAngle { get { return m_forceAngle; } set { m_forceAngle = value; } }
        public bool useGlobalAngle { get { return m_useGlobalAngle; } set { m_useGlobalAngle = value; } }
        public float forceMagnitude { get { return m_forceMagnitude; } set { m_forceMagnitude = value; } }
        public float forceVariation { get { return m_forceVariation; } set { m_forceVariation = value; } }
        public float drag { get { return m_drag; } set { m_drag = value; } }
        public float angularDrag { get { return m_angularDrag; } set { m_angularDrag = value; } }
        public EffectorSelection2D forceTarget { get { return m_forceTarget; } set { m_forceTarget = value; } }
    }

    public class Joint2D : Behaviour
    {
        Rigidbody2D m_connectedBody; bool m_enableCollision; float m_breakForce = float.PositiveInfinity, m_breakTorque = float.PositiveInfinity;
        public Rigidbody2D connectedBody { get { return m_connectedBody; } set { m_connectedBody = value; } }
        public bool enableCollision { get { return m_enableCollision; } set { m_enableCollision = value; } }
        public float breakForce { get { return m_breakForce; } set { m_breakForce = value; } }
        public float breakTorque { get { return m_breakTorque; } set { m_breakTorque = value; } }
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
    }
    public class AnchoredJoint2D : Joint2D
    {
        Vector2 m_anchor, m_connectedAnchor; bool m_autoConfigureConnectedAnchor = true;
        public Vector2 anchor { get { return m_anchor; } set { m_anchor = value; } }
        public Vector2 connectedAnchor { get { return m_connectedAnchor; } set { m_connectedAnchor = value; } }
        public bool autoConfigureConnectedAnchor { get { return m_autoConfigureConnectedAnchor; } set { m_autoConfigureConnectedAnchor = value; } }
    }
    public struct JointAngleLimits2D { public float min { get; set; } public float max { get; set; } }
    public struct JointMotor2D { public float motorSpeed { get; set; } public float maxMotorTorque { get; set; } }
    public sealed class HingeJoint2D : AnchoredJoint2D
    {
        bool m_useLimits, m_useMotor; JointAngleLimits2D m_limits; JointMotor2D m_motor;
        public bool useLimits { get { return m_useLimits; } set { m_useLimits = value; } }
        public bool useMotor { get { return m_useMotor; } set { m_useMotor = value; } }
        public JointAngleLimits2D limits { get { return m_limits; } set { m_limits = value; } }
        public JointMotor2D motor { get { return m_motor; } set { m_motor = value; } }
        /// <summary>
        /// Always 0 in this stub, while Unity reports the hinge's current angle.
        /// </summary>
        public float jointAngle { get { return 0; } }
    }
    public sealed class DistanceJoint2D : AnchoredJoint2D { public float distance { get; set; } = 1f; public bool maxDistanceOnly { get; set; } }
    public sealed class SpringJoint2D : AnchoredJoint2D { public float distance { get; set; } = 1f; public float frequency { get; set; } = 1f; public float dampingRatio { get; set; } }
    public sealed class FixedJoint2D : AnchoredJoint2D { }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float separation { get; internal set; }
        public float normalImpulse { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        public bool enabled { get; internal set; }
    }

    /// <summary>Describes a contact from one side: collider is the other side's, otherCollider this side's.</summary>
    public class Collision2D
    {
        internal Collider2D m_collider, m_otherCollider;
        internal Rigidbody2D m_rigidbody, m_otherRigidbody;
        internal ContactPoint2D[] m_contacts = new ContactPoint2D[0];
        internal Vector2 m_relativeVelocity;
        public Collider2D collider { get { return m_collider; } }
        public Collider2D otherCollider { get { return m_otherCollider; } }
        public Rigidbody2D rigidbody { get { return m_rigidbody; } }
        public Rigidbody2D otherRigidbody { get { return m_otherRigidbody; } }
        public GameObject gameObject { get { return m_rigidbody != null ? m_rigidbody.gameObject : m_collider.gameObject; } }
        public Transform transform { get { return m_rigidbody != null ? m_rigidbody.transform : m_collider.transform; } }
        public ContactPoint2D[] contacts { get { return m_contacts; } }
        public int contactCount { get { return m_contacts.Length; } }
        public ContactPoint2D GetContact(int index) { return m_contacts[index]; }
        public int GetContacts(ContactPoint2D[] contacts) { int n = Math.Min(contacts.Length, m_contacts.Length); Array.Copy(m_contacts, contacts, n); return n; }
        public Vector2 relativeVelocity { get { return m_relativeVelocity; } }
        /// <summary>
        /// Always true in this stub, while Unity reports false for a contact that has been
        /// disabled.
        /// </summary>
        public bool enabled { get { return true; } }
    }

    /// <summary>How the host or a test reports a contact, the way the physics engine would.</summary>
    public static class Physics2DContacts
    {
        /// <summary>Sends OnCollisionEnter2D(Collision2D) to both sides (collider's object and its rigidbody's object).</summary>
        public static void Collide(Collider2D a, Collider2D b) { Contact(a, b, "OnCollisionEnter2D"); }
        /// <summary>Sends OnTriggerEnter2D(Collider2D other) to both sides.</summary>
        public static void Trigger(Collider2D a, Collider2D b) { Touch(a, b, "OnTriggerEnter2D"); }
        /// <summary>Sends OnTriggerStay2D(Collider2D other) to both sides.</summary>
        public static void TriggerStay(Collider2D a, Collider2D b) { Touch(a, b, "OnTriggerStay2D"); }

        static bool Live(Collider2D c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        static void Contact(Collider2D a, Collider2D b, string message)
        {
            if (!Live(a) || !Live(b)) return;
            var ra = a.attachedRigidbody; var rb = b.attachedRigidbody;
            var va = ra != null ? ra.velocity : Vector2.zero; var vb = rb != null ? rb.velocity : Vector2.zero;
            var pa = (Vector2)a.transform.position; var pb = (Vector2)b.transform.position;
            var n = (pa - pb).normalized;
            var point = (pa + pb) * 0.5f;
            var forA = new Collision2D { m_collider = b, m_otherCollider = a, m_rigidbody = rb, m_otherRigidbody = ra, m_relativeVelocity = vb - va };
            forA.m_contacts = new[] { new ContactPoint2D { point = point, normal = n, collider = b, otherCollider = a, rigidbody = rb, otherRigidbody = ra, relativeVelocity = vb - va, enabled = true } };
            var forB = new Collision2D { m_collider = a, m_otherCollider = b, m_rigidbody = ra, m_otherRigidbody = rb, m_relativeVelocity = va - vb };
            forB.m_contacts = new[] { new ContactPoint2D { point = point, normal = -n, collider = a, otherCollider = b, rigidbody = ra, otherRigidbody = rb, relativeVelocity = va - vb, enabled = true } };
            SendSide(a, message, forA);
            SendSide(b, message, forB);
        }
        static void Touch(Collider2D a, Collider2D b, string message)
        {
            if (!Live(a) || !Live(b)) return;
            SendSide(a, message, b);
            SendSide(b, message, a);
        }
        static void SendSide(Collider2D side, string message, object arg)
        {
            if (side.m_destroyed) return;
            var targets = new List<GameObject> { side.gameObject };
            var body = side.attachedRigidbody;
            if (body != null && body.gameObject != side.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var c in go.m_components.ToList())
                    if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_awoken) Messages.SendWithArg(mb, message, arg);
        }
    }
}
