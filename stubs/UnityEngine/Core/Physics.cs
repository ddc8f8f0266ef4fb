// Stand-in for Unity's 3D physics as the game uses it: colliders, rigidbodies moved by their velocity each fixed step, ignored pairs.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; set; }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = 14,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>
        /// Moves the position by velocity times dt and nothing else: there is no gravity and no
        /// collision response, as Unity's Rigidbody has.
        /// </summary>
        internal void Step(float dt)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            var v = velocity;
            var c = constraints;
            var move = new Vector3(
                (c & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : v.x * dt,
                (c & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : v.y * dt,
                (c & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : v.z * dt);
            if (move != Vector3.zero)
            {
                transform.position += move;
            }
        }
    }

    public static class Physics
    {
        private static readonly HashSet<(Collider, Collider)> _ignored = new HashSet<(Collider, Collider)>();
        private static readonly HashSet<(int, int)> _ignoredLayers = new HashSet<(int, int)>();

        /// <summary>
        /// Pairs are only recorded, in both orders; nothing here reads them, since this stub
        /// detects no collisions.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore)
            {
                _ignored.Add((collider1, collider2));
                _ignored.Add((collider2, collider1));
            }
            else
            {
                _ignored.Remove((collider1, collider2));
                _ignored.Remove((collider2, collider1));
            }
        }


        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                _ignoredLayers.Add((layer1, layer2));
                _ignoredLayers.Add((layer2, layer1));
            }
            else
            {
                _ignoredLayers.Remove((layer1, layer2));
                _ignoredLayers.Remove((layer2, layer1));
            }
        }
    }
}
