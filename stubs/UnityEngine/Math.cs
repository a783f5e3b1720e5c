// Stand-in for UnityEngine's value types and math: Vector2/3/4, Quaternion, Rect, Color, Bounds,
// Mathf and Random (seeded, so a run is the same every time).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public void Set(float x, float y) { this.x = x; this.y = y; }
		public static float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp(t, 0, 1); return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float this[int i]
		{
			// This indexer is read only, while Unity's Vector3 indexer can also set a component.
			get { return i == 0 ? x : i == 1 ? y : i == 2 ? z : throw new IndexOutOfRangeException("Invalid Vector3 index!"); }
		}
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public static Vector3 Normalize(Vector3 v) { float m = Distance(v, zero); return m > 1e-5f ? v / m : zero; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		/// <summary>
		/// These fields are internal here, while Unity's Quaternion exposes x, y, z and w publicly.
		/// </summary>
		internal float x, y, z, w;
		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = Vector3.Normalize(axis);
			double h = angle * Math.PI / 360, s = Math.Sin(h);
			return new Quaternion((float)(n.x * s), (float)(n.y * s), (float)(n.z * s), (float)Math.Cos(h));
		}
		/// <summary>
		/// Unity offers this product as the * operator. This stub defines no operators, so only
		/// code in the same assembly can combine rotations.
		/// </summary>
		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Bounds
	{
		/// <summary>
		/// The body is empty, so center and size are dropped, whereas Unity's Bounds keeps them.
		/// </summary>
		public Bounds(Vector3 center, Vector3 size) { }
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Log10(float f) { return (float)Math.Log10(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	}

	public static class Random
	{
		/// <summary>
		/// The seed is fixed at 0, so every run and every Host.Reset gives the same sequence.
		/// Unity's generator starts from a different seed each run.
		/// </summary>
		static System.Random rng = new System.Random(0);
		internal static void Reseed() { rng = new System.Random(0); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// NextDouble never returns 1, so this stays below 1.0, while Unity's value can be exactly
		/// 1.0.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }
	}
}
