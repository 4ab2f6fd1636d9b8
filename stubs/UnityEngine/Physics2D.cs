// Stand-in of Unity's 2D physics types. Nothing is simulated: the host delivers contacts and sets velocities.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>Centred on the object, the size times the absolute scale.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), 0));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;

        public Vector2 position => transform.position;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        /// <summary>Host: a contact with the other collider at these points.</summary>
        public Collision2D(Collider2D other, params Vector2[] points)
        {
            collider = other;
            contacts = points.Select(p => new ContactPoint2D { point = p }).ToArray();
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint2D[] contacts { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest enabled collider on an active object whose bounds the ray meets within distance; a ray
        /// that starts inside a box hits it, one that starts on its edge and points away does not.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = default;
            float nearest = float.MaxValue;
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled))
            {
                Bounds b = collider.bounds;
                float near = 0, far = distance;
                if (Slab(origin.x, direction.x, b.center.x - b.extents.x, b.center.x + b.extents.x, ref near, ref far)
                    && Slab(origin.y, direction.y, b.center.y - b.extents.y, b.center.y + b.extents.y, ref near, ref far)
                    && far > 0 && near < nearest)
                {
                    nearest = near;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        /// <summary>Nothing to do: bounds are read from the transforms.</summary>
        public static void SyncTransforms() { }
    }
}
