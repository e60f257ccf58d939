// A stand-in for the Unity engine: its vectors, rotations and maths, in degrees where Unity
// uses degrees.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        /// <summary>
        /// Dot and Cross are internal in this stub, so scripts cannot call them, unlike Unity,
        /// where both are public.
        /// </summary>
        internal static float Dot(Vector3 a, Vector3 b) {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b) {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        /// <summary>
        /// The angle from one vector to the other, negative when their cross product points away
        /// from the axis; 0 when either is zero.
        /// </summary>
        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis) {
            float lengths = MathF.Sqrt(Dot(from, from) * Dot(to, to));
            if (lengths < 1e-15f) {
                return 0;
            }
            float angle = MathF.Acos(Math.Clamp(Dot(from, to) / lengths, -1f, 1f)) * 180 / MathF.PI;
            return Dot(axis, Cross(from, to)) < 0 ? -angle : angle;
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            float half = angle * MathF.PI / 360;
            Vector3 v = axis * MathF.Sin(half);
            return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
        }

        /// <summary>
        /// Rotates about z, then x, then y, as Unity does.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) {
            return AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, new Vector3(1, 0, 0)) * AngleAxis(euler.z, new Vector3(0, 0, 1));
        }

        /// <summary>
        /// The angles that Euler turns back into this rotation, each in [0, 360).
        /// </summary>
        public Vector3 eulerAngles {
            get {
                return new Vector3(
                    Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f))),
                    Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
                    Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
            }
        }

        static float Degrees(float radians) {
            return (radians * 180 / MathF.PI % 360 + 360) % 360;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public static float Sin(float f) {
            return MathF.Sin(f);
        }

        /// <summary>
        /// The shortest signed difference from current to target, in (-180, 180].
        /// </summary>
        public static float DeltaAngle(float current, float target) {
            float delta = ((target - current) % 360 + 360) % 360;
            return delta > 180 ? delta - 360 : delta;
        }
    }
}
