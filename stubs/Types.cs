// Stand-in for the Unity engine: maths, physics, time, settings, sound, logs, UI and attributes.
namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new (0f, 1f, 0f);
		public static Vector3 right => new (1f, 0f, 0f);
		/// <summary>
		/// Any index other than 0 or 1 gives z, where Unity throws.
		/// </summary>
		public float this [int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		/// <summary>
		/// A zero vector gives NaN components here, where Unity gives the zero vector.
		/// </summary>
		public Vector3 normalized => this * (1f / magnitude);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new (a.x * d, a.y * d, a.z * d);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Cross (Vector3 a, Vector3 b) => new (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new (0f, 0f, 0f, 1f);
		public static Quaternion Inverse (Quaternion q) => new (-q.x, -q.y, -q.z, q.w);

		// Degrees, applied z first, then x, then y.
		public static Quaternion Euler (float x, float y, float z) => Axis (Vector3.up, y) * Axis (Vector3.right, x) * Axis (new Vector3 (0f, 0f, 1f), z);
		public static Quaternion Euler (Vector3 euler) => Euler (euler.x, euler.y, euler.z);

		static Quaternion Axis (Vector3 axis, float degrees) {
			float s = MathF.Sin (degrees * MathF.PI / 360f);
			return new (axis.x * s, axis.y * s, axis.z * s, MathF.Cos (degrees * MathF.PI / 360f));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new (q.x, q.y, q.z), t = Vector3.Cross (u, v) * 2f;
			return v + t * q.w + Vector3.Cross (u, t);
		}

		// Read off the rotation matrix; at a pitch of ±90 the roll is folded into the yaw.
		public Vector3 eulerAngles {
			get {
				float sx = Mathf.Clamp (2f * (w * x - y * z), -1f, 1f);
				if (MathF.Abs (sx) > 0.99999f)
					return new (Degrees (MathF.Sign (sx) * MathF.PI / 2f), Degrees (MathF.Atan2 (sx * 2f * (x * y - w * z), 1f - 2f * (y * y + z * z))), 0f);
				return new (Degrees (MathF.Asin (sx)), Degrees (MathF.Atan2 (2f * (x * z + w * y), 1f - 2f * (x * x + y * y))), Degrees (MathF.Atan2 (2f * (x * y + w * z), 1f - 2f * (x * x + z * z))));
			}
		}

		static float Degrees (float radians) => (radians * 180f / MathF.PI + 360f) % 360f;
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0f, 1f);
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int CeilToInt (float f) => (int)MathF.Ceiling (f);
	}

	public struct Color {
		public float r, g, b, a;
		public static Color white => new () { r = 1f, g = 1f, b = 1f, a = 1f };
	}

	public class Rigidbody : Component {
		public Vector3 velocity, centerOfMass;
		public bool freezeRotation;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	// Axis-aligned.
	public class BoxCollider : Collider {
		public Vector3 center, size = new (1f, 1f, 1f);
	}

	public class WheelCollider : Collider {
		public float radius, suspensionDistance;
	}

	public class Collision {
		public Vector3 relativeVelocity;
		public GameObject gameObject;
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics {
		// The nearest active box that the ray enters within maxDistance; a box that holds the origin is not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = default;
			Vector3 d = direction.normalized;
			// Only BoxColliders count and layers are not checked, where Unity tests every collider
			// type and by default skips the Ignore Raycast layer.
			foreach (BoxCollider box in Engine.Components<BoxCollider> ()) {
				Vector3 min = box.transform.position + box.center - box.size * 0.5f, max = min + box.size;
				float enter = float.NegativeInfinity, exit = maxDistance;
				for (int i = 0; i < 3; i++) {
					float t1 = (min [i] - origin [i]) / d [i], t2 = (max [i] - origin [i]) / d [i];
					enter = Math.Max (enter, Math.Min (t1, t2));
					exit = Math.Min (exit, Math.Max (t1, t2));
				}
				if (enter > 0f && enter <= exit && (hit.collider == null || enter < hit.distance))
					hit = new RaycastHit { point = origin + d * enter, distance = enter, collider = box };
			}
			return hit.collider != null;
		}
	}

	public struct LayerMask {
		static Dictionary<string, int> layers;

		// The engine's built-in layers and the project's own, from its layer settings.
		public static int NameToLayer (string layerName) {
			layers ??= new (System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>> (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "ProjectSettings", "Layers.json")))) {
				["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5
			};
			return layerName != null && layers.TryGetValue (layerName, out int layer) ? layer : -1;
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float time { get; internal set; }
		// A frame lasts 0.02 s.
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Application {
		public static int targetFrameRate = -1;
		public static event Action quitting;
		public static void Quit () => quitting?.Invoke ();
	}

	public static class QualitySettings {
		static int level;
		public static void SetQualityLevel (int index) => level = index;
		public static int GetQualityLevel () => level;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
		public static void LogError (object message) => Console.WriteLine ("Error: " + message);
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	// Blank placeholders, known by their names.
	public class AudioClip : Object {
		/// <summary>
		/// Every clip lasts 1 s unless its asset sets another length; in Unity the length comes
		/// from the clip's audio data.
		/// </summary>
		public float length = 1f;
	}

	public class Sprite : Object { }

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1f, minDistance, maxDistance;
		public bool loop;
		bool playing;
		float end;
		public bool isPlaying => playing && (loop || Time.time < end);

		public void Play () {
			playing = true;
			end = Time.time + clip.length;
		}
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) { }
	}

	public class SpaceAttribute : Attribute { }
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
	}
}
