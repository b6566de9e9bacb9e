using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// What the engine and its touch screen do around the scripts: frames of 1/30 s, touches held on
/// the sticks, taps on the controls, keys. Used by Program and by the tests.
/// </summary>
public static class Driver
{
	public const float FrameTime = 1f / 30f;

	/// <summary>
	/// A finger on a stick: it lands on the stick's centre, then is held at centre + offset.
	/// </summary>
	class Finger
	{
		public int id;
		public Vector2 start;
		public Vector2 point;
		public float radius;
		public TouchPhase phase;
	}

	static Finger[] fingers = new Finger[2];

	/// <summary>
	/// Clears the engine, registers the scenes and loads the given one.
	/// </summary>
	public static void Start(string scene = "StartScene")
	{
		EngineHost.Reset();
		fingers = new Finger[2];
		Scenes.Register();
		EngineHost.LoadFirstScene(scene);
	}

	/// <summary>
	/// One frame, with every finger still on the screen.
	/// </summary>
	public static void Step()
	{
		List<Touch> touches = new List<Touch>();
		for(int i = 0; i < fingers.Length; i++)
		{
			Finger finger = fingers[i];
			if(finger == null)
				continue;
			Touch touch = new Touch();
			touch.fingerId = finger.id;
			touch.phase = finger.phase;
			touch.position = finger.phase == TouchPhase.Began ? finger.start : finger.point;
			touches.Add(touch);

			if(finger.phase == TouchPhase.Ended)
				fingers[i] = null;
			else if(finger.phase == TouchPhase.Began)
				finger.phase = TouchPhase.Moved;
			else
				finger.phase = TouchPhase.Stationary;
		}
		EngineHost.SetTouches(touches.ToArray());
		EngineHost.Step(FrameTime);
	}

	/// <summary>
	/// Runs frames for the given seconds of game time, or until the game asks to quit.
	/// </summary>
	public static void Wait(float seconds)
	{
		int frames = (int)System.Math.Round(seconds / FrameTime);
		for(int i = 0; i < frames && !EngineHost.QuitRequested; i++)
			Step();
	}

	/// <summary>
	/// Taps the named button or toggle the way the UI layer delivers a touch (press, release,
	/// tap), then runs one frame. The name may be a path such as "optionsScreen/backButton".
	/// </summary>
	public static string Tap(string name)
	{
		UIButton button = Find<UIButton>(name);
		if(button == null)
			return "tap " + name + ": no such control on screen";
		bool enabled = button.controlIsEnabled;
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		button.OnInput(ref ptr);
		ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
		button.OnInput(ref ptr);
		ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		button.OnInput(ref ptr);
		Step();
		return "tap " + PathOf(button.transform) + (enabled ? "" : " (disabled)");
	}

	/// <summary>
	/// Moves the named slider to value (0 to 1), then runs one frame.
	/// </summary>
	public static string Slide(string name, float value)
	{
		UISlider slider = Find<UISlider>(name);
		if(slider == null)
			return "slide " + name + ": no such slider on screen";
		slider.Value = value;
		Step();
		return "slide " + PathOf(slider.transform) + " " + slider.Value.ToString("0.00", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Holds a finger on the "left" (move) or "right" (look) stick at x, y of its radius; the
	/// finger lands on the next frame and stays until StickOff.
	/// </summary>
	public static void Stick(string side, float x, float y)
	{
		int i = side == "left" ? 0 : 1;
		if(fingers[i] == null)
		{
			Finger finger = new Finger();
			finger.id = i;
			finger.phase = TouchPhase.Began;
			SWJoystick stick = FindStick(i == 0 ? SWJoystick.JoystickPosition.BOTTOM_LEFT : SWJoystick.JoystickPosition.BOTTOM_RIGHT);
			if(stick != null)
			{
				finger.start = stick.center;
				finger.radius = stick.radius;
			}
			else
			{
				// No stick on screen (paused): the finger lands where the stick's centre would be.
				float f = Screen.height / 320f;
				finger.start = new Vector2(i == 0 ? 110f * f : Screen.width - 110f * f, 65f * f);
				finger.radius = 70f;
			}
			fingers[i] = finger;
		}
		else if(fingers[i].phase != TouchPhase.Began)
		{
			fingers[i].phase = TouchPhase.Moved;
		}
		fingers[i].point = fingers[i].start + new Vector2(x, y) * fingers[i].radius;
	}

	/// <summary>
	/// Lifts the finger from the stick: Ended on the next frame, then no touch.
	/// </summary>
	public static void StickOff(string side)
	{
		int i = side == "left" ? 0 : 1;
		if(fingers[i] != null)
			fingers[i].phase = TouchPhase.Ended;
	}

	/// <summary>
	/// Escape (the back key) is down in the next frame, which runs.
	/// </summary>
	public static void KeyEscape()
	{
		EngineHost.SetKeysDown(KeyCode.Escape);
		Step();
	}

	/// <summary>
	/// The scene and, in the maze, the player, the enemy, the bugs, pause and game over.
	/// </summary>
	public static string State()
	{
		StringBuilder text = new StringBuilder();
		text.Append("scene " + EngineHost.CurrentScene);
		MazeBuilder maze = MazeBuilder.instance;
		if(maze != null)
		{
			CharacterScript player = maze.characterScript;
			text.Append("\nplayer tile " + (int)maze.playerPos.x + "," + (int)maze.playerPos.y + " heading " + player.transform.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture));
			text.Append("\nlifepoints " + Number(player.lifepoints) + " flashlight " + (player.flashlightOn ? "on " : "off ") + Number(player.flashlightEnergie) + " paint " + player.paintingCount);
			text.Append("\nenemy tile " + (int)maze.enemyPos.x + "," + (int)maze.enemyPos.y + " state " + maze.enemyScript.state);
			text.Append("\nbugs " + Object.FindObjectsOfType(typeof(Bug)).Length);
			text.Append("\npause " + maze.pause + " gameover " + maze.gameOver + (maze.gameOver ? (maze.win ? " win" : " lose") : ""));
		}
		return text.ToString();
	}

	static string Number(float value)
	{
		return value.ToString("0.#", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The active control of that name (or path) that is on screen, nearest the screen's middle:
	/// panels that are closed are parked far off at (1000, 1000) and cannot be touched.
	/// </summary>
	public static T Find<T>(string path) where T : Component
	{
		string[] names = path.Split('/');
		T best = null;
		float bestDistance = 0f;
		foreach(T control in (T[])Object.FindObjectsOfType(typeof(T)))
		{
			if(!Matches(control.transform, names))
				continue;
			Vector3 p = control.transform.position;
			float distance = new Vector2(p.x, p.y).magnitude;
			if(distance > 100f)
				continue;
			if(best == null || distance < bestDistance)
			{
				best = control;
				bestDistance = distance;
			}
		}
		return best;
	}

	static bool Matches(Transform t, string[] names)
	{
		for(int i = names.Length - 1; i >= 0; i--)
		{
			if(t == null || t.name != names[i])
				return false;
			t = t.parent;
		}
		return true;
	}

	static string PathOf(Transform t)
	{
		return t.parent != null ? t.parent.name + "/" + t.name : t.name;
	}

	static SWJoystick FindStick(SWJoystick.JoystickPosition side)
	{
		foreach(SWJoystick stick in (SWJoystick[])Object.FindObjectsOfType(typeof(SWJoystick)))
			if(stick.joystickPosition == side)
				return stick;
		return null;
	}
}
