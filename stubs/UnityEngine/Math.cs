// Stands in for the Unity engine: the vector, rotation, colour and number types that the scripts use.
// A Quaternion here keeps the axes of its rotation rather than four components, and Random is not seeded.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, while Unity throws for indexes outside
		/// 0 to 2.
		/// </summary>
		public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public void Set(float newX, float newY, float newZ) {
			x = newX;
			y = newY;
			z = newZ;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		/// <summary>
		/// A critically damped spring toward target that arrives in about smoothTime.
		/// </summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
			float omega = 2f / smoothTime, step = omega * Time.deltaTime;
			float decay = MathF.Exp(-step);
			Vector3 offset = current - target;
			Vector3 drift = (currentVelocity + offset * omega) * Time.deltaTime;
			currentVelocity = (currentVelocity - drift * omega) * decay;
			return target + (offset + drift) * decay;
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion {
		Vector3 right, up, forward;

		public static Quaternion identity => new Quaternion { right = Vector3.right, up = Vector3.up, forward = Vector3.forward };

		public static Quaternion LookRotation(Vector3 forward) {
			Vector3 f = forward.normalized, r = Vector3.Cross(Vector3.up, f).normalized;
			return new Quaternion { right = r, up = Vector3.Cross(f, r), forward = f };
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point) => rotation.right * point.x + rotation.up * point.y + rotation.forward * point.z;
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
	}

	public static class Mathf {
		public const float Rad2Deg = 180f / MathF.PI;
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
	}

	public static class Random {
		static readonly System.Random numbers = new System.Random();
		/// <summary>
		/// The maximum is never returned here, since NextDouble stays below 1, while Unity's float
		/// Range can return it.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)numbers.NextDouble() * (maxInclusive - minInclusive);
		public static int Range(int minInclusive, int maxExclusive) => numbers.Next(minInclusive, maxExclusive);
	}
}
