// Stand-in for UnityEngine's 2D physics queries: BoxCollider2D boxes on active objects, tested by
// Raycast, BoxCast and BoxCastAll on the layers of a mask (world boxes: centred on the offset
// carried through the transform, sized by the scale, not turned).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal void WorldBox(out Vector2 min, out Vector2 max)
        {
            var s = transform.lossyScale;
            Vector2 c = transform.TransformPoint(offset);
            var half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2;
            min = c - half;
            max = c + half;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = Cast(origin, Vector2.zero, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        /// <summary>
        /// The angle is ignored, so the swept box stays axis-aligned. Unity turns the cast box by
        /// angle degrees.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            var hits = Cast(origin, size, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
            => Cast(origin, size, direction, distance, layerMask).ToArray();

        /// <summary>Sweeps a box (a point when size is zero) along the direction; hits sorted by distance.</summary>
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var half = new Vector2(Math.Abs(size.x), Math.Abs(size.y)) / 2;
            var hits = new List<RaycastHit2D>();
            foreach (var col in Engine.colliders)
            {
                if (!(col is BoxCollider2D box) || !box.isActiveAndEnabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                box.WorldBox(out var min, out var max);
                float enter = 0f, exit = distance;
                if (!Slab(origin.x, dir.x, min.x - half.x, max.x + half.x, ref enter, ref exit)
                    || !Slab(origin.y, dir.y, min.y - half.y, max.y + half.y, ref enter, ref exit)) continue;
                var at = origin + dir * enter;
                var lo = new Vector2(Math.Max(min.x, at.x - half.x), Math.Max(min.y, at.y - half.y));
                var hi = new Vector2(Math.Min(max.x, at.x + half.x), Math.Min(max.y, at.y + half.y));
                hits.Add(new RaycastHit2D { collider = box, point = (lo + hi) / 2, distance = enter });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
