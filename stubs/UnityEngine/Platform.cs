// Stands in for the Unity engine's platform services: Application, Screen, Input (touch 0 and the
// back key, set by the host through EngineLoop), PlayerPrefs kept in a file under
// persistentDataPath, Debug, Physics2D (no colliders: there is no scene art) and the inspector
// attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Indonesian, Italian, Japanese, Korean, Portuguese, Russian, Spanish }

	public sealed class Application
	{
		static string s_dataPath = Path.Combine(Path.GetTempPath(), "game-data");

		/// <summary>Set by the host (its --data folder).</summary>
		public static string persistentDataPath
		{
			get { return s_dataPath; }
			// This is read-only in Unity; this stub lets the host set it, creates the folder and
			// drops the cached prefs so they reload from the new place.
			set
			{
				s_dataPath = value;
				Directory.CreateDirectory(value);
				PlayerPrefs.s_prefs = null;
			}
		}

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; }

		/// <summary>There is no browser: the address is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public sealed class Screen
	{
		/// <summary>
		/// The size is fixed at 720 by 1280, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static int sleepTimeout { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public sealed class Input
	{
		public static bool multiTouchEnabled { get; set; }
		public static int touchCount { get { return EngineLoop.touchDown ? 1 : 0; } }
		public static Vector3 mousePosition { get { return EngineLoop.touchPosition; } }
		/// <summary>
		/// The index is ignored and the phase is always Began, unlike Unity, which reports each
		/// touch's own phase.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch { phase = TouchPhase.Began, position = EngineLoop.touchPosition }; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && EngineLoop.backKey; }
	}

	public sealed class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public sealed class PlayerPrefs
	{
		internal static Dictionary<string, JsonElement> s_prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JsonElement> Prefs
		{
			get
			{
				if (s_prefs == null)
					s_prefs = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				return s_prefs;
			}
		}

		static void Set(string key, object value)
		{
			Prefs[key] = JsonSerializer.SerializeToElement(value);
			// Every write goes to the file at once; Unity writes on Save or on quit.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
	}

	public class Collider2D : Behaviour { }

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Physics2D
	{
		/// <summary>No scene art, so no colliders: nothing is ever hit.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D(); }
	}

	public struct LayerMask
	{
		static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string layerName)
		{
			// An unknown name gets a new layer here; Unity returns -1.
			if (!s_layers.Contains(layerName))
				s_layers.Add(layerName);
			return s_layers.IndexOf(layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
				mask |= 1 << NameToLayer(n);
			return mask;
		}
	}

	public class PropertyAttribute : Attribute { }

	public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }

	public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }

	public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }

	public class HideInInspector : Attribute { }

	public class SerializeField : Attribute { }
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		event Action m_calls;
		public void AddListener(Action call) { m_calls += call; }
		public void Invoke() { m_calls?.Invoke(); }
	}
}
