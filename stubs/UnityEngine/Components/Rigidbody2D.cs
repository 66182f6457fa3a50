// Stand-in for UnityEngine (Unity engine): Rigidbody2D, a plain integration in the fixed step with no collisions.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity; // degrees per second
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool simulated = true;

        Vector2 force;
        float torque;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!simulated)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                velocity += f / mass;
            }
            else
            {
                force += f;
            }
        }

        public void AddForceAtPosition(Vector2 f, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!simulated)
            {
                return;
            }
            AddForce(f, mode);
            var r = position - (Vector2)transform.position;
            // t is the torque; it is divided by mass here and in Simulate, while Unity divides
            // torque by the body's rotational inertia.
            var t = r.x * f.y - r.y * f.x;
            if (mode == ForceMode2D.Impulse)
            {
                angularVelocity += t / mass * Mathf.Rad2Deg;
            }
            else
            {
                torque += t;
            }
        }

        // Called by the engine every fixed step while simulated and active.
        internal void Simulate(float dt)
        {
            velocity += (new Vector2(0f, -9.81f) * gravityScale + force / mass) * dt;
            velocity *= 1f / (1f + drag * dt);
            angularVelocity += torque / mass * Mathf.Rad2Deg * dt;
            angularVelocity *= 1f / (1f + angularDrag * dt);
            force = Vector2.zero;
            torque = 0f;
            transform.position += (Vector3)(velocity * dt);
            transform.rotation = Quaternion.Euler(0f, 0f, angularVelocity * dt) * transform.rotation;
        }
    }
}
