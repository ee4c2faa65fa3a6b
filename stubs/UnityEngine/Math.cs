// A stand-in for Unity's API, not the engine: vectors, rays, planes and the raycast against box
// colliders.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Gives the scripts vector, ray, plane and raycast math shaped like Unity's; the vector
    /// indexer here returns z for any index other than 0 or 1, where Unity throws.
    /// </summary>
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
        public static Vector3 up => new Vector3(0, 1, 0);
        public float this[int index] => index == 0 ? x : index == 1 ? y : z;
        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Plane
    {
        Vector3 normal;
        float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public bool Raycast(Ray ray, out float enter)
        {
            float facing = Vector3.Dot(ray.direction, normal);
            enter = facing == 0 ? 0 : -(Vector3.Dot(ray.origin, normal) + distance) / facing;
            return enter > 0;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest hit among enabled box colliders on active objects, boxes of size around the object.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // Only box colliders count, axis-aligned around the object's position, ignoring
            // rotation and scale; a ray starting inside a box hits it at the ray's origin, unlike
            // Unity, which does not detect such a collider.
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (BoxCollider box in Engine.Active<BoxCollider>().Where(b => b.enabled))
            {
                Vector3 low = box.transform.position - box.size * 0.5f;
                Vector3 high = box.transform.position + box.size * 0.5f;
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    if (ray.direction[i] == 0)
                    {
                        if (ray.origin[i] < low[i] || ray.origin[i] > high[i])
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float t1 = (low[i] - ray.origin[i]) / ray.direction[i];
                    float t2 = (high[i] - ray.origin[i]) / ray.direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < nearest)
                {
                    nearest = near;
                    hit.point = ray.GetPoint(near);
                    hit.collider = box;
                }
            }
            return hit.collider != null;
        }
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }
}
