// A plain stand-in for the Unity engine: vectors, rotations, colours, bounds and the math helpers.
using System;

namespace UnityEngine {
    /// <summary>
    /// Vector, quaternion, colour and bounds math written directly in single-precision floats,
    /// following Unity's formulas; the note on the float Range marks where a result can differ from
    /// Unity's.
    /// </summary>
    public struct Vector2 {
        public float x, y;
        public Vector2 (float x, float y) { this.x = x; this.y = y; }
        public override string ToString () => $"({x:F2}, {y:F2})";
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator * (float d, Vector3 a) => a * d;
        public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

        public void Normalize () {
            var m = Mathf.Sqrt(x * x + y * y + z * z);
            this = m > 1e-5f ? this * (1 / m) : zero;
        }

        public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Degrees, applied as Unity does: z, then x, then y.</summary>
        public static Quaternion Euler (float x, float y, float z) {
            float h = Mathf.Deg2Rad / 2;
            var qx = new Quaternion(MathF.Sin(x * h), 0, 0, MathF.Cos(x * h));
            var qy = new Quaternion(0, MathF.Sin(y * h), 0, MathF.Cos(y * h));
            var qz = new Quaternion(0, 0, MathF.Sin(z * h), MathF.Cos(z * h));
            return qy * qx * qz;
        }

        public static Quaternion Euler (Vector3 e) => Euler(e.x, e.y, e.z);

        public static Quaternion LookRotation (Vector3 f) =>
            Euler(MathF.Atan2(-f.y, MathF.Sqrt(f.x * f.x + f.z * f.z)) / Mathf.Deg2Rad, MathF.Atan2(f.x, f.z) / Mathf.Deg2Rad, 0);

        public static Quaternion Inverse (Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
            t = Mathf.Clamp(t, 0, 1);
            if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            var q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
            var m = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator * (Quaternion q, Vector3 v) {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        /// <summary>Degrees from 0 to 360, the inverse of Euler.</summary>
        public Vector3 eulerAngles {
            get {
                float ex = MathF.Asin(Mathf.Clamp(-2 * (y * z - w * x), -1, 1));
                float ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Deg(ex), Deg(ey), Deg(ez));
            }
        }

        static float Deg (float radians) => (radians / Mathf.Deg2Rad % 360 + 360) % 360;
    }

    public static class Mathf {
        public const float Deg2Rad = MathF.PI / 180;
        public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
        public static int FloorToInt (float f) => (int)MathF.Floor(f);
        public static int RoundToInt (float f) => (int)MathF.Round(f);
        public static float Abs (float f) => MathF.Abs(f);
        public static float Sqrt (float f) => MathF.Sqrt(f);
        public static float Pow (float f, float p) => MathF.Pow(f, p);

        /// <summary>Lerp along the shorter way round, in degrees.</summary>
        public static float LerpAngle (float a, float b, float t) {
            var delta = ((b - a) % 360 + 360) % 360;
            if (delta > 180) delta -= 360;
            return a + delta * Clamp(t, 0, 1);
        }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// This never returns max, since NextDouble stays below 1, whereas Unity's float Range can
        /// return max as well as min.
        /// </summary>
        public static float Range (float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range (int min, int max) => min < max ? random.Next(min, max) : min;
    }

    public struct Color {
        public float r, g, b, a;
        public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString () => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
    }

    public struct Color32 {
        public byte r, g, b, a;
        public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color32 (Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
        static byte B (float f) => (byte)MathF.Round(Mathf.Clamp(f, 0, 1) * 255);
    }

    public struct Bounds {
        public Vector3 center, size;
        public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;

        public bool Intersects (Bounds o) =>
            min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
    }
}
