// Stand-in for the game engine (UnityEngine): box colliders, raycasts, rigidbodies, triggers, layers, cameras.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        /// <summary>The world-space box around the collider.</summary>
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        private Bounds cached;
        private int cachedStamp = -1, cachedChanges = -1; // the transforms' stamp and all changes when it was worked out
        private Vector3 cachedCenter, cachedSize;

        public override Bounds bounds
        {
            get
            {
                if (cachedChanges == Transform.changes && Same(center, cachedCenter) && Same(size, cachedSize))
                {
                    return cached;
                }
                Transform t = transform;
                int stamp = t.Stamp();
                cachedChanges = Transform.changes;
                if (stamp != cachedStamp || !Same(center, cachedCenter) || !Same(size, cachedSize))
                {
                    // The box's centre in the world, and the world extents of the turned, scaled box.
                    Vector3 e = Vector3.Scale(size, t.lossyScale) / 2;
                    Quaternion q = t.rotation;
                    Vector3 ax = q * new Vector3(e.x, 0, 0), ay = q * new Vector3(0, e.y, 0), az = q * new Vector3(0, 0, e.z);
                    Vector3 extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                        Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                    cached = new Bounds(t.TransformPoint(center), extents * 2);
                    cachedStamp = stamp;
                    cachedCenter = center;
                    cachedSize = size;
                }
                return cached;
            }
        }

        private static bool Same(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
    }

    /// <summary>
    /// Only velocity and gravity are modelled: there is no mass, drag or collision response. Bodies
    /// pass through other colliders, unlike Unity's Rigidbody.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<long> overlaps = new HashSet<long>();

        /// <summary>The nearest hit along the ray on the given layers (a box holding the origin is not hit).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Engine.colliders)
            {
                float distance;
                // The ray is tested against the collider's world-space axis-aligned bounds, so a
                // rotated box counts as hit anywhere inside its enclosing box. Unity tests the
                // turned box itself.
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.gameObject.activeInHierarchy && Hit(ray, c.bounds, out distance)
                    && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = c };
                }
            }
            return found;
        }

        private static bool Hit(Ray ray, Bounds b, out float distance)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction, c = b.center, e = b.extents;
            bool crosses = Slab(o.x, d.x, c.x - e.x, c.x + e.x, ref near, ref far) && Slab(o.y, d.y, c.y - e.y, c.y + e.y, ref near, ref far)
                && Slab(o.z, d.z, c.z - e.z, c.z + e.z, ref near, ref far);
            distance = near;
            return crosses && near <= far && near >= 0;
        }

        private static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return true;
        }

        /// <summary>
        /// One fixed step: rigidbodies fall and move, then OnTriggerEnter goes to both objects of each
        /// pair whose boxes (one of them a rigidbody's) have just come to overlap.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = Engine.components.OfType<Rigidbody>().Where(r => r.gameObject.activeInHierarchy).ToList();
            HashSet<long> now = new HashSet<long>();
            foreach (Rigidbody r in bodies)
            {
                if (r.useGravity)
                {
                    r.velocity += gravity * dt;
                }
                r.transform.position += r.velocity * dt;
            }
            List<(Collider c, Bounds b)> boxes = bodies.Count == 0 ? new List<(Collider, Bounds)>()
                : Engine.colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).Select(c => (c, c.bounds)).ToList();
            foreach (Rigidbody r in bodies)
            {
                foreach ((Collider c, Bounds b) mine in boxes.Where(x => ReferenceEquals(x.c.gameObject, r.gameObject)).ToList())
                {
                    foreach ((Collider c, Bounds b) other in boxes)
                    {
                        Collider a = mine.c, b = other.c;
                        long key = Math.Min(a.id, b.id) * (1L << 32) + Math.Max(a.id, b.id);
                        // There is no isTrigger check: any new overlap that involves a rigidbody's
                        // box sends OnTriggerEnter. In Unity, two solid colliders collide and send
                        // OnCollisionEnter instead.
                        if (!ReferenceEquals(a.gameObject, b.gameObject) && Overlap(mine.b, other.b) && now.Add(key) && !overlaps.Contains(key))
                        {
                            SendAll(a.gameObject, b);
                            SendAll(b.gameObject, a);
                        }
                    }
                }
            }
            overlaps = now;
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
            return a0.x < b1.x && a1.x > b0.x && a0.y < b1.y && a1.y > b0.y && a0.z < b1.z && a1.z > b0.z;
        }

        private static void SendAll(GameObject go, Collider other)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(b, "OnTriggerEnter", other);
            }
        }
    }

    /// <summary>An orthographic camera: screen points map to rays along its forward axis.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;

        /// <summary>The first live active camera.</summary>
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy);

        /// <summary>
        /// The orthographic field is never read, so the ray is always orthographic. In Unity a
        /// camera with orthographic false casts perspective rays from its position.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            Transform t = transform;
            Vector3 origin = t.position + t.right * ((position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect)
                + t.up * ((position.y / Screen.height - 0.5f) * 2 * orthographicSize);
            return new Ray(origin, t.forward);
        }

        /// <summary>Pixels from the bottom left; z is the distance along the camera's forward axis.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // The orthographic flag is ignored here as well: the mapping is always orthographic,
            // unlike Unity's perspective projection when orthographic is false.
            float aspect = (float)Screen.width / Screen.height;
            Transform t = transform;
            Vector3 d = position - t.position;
            return new Vector3((Vector3.Dot(d, t.right) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                (Vector3.Dot(d, t.up) / (2 * orthographicSize) + 0.5f) * Screen.height, Vector3.Dot(d, t.forward));
        }
    }
}
