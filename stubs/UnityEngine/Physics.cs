// A stand-in for the Unity engine: 2D colliders and their queries, the rigidbody's velocity, the camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // Whether the segment a-b touches the box, and at what fraction of it first.
        internal bool Cast(Vector2 a, Vector2 b, out float enter)
        {
            Vector3 c = transform.position, s = transform.localScale;
            float hx = size.x * Math.Abs(s.x) / 2, hy = size.y * Math.Abs(s.y) / 2, exit = 1;
            enter = 0;
            return Slab(a.x, b.x - a.x, c.x - hx, c.x + hx, ref enter, ref exit)
                && Slab(a.y, b.y - a.y, c.y - hy, c.y + hy, ref enter, ref exit);
        }

        static bool Slab(float p, float d, float min, float max, ref float enter, ref float exit)
        {
            if (d == 0) return p >= min && p <= max;
            float t1 = (min - p) / d, t2 = (max - p) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) =>
            Colliders(layerMask).FirstOrDefault(c => c.Cast(point, point, out _));

        // Every collider that the segment touches, nearest first.
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask)
        {
            var hits = new List<(float at, RaycastHit2D hit)>();
            foreach (BoxCollider2D c in Colliders(layerMask))
                if (c.Cast(start, end, out float at)) hits.Add((at, new RaycastHit2D { collider = c, point = start + (end - start) * at }));
            return hits.OrderBy(h => h.at).Select(h => h.hit).ToArray();
        }

        // Every layer but Ignore Raycast, as Unity's default.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            LinecastAll(origin, origin + direction.normalized * distance, ~(1 << 2)).FirstOrDefault();

        /// <summary>
        /// Only BoxCollider2D objects are queried, rotation ignored, whereas Unity's queries cover
        /// every Collider2D type and turn a box with its transform.
        /// </summary>
        static IEnumerable<BoxCollider2D> Colliders(int layerMask) => Engine.objects
            .Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0).SelectMany(o => o.components).OfType<BoxCollider2D>();
    }

    // Orthographic, on a 640×480 screen.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Any enabled camera on an active object qualifies here, whatever its tag; Unity's
        /// Camera.main requires the MainCamera tag.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / 240;
            return transform.position + new Vector3((p.x - 320) * unit, (p.y - 240) * unit, p.z);
        }
    }
}
