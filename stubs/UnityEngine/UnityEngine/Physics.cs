// Stand-in for Unity: 2D physics, plain. Bodies keep velocity and rotation but are not moved;
// colliders have bounds; contacts are begun and ended by the host (StandIn.Touch / Part).
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's 2D physics types without moving any body: forces only change the stored
    /// velocity and angular velocity, collider bounds come from the transform, and BoxCast finds
    /// the nearest overlapping box along a ray.
    /// </summary>
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        float _rotation;

        public float rotation
        {
            get => _rotation;
            set { _rotation = value; transform.rotation = Quaternion.Euler(0, 0, value); }
        }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        /// <summary>
        /// Unlike Unity, which divides by the body's mass, this stub has no mass and adds the force
        /// as if the mass were 1, times fixedDeltaTime for Force.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        public void AddTorque(float torque) => AddTorque(torque, ForceMode2D.Force);
        public void AddTorque(float torque, ForceMode2D mode) => angularVelocity += mode == ForceMode2D.Impulse ? torque : torque * Time.fixedDeltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual Vector2 Size => new Vector2(1, 1);

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale, p = transform.position;
                Vector2 z = Size;
                return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z), new Vector3(Math.Abs(z.x * s.x), Math.Abs(z.y * s.y), 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other, Collider2D collider, ContactPoint2D point)
        {
            gameObject = other;
            this.collider = collider;
            contacts = new[] { point };
        }

        public GameObject gameObject { get; }
        public Collider2D collider { get; }
        public ContactPoint2D[] contacts { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public struct LayerMask
    {
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int m) => new LayerMask { mask = m };

        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "dead enemy" };
        public static int NameToLayer(string layerName) => layerName == "" ? -1 : Array.IndexOf(names, layerName);
    }

    public static class Physics2D
    {
        // The box swept from origin along direction for distance, against enabled colliders on the mask's layers.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            Collider2D best = null;
            float bestT = float.MaxValue;
            foreach (Collider2D c in Engine.objects.Where(g => g.live && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList())
            {
                Bounds b = c.bounds;
                float lo = 0, hi = distance;
                bool hit = Slab(origin.x, d.x, b.center.x, (b.size.x + size.x) / 2, ref lo, ref hi)
                    && Slab(origin.y, d.y, b.center.y, (b.size.y + size.y) / 2, ref lo, ref hi);
                if (hit && lo < bestT) { bestT = lo; best = c; }
            }
            return new RaycastHit2D { collider = best };
        }

        static bool Slab(float o, float d, float center, float half, ref float lo, ref float hi)
        {
            float min = center - half, max = center + half;
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            lo = Math.Max(lo, Math.Min(t1, t2));
            hi = Math.Min(hi, Math.Max(t1, t2));
            return lo <= hi;
        }
    }
}
