// Stand-in for the game engine (UnityEngine), host side: not engine API. What a device's engine
// does for the game: register each scene's builder and the Resources assets, load the first scene,
// step frames, set the touches and keys of a frame, and read what OpenURL and Quit asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested { get; internal set; }

		/// <summary>
		/// Scene loads, OpenURL and Quit are reported through this as they come.
		/// </summary>
		public static Action<string> Print = Console.WriteLine;

		/// <summary>
		/// Exceptions thrown by the game's scripts; the loop reports them and goes on.
		/// </summary>
		public static IReadOnlyList<Exception> Errors
		{
			get { return Engine.errors; }
		}

		public static string CurrentScene
		{
			get { return Engine.currentScene; }
		}

		/// <summary>
		/// The builder makes the scene's objects; their Awake runs after it returns.
		/// </summary>
		public static void RegisterScene(string name, Action builder)
		{
			Engine.sceneBuilders[name] = builder;
		}

		public static void RegisterResource(string name, Object asset)
		{
			Engine.resources[name] = asset;
		}

		/// <summary>
		/// Turns the object and its children into an asset that Instantiate copies.
		/// </summary>
		public static GameObject MakePrefab(GameObject root)
		{
			Engine.MakeAsset(root);
			return root;
		}

		public static void LoadFirstScene(string name)
		{
			Engine.LoadScene(name);
		}

		public static void Step(float deltaTime)
		{
			Engine.Step(deltaTime);
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.SetNext(touches, null);
		}

		public static void SetKeysDown(params KeyCode[] keys)
		{
			Input.SetNext(null, keys);
		}

		/// <summary>
		/// Destroys every object and clears time, input, resources, scenes and what was asked.
		/// </summary>
		public static void Reset()
		{
			Engine.Reset();
			OpenedUrls.Clear();
			QuitRequested = false;
			Screen.width = 960;
			Screen.height = 640;
			QualitySettings.SetQualityLevel(0);
		}
	}
}
