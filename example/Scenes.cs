/*
 * Register maps each scene name to a builder. When EngineHost loads that name, it runs the
 * builder, which creates the scene's GameObjects and fills the fields of their scripts. Every
 * builder begins with RegisterResources, so the SoundManager prefab is in Resources whichever
 * scene is built first. Panels that are not shown are built at the parked position, beyond the
 * 100-unit reach that Driver.Find allows, so Driver.Tap reports their buttons as not on screen
 * until something moves them. The maze scene and its prefabs are built in the other part of this
 * class.
 */
using UnityEngine;

/// <summary>
/// One builder per scene the game loads. A builder makes the scene's objects and sets the fields
/// that the scripts read, as the scene file would; the engine then wakes them.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// An x and y of 1000 keep a panel's controls far beyond the 100 units from the screen's middle
	/// that Driver.Find accepts. The rating popup, the pause screen and the pause screen's panels
	/// use the same x and y with their own z.
	/// </summary>
	static readonly Vector3 parked = new Vector3(1000f, 1000f, -1f);

	/// <summary>
	/// These names are the ones Driver.Start and the scripts load by. Driver.Start calls this after
	/// EngineHost.Reset, so the table is filled again on every start.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene("StartScene", StartScene);
		EngineHost.RegisterScene("LoadingScene", LoadingScene);
		EngineHost.RegisterScene("Maze", Maze);
		EngineHost.RegisterScene("EndScene", EndScene);
		EngineHost.RegisterScene("EndSceneLite", EndSceneLite);
	}

	/// <summary>
	/// The "SoundManager" prefab that SoundManager.Instance loads from Resources; made once, while
	/// the first scene is built.
	/// </summary>
	static void RegisterResources()
	{
		// Resources.Load finds nothing until the prefab is registered, so once it is, later builds
		// skip this.
		if(Resources.Load("SoundManager") == null)
			EngineHost.RegisterResource("SoundManager", EngineHost.MakePrefab(SoundManagerObject()));
	}

	/// <summary>
	/// Builds a live SoundManager object with its clips, whose lengths are in seconds.
	/// RegisterResources turns one of these into the prefab, and StartScene calls this again for an
	/// object that sits in the scene itself.
	/// </summary>
	static GameObject SoundManagerObject()
	{
		GameObject go = new GameObject("SoundManager");
		go.tag = "SoundManager";
		SoundManager manager = go.AddComponent<SoundManager>();
		manager.menuMusic = Make.Clip("menuMusic", 60f);
		manager.transitionMusic = Make.Clip("transitionMusic", 6f);
		manager.ingameMusic = Make.Clip("ingameMusic", 60f);
		manager.openDoorMusic = Make.Clip("openDoorMusic", 4f);
		manager.menuClickSFX = Make.Clip("menuClick", 0.2f);
		return go;
	}

	/// <summary>
	/// The start screen's script gets the buttons, the background renderer and three panels. The
	/// panels are root objects, so Driver paths such as "optionsScreen/backButton" begin at the
	/// panel.
	/// </summary>
	static void StartScene()
	{
		RegisterResources();
		// The UI camera is tagged MainCamera here because this scene has no player camera; the
		// maze and EndScene leave it Untagged.
		Make.UICamera("MainCamera");
		SoundManagerObject();
		// This is the one builder that adds an EveryplayListener outright; the others add one only
		// when EveryplayListener.instance is null.
		new GameObject("EveryplayListener").AddComponent<EveryplayListener>();
		new GameObject("UniBillWrapper").AddComponent<UniBillWrapper>();
		new GameObject("FirstOfAllLoadingScript").AddComponent<FirstOfAllLoadingScript>();

		GameObject background = Make.Obj("background", null, new Vector3(0f, 0f, 5f));
		Make.Mesh(background).material = Make.Material(Color.gray);

		GameObject screen = Make.Obj("StartScreen", null);
		StartScreenScript start = screen.AddComponent<StartScreenScript>();
		// The renderer can be read back with GetComponent because Make.Mesh added a MeshRenderer
		// to the background just before.
		start.backroundRenderer = background.GetComponent<MeshRenderer>();
		// Positions are in UI camera units. An orthographicSize of 3.2 makes the screen 6.4 high,
		// from -3.2 to 3.2, so y 1 is above the middle and -2.4 is near the bottom.
		start.playButton = Make.Button("playButton", screen, new Vector3(0f, 1f, 0f));
		start.playBugModeButton = Make.Button("playBugModeButton", screen, new Vector3(0f, 0.3f, 0f));
		start.optionsButton = Make.Button("optionsButton", screen, new Vector3(-2.5f, -1.2f, 0f));
		start.infoButton = Make.Button("infoButton", screen, new Vector3(0f, -1.2f, 0f));
		start.statsButton = Make.Button("statsButton", screen, new Vector3(2.5f, -1.2f, 0f));
		start.removeAdsButton = Make.Button("removeAdsButton", screen, new Vector3(0f, -2.4f, 0f));
		// everyPlayIcon is a sprite, not a UIButton, so Driver.Tap cannot find it.
		start.everyPlayIcon = Make.Sprite("everyPlayIcon", screen, new Vector3(4.2f, 2.6f, 0f), 0.6f, 0.6f).gameObject;
		start.optionsScreen = OptionsPanel();
		start.infoScreen = InfoPanel();
		start.statsScreen = StatsPanel();

		// The rating popup is parked like the panels, at z -2, so its three buttons stay out of
		// Driver.Find's reach until something moves it.
		GameObject rate = Make.Obj("RatePopup", null, new Vector3(1000f, 1000f, -2f));
		RatePopup popup = rate.AddComponent<RatePopup>();
		popup.rateB = Make.Button("rateB", rate, new Vector3(0f, 0.8f, 0f));
		popup.rateLaterB = Make.Button("rateLaterB", rate, new Vector3(0f, 0f, 0f));
		popup.rateNeverB = Make.Button("rateNeverB", rate, new Vector3(0f, -0.8f, 0f));
	}

	/// <summary>
	/// The options panel with its control settings, parked off screen; both the start screen and
	/// the pause screen have one.
	/// </summary>
	static Transform OptionsPanel()
	{
		// Both StartScene and PausePanel call this builder, so each of those scenes gets its own
		// panel object with the same names.
		GameObject panel = Make.Obj("optionsScreen", null, parked);
		OptionsScreenScript options = panel.AddComponent<OptionsScreenScript>();
		options.headline = Make.Text("headline", panel, new Vector3(0f, 2.7f, 0f));
		options.sliderX = Make.Control<UISlider>("sliderX", panel, new Vector3(0f, 1.9f, 0f));
		options.sliderY = Make.Control<UISlider>("sliderY", panel, new Vector3(0f, 1.2f, 0f));
		options.leaderboards = Make.Button("leaderboards", panel, new Vector3(-2.5f, -1.6f, 0f));
		options.achievements = Make.Button("achievements", panel, new Vector3(2.5f, -1.6f, 0f));
		// The GPS buttons sit at the same spots as leaderboards and achievements. If both buttons
		// of a pair are active, Driver.Find keeps the one it meets first, since only a strictly
		// nearer control replaces it.
		options.leaderboardsGPS = Make.Button("leaderboardsGPS", panel, new Vector3(-2.5f, -1.6f, 0f));
		options.achievementsGPS = Make.Button("achievementsGPS", panel, new Vector3(2.5f, -1.6f, 0f));
		options.moreGames = Make.Button("moreGames", panel, new Vector3(-2.5f, -2.4f, 0f));
		options.restoreButton = Make.Button("restoreButton", panel, new Vector3(2.5f, -2.4f, 0f));
		options.backButton = Make.Button("backButton", panel, new Vector3(0f, -2.8f, 0f));

		// ControllSettings sits on the same object as OptionsScreenScript. Its four toggles lie in
		// a row at x -3, -1, 1 and 3, at y 0.2.
		ControllSettings controls = panel.AddComponent<ControllSettings>();
		controls.joy_joy = LayoutToggle("joy_joy", panel, -3f);
		controls.joy_area = LayoutToggle("joy_area", panel, -1f);
		controls.area_joy = LayoutToggle("area_joy", panel, 1f);
		controls.area_area = LayoutToggle("area_area", panel, 3f);
		return panel.transform;
	}

	static UIStateToggleBtn LayoutToggle(string name, GameObject panel, float x)
	{
		// States are given in index order: "On" is 0 and "Disabled" is 1.
		UIStateToggleBtn toggle = Make.Toggle(name, panel, new Vector3(x, 0.2f, 0f), "On", "Disabled");
		// Only these toggles get a MeshRenderer; the maze's flashlight and record toggles do not.
		toggle.gameObject.AddComponent<MeshRenderer>();
		return toggle;
	}

	/// <summary>
	/// This backButton has the same name and spot as the options panel's. A bare "backButton"
	/// matches every button of that name whatever its parent, so a path like
	/// "infoScreen/backButton" is what pins one down.
	/// </summary>
	static Transform InfoPanel()
	{
		GameObject panel = Make.Obj("infoScreen", null, parked);
		InfoScreenScript info = panel.AddComponent<InfoScreenScript>();
		info.list = Make.Control<UIScrollList>("list", panel, new Vector3(0f, 0.4f, 0f));
		info.backButton = Make.Button("backButton", panel, new Vector3(0f, -2.8f, 0f));
		return panel.transform;
	}

	/// <summary>
	/// The five text lines step down 0.6 units at a time from y 1.8. The leaderboard and
	/// achievement buttons overlap in pairs at y -2.2, as on the options panel.
	/// </summary>
	static Transform StatsPanel()
	{
		GameObject panel = Make.Obj("statsScreen", null, parked);
		StatsScreen stats = panel.AddComponent<StatsScreen>();
		stats.headline = Make.Text("headline", panel, new Vector3(0f, 2.7f, 0f));
		stats.doors = Make.Text("doors", panel, new Vector3(0f, 1.8f, 0f));
		stats.time = Make.Text("time", panel, new Vector3(0f, 1.2f, 0f));
		stats.wins = Make.Text("wins", panel, new Vector3(0f, 0.6f, 0f));
		stats.lose = Make.Text("lose", panel, new Vector3(0f, 0f, 0f));
		stats.suckers = Make.Text("suckers", panel, new Vector3(0f, -0.6f, 0f));
		stats.everyplayButton = Make.Button("everyplayButton", panel, new Vector3(0f, -1.5f, 0f));
		stats.leaderboards = Make.Button("leaderboards", panel, new Vector3(-2.5f, -2.2f, 0f));
		stats.achievements = Make.Button("achievements", panel, new Vector3(2.5f, -2.2f, 0f));
		stats.leaderboardsGPS = Make.Button("leaderboardsGPS", panel, new Vector3(-2.5f, -2.2f, 0f));
		stats.achievementsGPS = Make.Button("achievementsGPS", panel, new Vector3(2.5f, -2.2f, 0f));
		stats.backButton = Make.Button("backButton", panel, new Vector3(0f, -2.8f, 0f));
		return panel.transform;
	}

	/// <summary>
	/// The loading scene holds only a UI camera and LoadingScript, and it adds no
	/// EveryplayListener.
	/// </summary>
	static void LoadingScene()
	{
		RegisterResources();
		Make.UICamera("MainCamera");
		new GameObject("Loading").AddComponent<LoadingScript>();
	}

	/// <summary>
	/// The walk-out: a short corridor north from the door, the "End" trigger 8 units ahead.
	/// </summary>
	static void EndScene()
	{
		// The side walls stand at x -1.75 and 1.75 and are 0.5 thick, which leaves a corridor 3
		// wide, the same width as the End trigger. They run 24 long, from z -3 to 21, and the S
		// and N walls close the corridor just beyond each end.
		RegisterResources();
		Make.EveryplayListenerIfMissing();
		Make.Curves();
		// Left Untagged so that the player's camera, which Make.Player tags MainCamera, is the
		// scene's main camera.
		Camera uiCamera = Make.UICamera("Untagged");

		Material wallMat = Make.Material(Color.gray);
		Wall("Wall_W", new Vector3(-1.75f, 1.5f, 9f), new Vector3(0.5f, 3f, 24f), wallMat);
		Wall("Wall_E", new Vector3(1.75f, 1.5f, 9f), new Vector3(0.5f, 3f, 24f), wallMat);
		Wall("Wall_S", new Vector3(0f, 1.5f, -3.25f), new Vector3(4f, 3f, 0.5f), wallMat);
		Wall("Wall_N", new Vector3(0f, 1.5f, 21.25f), new Vector3(4f, 3f, 0.5f), wallMat);
		// The trigger is 1 deep, so its near face is at z 7.5, 7.5 units ahead of the player's
		// start at z 0.
		GameObject end = Make.Obj("End", null, new Vector3(0f, 1.5f, 8f));
		end.tag = "End";
		Make.Box(end, Vector3.zero, new Vector3(3f, 3f, 1f), true);

		SWJoystick left, right;
		// This scene has no buttons for the sticks to ignore, so an empty array is passed rather
		// than null.
		Make.Joysticks(uiCamera, new UIButton[0], out left, out right);

		GameObject cam;
		GameObject player = Make.Player(new Vector3(0f, 1.1f, 0f), left, right, out cam);

		// Here CharacterScriptStandart, not the maze's CharacterScript, takes the sticks and the
		// footstep clips.
		CharacterScriptStandart character = player.AddComponent<CharacterScriptStandart>();
		character.audiFootsteps = Make.Audio(player);
		character.joystick = left;
		character.joyStick2 = right;
		character.footstep1 = Make.Clip("footstep1", 0.3f);
		character.footstep2 = Make.Clip("footstep2", 0.3f);
		// Two music sources on their own root objects, looped and set to play on wake, at volumes
		// 0.9 and 0.6.
		character.audio01 = Music("music01", Make.Clip("endMusic01", 30f), 0.9f);
		character.audio02 = Music("music02", Make.Clip("endMusic02", 30f), 0.6f);
		// The scanline overlay goes on the player's camera but is left disabled.
		character.scanlinesEffect = cam.AddComponent<ScreenOverlay>();
		character.scanlinesEffect.enabled = false;
	}

	/// <summary>
	/// Tagged "Wall", with a collider of the given size centred on the object and a mesh that
	/// shares the one material passed in.
	/// </summary>
	static GameObject Wall(string name, Vector3 position, Vector3 size, Material mat)
	{
		GameObject wall = Make.Obj(name, null, position);
		wall.tag = "Wall";
		Make.Box(wall, Vector3.zero, size);
		Make.Mesh(wall).material = mat;
		return wall;
	}

	static AudioSource Music(string name, AudioClip clip, float volume)
	{
		AudioSource source = Make.Audio(new GameObject(name), volume);
		source.clip = clip;
		source.loop = true;
		// Make.Audio turns playOnAwake off, so setting it back on after that call is what makes
		// this music start by itself.
		source.playOnAwake = true;
		return source;
	}

	static void EndSceneLite()
	{
		RegisterResources();
		Make.EveryplayListenerIfMissing();
		Make.UICamera("MainCamera");

		GameObject screen = Make.Obj("EndScreenLite", null);
		EndScreenLite endScreen = screen.AddComponent<EndScreenLite>();
		// Both backgrounds are 9.6 by 6.4 units, the UI camera's 6.4 height at a 3:2 width. Seen
		// from the camera at z -10, background0 at z 6 lies behind background at z 5.
		endScreen.background0 = Background("background0", screen, 6f);
		endScreen.background = Background("background", screen, 5f);
		endScreen.matWin0 = Make.Material(Color.white);
		endScreen.matWin1 = Make.Material(Color.white);
		endScreen.text = Make.Text("text", screen, new Vector3(0f, 1.5f, 0f));
		endScreen.doorsText = Make.Text("doorsText", screen, new Vector3(0f, 1.2f, 0f));
		endScreen.timeText = Make.Text("timeText", screen, new Vector3(0f, 0.6f, 0f));
		endScreen.bugsKilled = Make.Text("bugsKilled", screen, new Vector3(0f, 0f, 0f));
		endScreen.buyButton = Make.Button("buyButton", screen, new Vector3(-2.5f, -2.2f, 0f));
		// Wired in the scene: the script never sets the buy button's handler itself.
		endScreen.buyButton.scriptWithMethodToInvoke = endScreen;
		// The handler is named in a string, so the compiler does not catch a rename of Buy on
		// EndScreenLite.
		endScreen.buyButton.methodToInvoke = "Buy";
		endScreen.continueButton = Make.Button("continueButton", screen, new Vector3(2.5f, -2.2f, 0f));
		endScreen.shareRecButton = Make.Button("shareRecButton", screen, new Vector3(0f, -1.2f, 0f));
	}

	/// <summary>
	/// A full-screen sprite on an added mesh with its own black material.
	/// </summary>
	static SimpleSprite Background(string name, GameObject parent, float z)
	{
		SimpleSprite sprite = Make.Sprite(name, parent, new Vector3(0f, 0f, z), 9.6f, 6.4f);
		Make.Mesh(sprite.gameObject).material = Make.Material(Color.black);
		return sprite;
	}
}
