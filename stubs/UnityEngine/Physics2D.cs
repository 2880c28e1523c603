// Stand-in for Unity's 2D physics: box colliders, the point raycast that taps use, and the trigger
// and collision messages between overlapping colliders, since the engine is not here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size => Vector2.one;

        internal bool Live => enabled && !destroyed && go.activeInHierarchy && !go.prefab;
        internal bool Contains(Vector2 world)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(world.x, world.y, transform.position.z));
            return Math.Abs(local.x - offset.x) <= Size.x / 2 && Math.Abs(local.y - offset.y) <= Size.y / 2;
        }
        /// <summary>The world box around the collider's corners: (min, max).</summary>
        internal (Vector2 min, Vector2 max) Bounds()
        {
            var corners = new[] { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, -1), new Vector2(1, 1) }
                .Select(c => (Vector2)transform.TransformPoint(new Vector2(offset.x + c.x * Size.x / 2, offset.y + c.y * Size.y / 2))).ToList();
            return (new Vector2(corners.Min(c => c.x), corners.Min(c => c.y)), new Vector2(corners.Max(c => c.x), corners.Max(c => c.y)));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
        public Vector2 point { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        const int ignoreRaycastLayer = 2;

        static IEnumerable<Collider2D> Colliders() =>
            Engine.objects.Where(o => !o.prefab && !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.Live).ToList();

        /// <summary>A zero-direction ray: the nearest (lowest z) enabled collider holding the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is never read: every call tests only the origin point and picks the
            // holder with the lowest z, while Unity casts along the given direction.
            var hit = Colliders().Where(c => c.gameObject.layer != ignoreRaycastLayer && c.Contains(origin))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = hit, point = origin };
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var (amin, amax) = a.Bounds();
            var (bmin, bmax) = b.Bounds();
            // Boxes are compared by their world-axis bounds, so rotated boxes touch here whenever
            // those bounds do, unlike Unity, which tests the true shapes.
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
        }

        /// <summary>One fixed step: Enter/Stay/Exit messages for every overlapping pair.</summary>
        internal static void Step()
        {
            var all = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Pairs get messages with no Rigidbody2D on either object and are never pushed
                    // apart, unlike Unity, which needs a Rigidbody2D for contacts and resolves
                    // solid ones.
                    if (a.gameObject == b.gameObject || !a.Live || !b.Live) continue;
                    if (ignoredLayers.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) continue;
                    if (!Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool stay = touching.Contains((a, b));
                    Tell(a, b, stay ? "Stay" : "Enter");
                }
            // Only pairs with a trigger get an Exit, so OnCollisionExit2D is never sent, unlike
            // Unity, which sends it when two solid colliders part.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
                if (a && b && a.isTrigger | b.isTrigger) Tell(a, b, "Exit");
            touching = now;
        }

        static void Tell(Collider2D a, Collider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTrigger" + phase + "2D", b, SendMessageOptions.DontRequireReceiver);
                if (phase == "Exit" || b.Live && a.Live) b.gameObject.SendMessage("OnTrigger" + phase + "2D", a, SendMessageOptions.DontRequireReceiver);
            }
            else if (phase != "Exit")
            {
                a.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { collider = b }, SendMessageOptions.DontRequireReceiver);
                if (b.Live && a.Live) b.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { collider = a }, SendMessageOptions.DontRequireReceiver);
            }
        }

        internal static void Reset()
        {
            ignoredLayers.Clear();
            touching.Clear();
        }
    }
}
