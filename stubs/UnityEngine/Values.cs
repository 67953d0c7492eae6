// Stand-in for the Unity engine (UnityEngine): the value types, enums and attributes that the
// scripts use.
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2 (0f, 0f); }
		}

		public static Vector2 up {
			get { return new Vector2 (0f, 1f); }
		}

		public static Vector2 operator + (Vector2 a, Vector2 b) {
			return new Vector2 (a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator - (Vector2 a, Vector2 b) {
			return new Vector2 (a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator * (Vector2 a, float d) {
			return new Vector2 (a.x * d, a.y * d);
		}

		public static Vector2 operator * (float d, Vector2 a) {
			return a * d;
		}

		public static Vector2 operator / (Vector2 a, float d) {
			return new Vector2 (a.x / d, a.y / d);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0f);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 (float x, float y) : this (x, y, 0f) {
		}

		public static Vector3 zero {
			get { return new Vector3 (0f, 0f, 0f); }
		}

		public static Vector3 up {
			get { return new Vector3 (0f, 1f, 0f); }
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Max (0f, Math.Min (1f, t));
			return a + (b - a) * t;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator * (float d, Vector3 a) {
			return a * d;
		}

		public static Vector3 operator / (Vector3 a, float d) {
			return new Vector3 (a.x / d, a.y / d, a.z / d);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// Holds the rotation as Euler angles, each kept in [0, 360).
	/// </summary>
	public struct Quaternion {
		/// <summary>
		/// Only the three angles are kept, each wrapped on its own, so eulerAngles reads back
		/// exactly what Euler was given, whereas Unity stores a unit quaternion and may read the
		/// same rotation back as a different triple.
		/// </summary>
		Vector3 angles;

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { angles = new Vector3 (Wrap (x), Wrap (y), Wrap (z)) };
		}

		public Vector3 eulerAngles {
			get { return angles; }
		}

		static float Wrap (float angle) {
			angle %= 360f;
			return angle < 0f ? angle + 360f : angle;
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color (float r, float g, float b) : this (r, g, b, 1f) {
		}
	}

	/// <summary>
	/// A bit per layer.
	/// </summary>
	public struct LayerMask {
		int mask;

		public static implicit operator int (LayerMask layerMask) {
			return layerMask.mask;
		}

		public static implicit operator LayerMask (int mask) {
			return new LayerMask { mask = mask };
		}
	}

	public static class Mathf {
		public static float Abs (float f) {
			return Math.Abs (f);
		}
	}

	public static class Random {
		static readonly System.Random generator = new System.Random ();

		/// <summary>
		/// max is excluded.
		/// </summary>
		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}
	}

	/// <summary>
	/// These members are numbered 0, 1 and 2 here, whereas Unity gives these keys the values 32,
	/// 114 and 323, so any cast to or from int differs.
	/// </summary>
	public enum KeyCode {
		Space,
		R,
		Mouse0
	}

	public enum ForceMode2D {
		Force,
		Impulse
	}

	public sealed class SerializeField : Attribute {
	}

	public sealed class HideInInspector : Attribute {
	}

	public class GUIStyle {
	}
}
