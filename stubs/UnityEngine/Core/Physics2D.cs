// Stand-in for Unity's 2D physics: colliders as shapes, and point casts over the active, enabled ones.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal bool Contains(Vector2 worldPoint)
        {
            var p = transform.InverseTransformPoint(new Vector3(worldPoint.x, worldPoint.y, transform.position.z));
            return ContainsLocal(new Vector2(p.x, p.y));
        }

        internal virtual bool ContainsLocal(Vector2 p)
        {
            return false;
        }

        internal bool Hit(Vector2 point)
        {
            return isActiveAndEnabled && Contains(point);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override bool ContainsLocal(Vector2 p)
        {
            return Mathf.Abs(p.x) <= size.x / 2f && Mathf.Abs(p.y) <= size.y / 2f;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        // As Unity gives a new polygon collider with no sprite: a pentagon of radius 0.5 around its object.
        private readonly List<Vector2[]> _paths = new List<Vector2[]>
        {
            Enumerable.Range(0, 5).Select(i => new Vector2(0.5f * Mathf.Sin(i * 2f * Mathf.PI / 5f), 0.5f * Mathf.Cos(i * 2f * Mathf.PI / 5f))).ToArray(),
        };

        public void SetPath(int index, List<Vector2> points)
        {
            while (_paths.Count <= index)
            {
                _paths.Add(new Vector2[0]);
            }
            _paths[index] = points.ToArray();
        }

        internal override bool ContainsLocal(Vector2 p)
        {
            var inside = false;
            foreach (var path in _paths)
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    if (path[i].y > p.y != path[j].y > p.y
                        && p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }
    }

    /// <summary>
    /// Holds only the collider; Unity's hit also carries point, normal, distance and fraction.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            // Nearest first; at the same depth the one made later, which is drawn over the others (a camp over its field's house).
            return EngineLoop.Tracked<Collider2D>()
                .Select((c, i) => (c, i))
                .Where(x => x.c.Hit(point))
                .OrderBy(x => x.c.transform.position.z)
                .ThenByDescending(x => x.i)
                .Select(x => x.c)
                .ToArray();
        }

        /// <summary>
        /// direction is ignored: the hits are only the colliders that hold origin, nearest first,
        /// unlike Unity, which casts along direction and reports hits by distance.
        /// </summary>
        private static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return OverlapPointAll(origin).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results)
        {
            var hits = RaycastAll(origin, direction);
            var count = Mathf.Min(hits.Length, results.Length);
            for (var i = 0; i < count; i++)
            {
                results[i] = hits[i];
            }
            return count;
        }
    }
}
