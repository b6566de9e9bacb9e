// Stand-in for the game engine (UnityEngine): time, screen, input, application, settings,
// resources, player preferences and debug output. The host (EngineHost) sets the screen, the
// touches and keys of each frame, and reads what OpenURL and Quit asked for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Touches and keys passed to SetNext are seen only from the next BeginFrame until EndFrame,
	/// and PlayerPrefs reads its tab-separated file on first use and writes it on Save.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		private static Touch[] s_PendingTouches = new Touch[0];
		private static KeyCode[] s_PendingKeys = new KeyCode[0];
		private static Touch[] s_Touches = new Touch[0];
		private static KeyCode[] s_Keys = new KeyCode[0];

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Array.IndexOf(s_Keys, key) >= 0;
		}

		internal static void SetNext(Touch[] touches, KeyCode[] keys)
		{
			if (touches != null) s_PendingTouches = touches;
			if (keys != null) s_PendingKeys = keys;
		}

		internal static void BeginFrame()
		{
			s_Touches = s_PendingTouches;
			s_Keys = s_PendingKeys;
			s_PendingTouches = new Touch[0];
			s_PendingKeys = new KeyCode[0];
		}

		internal static void EndFrame()
		{
			s_Touches = new Touch[0];
			s_Keys = new KeyCode[0];
		}

		internal static void Clear()
		{
			s_PendingTouches = new Touch[0];
			s_PendingKeys = new KeyCode[0];
			EndFrame();
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static bool isPlaying
		{
			// Always true here; in the engine it is false in the editor outside play mode.
			get { return true; }
		}

		/// <summary>
		/// The scene changes at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingScene = name;
		}

		public static void OpenURL(string url)
		{
			// Nothing is opened; the URL is only recorded and printed, where the engine opens it.
			EngineHost.OpenedUrls.Add(url);
			EngineHost.Print("[url] " + url);
		}

		public static void Quit()
		{
			EngineHost.QuitRequested = true;
			EngineHost.Print("[quit]");
		}
	}

	public static class QualitySettings
	{
		private static int s_Level;

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		public static void SetQualityLevel(int index)
		{
			s_Level = index;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			// A fixed value; the engine gives the model of the device it runs on.
			get { return "PC"; }
		}

		public static bool supportsShadows
		{
			get { return true; }
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Engine.resources.TryGetValue(path, out Object asset);
			return asset;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	/// <summary>
	/// Kept in memory and in a file beside the program, as the engine keeps them on a device.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_Values;

		private static string FilePath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts[0] == "i") s_Values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
							if (parts[0] == "f") s_Values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
							if (parts[0] == "s") s_Values[parts[1]] = parts[2];
						}
					}
				}
				return s_Values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (var entry in Values)
			{
				string kind = entry.Value is int ? "i" : entry.Value is float ? "f" : "s";
				lines.Add(kind + "\t" + entry.Key + "\t" + Convert.ToString(entry.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		/// <summary>
		/// Draws nothing, where the engine draws the ray in the scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;

		/// <summary>
		/// Draws nothing, unlike the engine.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void Label(Rect position, string text)
		{
		}
	}
}
