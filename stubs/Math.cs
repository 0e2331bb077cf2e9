// Stand-in for the Unity engine: vectors, rotations (Unity's left-handed conventions), colours, curves and random numbers.
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public override string ToString() => $"({x:F1}, {y:F1})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => ((N.Vector3)this).Length();
		/// <summary>
		/// A zero vector gives NaN components here, unlike Unity, which returns the zero vector for
		/// very short vectors.
		/// </summary>
		public Vector3 normalized => N.Vector3.Normalize(this);
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
		public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);
		public static Vector3 operator -(Vector3 a) => N.Vector3.Negate(a);
		public static Vector3 operator *(Vector3 a, float d) => N.Vector3.Multiply(a, d);
		public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a, b);
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = from.magnitude * to.magnitude;
			return d == 0 ? 0 : Mathf.Acos(Mathf.Clamp(Dot(from, to) / d, -1, 1)) * Mathf.Rad2Deg;
		}
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity => N.Quaternion.Identity;
		public static implicit operator N.Quaternion(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
		public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
		public static Quaternion Euler(float x, float y, float z) =>
			N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad);
		public static Quaternion Inverse(Quaternion q) => N.Quaternion.Inverse(q);
		public static Quaternion operator *(Quaternion a, Quaternion b) => N.Quaternion.Multiply(a, b);
		public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v, q);
	}

	public static class Mathf
	{
		public const float Rad2Deg = 180f / System.MathF.PI, Deg2Rad = System.MathF.PI / 180f;
		public static float Abs(float f) => System.MathF.Abs(f);
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static float Atan(float f) => System.MathF.Atan(f);
		public static float Acos(float f) => System.MathF.Acos(f);
		public static float Tan(float f) => System.MathF.Tan(f);
		public static float Min(float a, float b) => System.MathF.Min(a, b);
		public static float Clamp(float v, float min, float max) => System.Math.Clamp(v, min, max);
		public static int Clamp(int v, int min, int max) => System.Math.Clamp(v, min, max);
		public static float Clamp01(float v) => Clamp(v, 0, 1);
		public static int FloorToInt(float f) => (int)System.MathF.Floor(f);
		public static int RoundToInt(float f) => (int)System.MathF.Round(f);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color magenta => new Color(1, 0, 1, 1);
		public static Color red => new Color(1, 0, 0, 1);
		public static Color white => new Color(1, 1, 1, 1);
		public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float time)
		{
			if (time <= keys[0].time)
				return keys[0].value;
			var b = keys.FirstOrDefault(k => k.time >= time);
			if (b.time < time)
				return keys[keys.Length - 1].value;
			var a = keys.Last(k => k.time < time);
			// Straight lines between neighbouring keys, unlike Unity, which follows each key's
			// tangents.
			return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		/// <summary>
		/// Max is never returned here, since NextDouble stays below 1, unlike Unity's float Range,
		/// which can return max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
}
