// Unity engine stand-in, not Unity: values, time, application, logging, PlayerPrefs (a file in
// the device folder, Application.persistentDataPath), JsonUtility (handed on to Newtonsoft.Json),
// and placeholders for sprites, sounds and vibration, which print what played.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public static float Clamp01(float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Abs(float value) { return Math.Abs(value); }
		public static int Abs(int value) { return Math.Abs(value); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int minInclusive, int maxExclusive) { return minInclusive >= maxExclusive ? minInclusive : random.Next(minInclusive, maxExclusive); }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// Here version is a settable field, and Game.Start sets it. Unity's Application.version is
		/// read-only and comes from the build.
		/// </summary>
		public static string version = "1.0";
		public static bool runInBackground;
		/// <summary>The device's data folder, set by the run: PlayerPrefs and the device id live here.</summary>
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "device");
		/// <summary>
		/// This stub always reports LinuxPlayer. Unity reports the platform the player actually
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void OpenURL(string url) { Engine.Notice("opened link " + url); }
		public static void Quit() { Engine.RequestQuit(); }
	}

	public static class Screen { public static int sleepTimeout; }
	public static class SleepTimeout { public const int NeverSleep = -1; }

	public class Logger { public bool logEnabled = true; }

	public static class Debug
	{
		public static Logger unityLogger = new Logger();
		/// <summary>Where the log goes; the host and the tests may point it elsewhere.</summary>
		public static TextWriter output = Console.Out;
		public static void Log(object message) { if (unityLogger.logEnabled) output.WriteLine(message); }
		/// <summary>Exceptions are always written to the error stream, so a broken callback is never silent here.</summary>
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
	}

	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (loadedFrom != file)
				{
					loadedFrom = file;
					values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
				}
				return values;
			}
		}

		/// <summary>
		/// Every Set rewrites the whole file at once, and this stub has no Save. Unity keeps
		/// changes in memory until PlayerPrefs.Save or quitting.
		/// </summary>
		static void Set(string key, object value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(values));
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) ? Convert.ToInt32(v) : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public static class SystemInfo
	{
		/// <summary>Made once per device folder and kept there.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(file))
				{
					Directory.CreateDirectory(Application.persistentDataPath);
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(file).Trim();
			}
		}
	}

	public static class JsonUtility
	{
		/// <summary>
		/// Each error is marked handled, so the bad member is skipped and the rest still loads.
		/// Unity's JsonUtility throws an ArgumentException on malformed JSON.
		/// </summary>
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { Error = (sender, e) => e.ErrorContext.Handled = true };
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	/// <summary>A blank placeholder: no image exists here, only the name.</summary>
	public class Sprite : Object { }

	/// <summary>No sound device here: playing prints what played.</summary>
	public class AudioSource : Behaviour
	{
		public void Play() { Engine.Notice("sound " + name); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Notice("vibration"); }
	}

	public class Canvas : Behaviour
	{
		/// <summary>No layout is drawn here.</summary>
		public static void ForceUpdateCanvases() { }
	}

	public class Material : Object { }
	public class Font : Object { public Material material = new Material(); }
	public class Renderer : Component { public Material sharedMaterial; }
	public class MeshRenderer : Renderer { }
	public enum TextAnchor { UpperLeft, MiddleCenter }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public Font font;
		public TextAnchor anchor;
		public int fontSize;
		public Color32 color;
		public string text;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Named by the scripts' using directives only; the host loads the one scene.</summary>
	public static class SceneManager { }
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Named by the scripts' using directives only.</summary>
	public static class Social { }
}
