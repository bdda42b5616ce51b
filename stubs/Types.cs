// Stand-in for the Unity engine, not the engine: values, input, time, physics, audio and saved
// preferences, with only the members that the scripts call and the driver sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ")";
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, unlike Unity, which throws
		/// IndexOutOfRangeException for an index outside 0 to 2.
		/// </summary>
		public float this [int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);

		public override bool Equals (object other)
		{
			return other is Vector3 v && this == v;
		}

		/// <summary>
		/// Every vector hashes to 0 in this stub, unlike Unity, which hashes from the x, y and z
		/// components.
		/// </summary>
		public override int GetHashCode ()
		{
			return 0;
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var left = target - current;
			float distance = left.magnitude;
			return distance <= maxDistanceDelta ? target : current + left * (maxDistanceDelta / distance);
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public readonly record struct Color (float r, float g, float b, float a)
	{
		public static Color white => new Color (1, 1, 1, 1);
		public static Color green => new Color (0, 1, 0, 1);
		public static Color yellow => new Color (1, 0.92f, 0.016f, 1);
		public static Color cyan => new Color (0, 1, 1, 1);

		public override string ToString ()
		{
			return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
		}
	}

	public static class Mathf
	{
		public static float Floor (float f) => (float)Math.Floor (f);
		public static float Round (float f) => (float)Math.Round (f);
		public static int RoundToInt (float f) => (int)Math.Round (f);
		public static int Max (int a, int b) => Math.Max (a, b);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	/// <summary>What the driver feeds for the next frame; a press lasts one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool held;
		internal static bool pressed;
		public static readonly HashSet<string> keys = new HashSet<string> ();

		public static void Press (Vector3 at)
		{
			mousePosition = at;
			held = pressed = true;
		}

		/// <summary>
		/// The button number is ignored in this stub, so every button reads as the one state in
		/// held; Unity tracks the left, right and middle buttons apart.
		/// </summary>
		public static bool GetMouseButton (int button) => held;
		public static bool GetMouseButtonDown (int button) => pressed;
		public static bool GetKey (string name) => keys.Contains (name);
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Application
	{
		public static string loadedLevelName;
	}

	public static class GUI
	{
		// What OnGUI drew this frame, for the driver to read.
		public static readonly List<string> drawn = new List<string> ();

		public static void Label (Rect position, string text)
		{
			drawn.Add (text);
		}
	}

	/// <summary>Kept in a file (path), so that a later run sees what an earlier one saved.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values {
			get {
				if (values == null)
					values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();
				return values;
			}
		}

		public static int GetInt (string key, int defaultValue)
		{
			return Values.TryGetValue (key, out var value) ? value : defaultValue;
		}

		/// <summary>
		/// Each SetInt rewrites the whole file at once in this stub, whereas Unity keeps changes in
		/// memory until PlayerPrefs.Save is called or the application quits.
		/// </summary>
		public static void SetInt (string key, int value)
		{
			Values [key] = value;
			File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll ()
		{
			values = new Dictionary<string, int> ();
			File.Delete (path);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Component
	{
		public bool mute;

		public bool isPlaying { get; private set; }

		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class Animation : Component
	{
		public bool isPlaying { get; private set; }

		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class RectTransform : Component
	{
		public Rect rect;
		public Vector2 offsetMin, offsetMax;
	}

	/// <summary>A box of size around transform.position.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = new Vector3 (1, 1, 1);

		public Bounds bounds { get { return new Bounds (transform.position, size); } }

		internal bool Overlaps (Collider other)
		{
			for (int i = 0; i < 3; i++)
				if (Math.Abs (transform.position [i] - other.transform.position [i]) >= (size [i] + other.size [i]) / 2)
					return false;
			return true;
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds (Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public bool Contains (Vector3 point)
		{
			for (int i = 0; i < 3; i++)
				if (Math.Abs (point [i] - center [i]) > size [i] / 2)
					return false;
			return true;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public class Camera : Component
	{
		// The active camera tagged "MainCamera".
		public static Camera main { get { return Engine.objects.Where (o => o.activeInHierarchy && o.CompareTag ("MainCamera")).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null); } }

		// A top-down ray from the camera, one screen unit per world unit.
		public Ray ScreenPointToRay (Vector3 position)
		{
			return new Ray (transform.position + new Vector3 (position.x, 0, position.y), new Vector3 (0, -1, 0));
		}
	}

	public static class Physics
	{
		// The nearest enabled collider box that the ray crosses, triggers included.
		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = default (RaycastHit);
			float best = float.MaxValue;
			foreach (var c in Engine.Colliders ()) {
				float near = 0, far = float.MaxValue;
				for (int i = 0; i < 3 && near <= far; i++) {
					float low = c.transform.position [i] - c.size [i] / 2, high = low + c.size [i];
					float o = ray.origin [i], d = ray.direction [i];
					if (d == 0) {
						if (o < low || o > high)
							far = -1;
					} else {
						near = Math.Max (near, Math.Min ((low - o) / d, (high - o) / d));
						far = Math.Min (far, Math.Max ((low - o) / d, (high - o) / d));
					}
				}
				if (near <= far && near < best) {
					best = near;
					hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * near };
				}
			}
			return hit.collider != null;
		}
	}
}
