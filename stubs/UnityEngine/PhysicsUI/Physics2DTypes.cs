// Stand-in for Unity's engine: 2D physics components and the values physics queries return.
using System;

namespace UnityEngine
{
    // Moves by its velocity each physics step unless kinematic or asleep; no gravity, no mass.
    public class Rigidbody2D : Component
    {
        [SerializeField] Vector2 m_Velocity;
        public bool isKinematic;
        bool sleeping;

        public Rigidbody2D() { Physics2D.bodies.Add(this); }

        // As in Box2D: a non-zero velocity wakes the body, sleeping clears its velocity.
        public Vector2 velocity
        {
            get => m_Velocity;
            set { m_Velocity = value; if (value.sqrMagnitude > 0f) sleeping = false; }
        }

        public void WakeUp() { sleeping = false; }
        public void Sleep() { sleeping = true; m_Velocity = Vector2.zero; }

        internal bool IsMoving => !isKinematic && !sleeping && gameObject.activeInHierarchy;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal readonly int id = ++lastId;
        static int lastId;

        protected Collider2D() { Physics2D.colliders.Add(this); }

        // The Rigidbody2D on this object or the nearest parent that has one.
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 WorldCenter => (Vector2)transform.position;
        internal bool IsLive => this != null && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    // What one side of a contact is told about the other side.
    public class Collision2D
    {
        internal Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    // Default value (nothing hit): collider and transform null.
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
    }

    [Serializable]
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
