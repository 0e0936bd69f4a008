// Stand-in for the Unity engine: colliders (flags and shapes only, no contacts) and a plain 2D rigidbody.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 center { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        public int pointCount { get { return points.Length; } }
    }

    public enum ForceMode2D
    {
        Impulse = 1,
    }

    // No gravity and no contacts: a dynamic body moves by its velocity, which drag slowly takes away;
    // an impulse (mass 1) adds to the velocity; MovePosition moves the body at the next physics step.
    public sealed class Rigidbody2D : Component
    {
        const float Drag = 3f;
        bool m_HasMoveTarget;
        Vector2 m_MoveTarget;

        public bool isKinematic { get; set; }
        public Vector2 velocity { get; set; }

        // World position of the transform.
        public Vector2 position
        {
            get { return transform.WorldPosition(); }
            set { SetPosition(value); }
        }

        public void MovePosition(Vector2 position)
        {
            m_MoveTarget = position;
            m_HasMoveTarget = true;
        }

        public bool IsSleeping() { return false; }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity = velocity + force;
        }

        void SetPosition(Vector2 p)
        {
            Vector3 world = transform.WorldPosition();
            transform.SetWorldPosition(new Vector3(p.x, p.y, world.z));
        }

        internal void Step(float dt)
        {
            if (m_HasMoveTarget)
            {
                m_HasMoveTarget = false;
                SetPosition(m_MoveTarget);
                return;
            }
            if (isKinematic || velocity.sqrMagnitude == 0f) return;
            SetPosition(position + velocity * dt);
            float k = 1f - Drag * dt;
            velocity = k > 0f ? velocity * k : Vector2.zero;
        }
    }
}
