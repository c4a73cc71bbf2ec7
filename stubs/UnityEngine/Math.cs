// Stand-in for Unity's math types Vector2, Vector3, Quaternion, Color, Rect, Mathf and Random (headless engine stand-in).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Only a subset of Unity's math members is present. Vectors and colours compare with == when
    /// the squared difference is below 1e-10, but Equals compares exactly. Numbers are printed with
    /// the invariant culture, and Random wraps a single System.Random whose value includes both 0
    /// and 1.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }

        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
        public static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float t) { return a + (b - a) * t; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        // Equal within Unity's 1e-5 tolerance.
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

        public override bool Equals(object other) { return other is Vector2 v && x == v.x && y == v.y; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
        public override string ToString() { return Mathf.Format("({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 v && x == v.x && y == v.y && z == v.z; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public override string ToString() { return Mathf.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    /// <summary>
    /// Nothing in the stand-in rotates: every rotation is the identity.
    /// </summary>
    public struct Quaternion
    {
        /// <summary>
        /// Unity's identity is (0, 0, 0, 1) and differs from default(Quaternion), which is all
        /// zero; this fieldless struct makes the two the same value.
        /// </summary>
        public static Quaternion identity { get { return default(Quaternion); } }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        // Equal when the four channels differ by less than Unity's 1e-5 tolerance.
        public static bool operator ==(Color c1, Color c2)
        {
            float dr = c1.r - c2.r, dg = c1.g - c2.g, db = c1.b - c2.b, da = c1.a - c2.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }
        public static bool operator !=(Color c1, Color c2) { return !(c1 == c2); }

        public override bool Equals(object other) { return other is Color c && r == c.r && g == c.g && b == c.b && a == c.a; }
        public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
        public override string ToString() { return Mathf.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public Vector2 position { get { return new Vector2(x, y); } }
        public Vector2 size { get { return new Vector2(width, height); } }
        /// <summary>
        /// Unity's xMin is x and its xMax is x + width even for a negative width. Taking the
        /// smaller and larger end here means Contains also accepts an inverted rect, which Unity's
        /// Contains does only with allowInverse. For example, Rect(10, 0, -4, 2) contains (7, 1)
        /// here but not in Unity's one-argument Contains.
        /// </summary>
        public float xMin { get { return Math.Min(x, x + width); } }
        public float yMin { get { return Math.Min(y, y + height); } }
        public float xMax { get { return Math.Max(x, x + width); } }
        public float yMax { get { return Math.Max(y, y + height); } }

        public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }

        public override string ToString() { return Mathf.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
    }

    public static class Mathf
    {
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        // Unity prints numbers the same way in every locale.
        internal static string Format(string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// 0 to 1, both ends included.
        /// </summary>
        public static float value { get { return random.Next(0, (1 << 24) + 1) / (float)(1 << 24); } }

        /// <summary>
        /// min included, max excluded; min when the range is empty.
        /// </summary>
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }

        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}
