// Stands in for the Unity engine's math types (4.x API): only what the game and its host call.
// System.Numerics does the quaternion math; angles are in degrees, as in the engine.
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }
		internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion {
		internal N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.n), angle * Mathf.Deg2Rad));
		}
		// Z first, then X, then Y, as the engine applies them.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));
		}
		public static Quaternion Inverse(Quaternion a) { return new Quaternion(N.Quaternion.Inverse(a.q)); }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
		public static Vector3 operator *(Quaternion a, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.n, a.q)); }

		public Vector3 eulerAngles {
			get {
				Vector3 forward = this * new Vector3(0, 0, 1), right = this * new Vector3(1, 0, 0), up = this * Vector3.up;
				float x = (float)System.Math.Asin(System.Math.Clamp(-forward.y, -1f, 1f)), y, z = 0;
				if (System.Math.Abs(forward.y) < 0.9999f) {
					y = Mathf.Atan2(forward.x, forward.z);
					z = Mathf.Atan2(right.y, up.y);
				} else {
					y = Mathf.Atan2(-right.z, right.x);
				}
				return new Vector3(Mathf.Repeat360(x * Mathf.Rad2Deg), Mathf.Repeat360(y * Mathf.Rad2Deg), Mathf.Repeat360(z * Mathf.Rad2Deg));
			}
		}
	}

	public struct Color {
		public float r, g, b, a;
		public static Color black { get { return new Color { a = 1 }; } }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(System.Math.PI / 180), Rad2Deg = (float)(180 / System.Math.PI);
		public const float Infinity = float.PositiveInfinity;
		public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
		internal static float Repeat360(float angle) { return (angle % 360 + 360) % 360; }

		// A critically damped spring, stepped exactly over one frame.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			// Unity approximates the exponential with a polynomial and stops at the target when a
			// step would pass it, so its results differ slightly from this exact decay.
			float omega = 2f / smoothTime, t = Time.deltaTime, decay = (float)System.Math.Exp(-omega * t);
			float offset = current - target, k = currentVelocity + omega * offset;
			currentVelocity = (currentVelocity - omega * k * t) * decay;
			return target + (offset + k * t) * decay;
		}

		// Takes the short way round to the target angle.
		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime) {
			float delta = ((target - current) % 360 + 540) % 360 - 180;
			return SmoothDamp(current, current + delta, ref currentVelocity, smoothTime);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random();
		public static int seed { set { generator = new System.Random(value); } }
		// The top is excluded for ints, as in the engine.
		public static int Range(int min, int max) { return min < max ? generator.Next(min, max) : min; }
		/// <summary>
		/// The maximum is never returned, since NextDouble stays below 1; Unity's float Range
		/// includes it.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}
}
