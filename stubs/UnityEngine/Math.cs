// Stand-in for Unity's value types and math: vectors, colours, Mathf and Random.
using System;

namespace UnityEngine
{
	public record struct Vector2 (float x, float y);

	/// <summary>
	/// Record equality is exact here; Unity's == treats vectors within a tiny distance as equal.
	/// </summary>
	public record struct Vector3 (float x, float y, float z)
	{
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator * (Vector3 a, float f) => new Vector3 (a.x * f, a.y * f, a.z * f);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp (t, 0f, 1f);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public record struct Vector4 (float x, float y, float z, float w);

	public record struct Color (float r, float g, float b, float a)
	{
		public static Color white => new Color (1, 1, 1, 1);
		public static implicit operator Color (Vector4 v) => new Color (v.x, v.y, v.z, v.w);
		public static implicit operator Vector4 (Color c) => new Vector4 (c.r, c.g, c.b, c.a);
	}

	/// <summary>
	/// An empty struct: rotations carry no values, so rotating has no effect here.
	/// </summary>
	public struct Quaternion { }

	public static class Mathf
	{
		public static int FloorToInt (float f) => (int)Math.Floor (f);
		public static int Min (int a, int b) => Math.Min (a, b);
	}

	public static class Random
	{
		static System.Random random = new System.Random ();
		public static void InitState (int seed) => random = new System.Random (seed);
		// The upper bound is excluded, as in Unity's int overload.
		public static int Range (int min, int max) => random.Next (min, max);
	}
}
