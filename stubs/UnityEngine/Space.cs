// Stand-in for Unity's vectors, rotation, camera and physics picking: Vector2/3, Quaternion (kept as
// Euler angles), Camera (one screen pixel is one world unit, looking along +z), BoxCollider and
// Physics.Raycast against the active colliders of the scene.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float this[int index] => index == 0 ? x : index == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString()
        {
            return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Camera : MonoBehaviour
    {
        private static Camera s_main;

        public static Camera main => s_main;

        private void Awake()
        {
            if (s_main == null)
            {
                s_main = this;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x, position.y, transform.position.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x, position.y, position.z - transform.position.z);
        }
    }

    public class Collider : Component
    {
    }

    /// <summary>A box of size around its transform's position.</summary>
    public class BoxCollider : Collider
    {
        /// <summary>
        /// The box has no center offset and ignores the transform's scale and rotation, unlike
        /// Unity's BoxCollider.
        /// </summary>
        public Vector3 size = Vector3.one;

        // The slab test: the distance along the ray where it enters the box, if it does.
        internal bool __Hit(Ray ray, out float distance)
        {
            // near starts at 0, so a ray whose origin is inside a box hits it at distance 0.
            // Unity's Physics.Raycast does not detect colliders that contain the ray's origin.
            float near = 0, far = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float low = transform.position[axis] - size[axis] / 2, high = transform.position[axis] + size[axis] / 2;
                float origin = ray.origin[axis], direction = ray.direction[axis];
                if (direction == 0)
                {
                    if (origin < low || origin > high)
                    {
                        near = float.MaxValue;
                    }
                    continue;
                }
                float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest active box collider on a layer in layerMask within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (GameObject root in GameObject.s_roots)
            {
                __Cast(root, ray, layerMask, ref hitInfo, ref nearest);
            }
            return hitInfo.collider != null;
        }

        private static void __Cast(GameObject go, Ray ray, int layerMask, ref RaycastHit hitInfo, ref float nearest)
        {
            if (!go.m_active)
            {
                return;
            }
            BoxCollider box = go.GetComponent<BoxCollider>();
            if (box != null && (layerMask & (1 << go.layer)) != 0 && box.__Hit(ray, out float distance) && distance <= nearest)
            {
                nearest = distance;
                hitInfo.collider = box;
            }
            foreach (Transform child in go.transform.m_children)
            {
                __Cast(child.gameObject, ray, layerMask, ref hitInfo, ref nearest);
            }
        }
    }
}
