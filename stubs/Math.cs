// Stand-in for the Unity engine's value types and maths, written from the scripts' calls.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>Holds doubles, so that quarter turns stay exact within float rounding.</summary>
    public struct Quaternion
    {
        public double x, y, z, w;

        public Quaternion(double x, double y, double z, double w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double length = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            double half = angle * Math.PI / 360;
            double sine = Math.Sin(half) / length;
            return new Quaternion(axis.x * sine, axis.y * sine, axis.z * sine, Math.Cos(half));
        }

        /// <summary>The engine's order: z first, then x, then y.</summary>
        public static Quaternion Euler(double x, double y, double z)
        {
            return AngleAxis((float) y, Vector3.up) * AngleAxis((float) x, new Vector3(1, 0, 0)) * AngleAxis((float) z, new Vector3(0, 0, 1));
        }

        public Vector3 eulerAngles
        {
            get
            {
                double pitch = Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))));
                double yaw = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double roll = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
        }

        static float Degrees(double radians)
        {
            double degrees = radians * 180 / Math.PI;
            return (float) (degrees < 0 ? degrees + 360 : degrees);
        }

        /// <summary>
        /// The product is normalized here, unlike Unity's multiplication, which returns the raw
        /// product without normalizing.
        /// </summary>
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z).Normalized();
        }

        internal Quaternion Normalized()
        {
            double length = Math.Sqrt(x * x + y * y + z * z + w * w);
            return new Quaternion(x / length, y / length, z / length, w / length);
        }

        internal Quaternion Inverse()
        {
            return new Quaternion(-x, -y, -z, w);
        }

        internal Point Turn(Point v)
        {
            // v + 2w(q x v) + 2q x (q x v), with q the vector part.
            double cx = y * v.z - z * v.y, cy = z * v.x - x * v.z, cz = x * v.y - y * v.x;
            return new Point(
                v.x + 2 * (w * cx + y * cz - z * cy),
                v.y + 2 * (w * cy + z * cx - x * cz),
                v.z + 2 * (w * cz + x * cy - y * cx));
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector3 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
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
    }

    public static class Mathf
    {
        /// <summary>Halves go to the even number.</summary>
        public static float Round(float f)
        {
            return (float) Math.Round(f);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            // This seeds System.Random, so a given seed yields a different sequence than Unity's
            // own generator would give.
            generator = new System.Random(seed);
        }

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }
}
