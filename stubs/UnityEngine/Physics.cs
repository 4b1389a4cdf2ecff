// Stand-in for the Unity engine, not the engine itself: colliders as axis-aligned boxes, ray and
// sphere queries over the enabled colliders of active objects, and a character controller that
// keeps to the ground at y = 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;

        public bool Intersects(Bounds other) =>
            min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y &&
            min.z <= other.max.z && max.z >= other.min.z;

        public Vector3 ClosestPoint(Vector3 point) => new Vector3(
            Math.Clamp(point.x, min.x, max.x), Math.Clamp(point.y, min.y, max.y), Math.Clamp(point.z, min.z, max.z));
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public override Bounds bounds => new Bounds(transform.position + center, new Vector3(2 * radius, height, 2 * radius));
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public bool isGrounded { get; private set; }
        public override Bounds bounds => new Bounds(transform.position + center, new Vector3(2 * radius, height, 2 * radius));

        public void Move(Vector3 motion)
        {
            List<Collider> touched = triggers().Where(t => t.bounds.Intersects(bounds)).ToList();
            // Solid colliders never stop the motion in this stub; Unity's controller collides and
            // slides along them.
            transform.position += motion;
            float bottom = bounds.min.y;
            isGrounded = bottom <= 0.001f;
            if (bottom < 0) transform.position -= new Vector3(0, bottom, 0);
            foreach (Collider trigger in triggers())
                if (trigger.bounds.Intersects(bounds) && !touched.Contains(trigger))
                {
                    trigger.SendMessage("OnTriggerEnter", this);
                    SendMessage("OnTriggerEnter", trigger);
                }
        }

        private List<Collider> triggers() => Physics.colliders(-1).Where(c => c.isTrigger && c.gameObject != gameObject).ToList();
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (Collider c in colliders(layerMask))
                if (entry(c.bounds, ray, out float d) && d < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = d };
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) =>
            Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end));

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            colliders(layerMask).Where(c => Vector3.Distance(c.bounds.ClosestPoint(position), position) <= radius).ToArray();

        internal static List<Collider> colliders(int layerMask) =>
            Engine.components().OfType<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0).ToList();

        // Where the ray enters the box; a ray that starts inside the box does not enter it.
        private static bool entry(Bounds box, Ray ray, out float distance)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = box.min[i], hi = box.max[i];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) near = float.PositiveInfinity;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near >= 0 && near <= far;
        }
    }
}
