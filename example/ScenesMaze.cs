/*
 * Maze assembles the game scene in order of dependency. It builds the HUD controls first, then the
 * sticks, which are told to ignore four of those buttons. Next come the player, whose
 * CharacterScript is wired to the HUD, then the enemy, the pause panel and the record toggle.
 * MazeBuilder comes last and receives references to all of them. The rest of this part builds
 * prefabs with EngineHost.MakePrefab (tiles, doors, covers, traps, webs, rats and bugs) that
 * MazeBuilder gets as fields. Driver.State later reads the player, the enemy and the flags through
 * MazeBuilder.instance and the fields set here.
 */
using UnityEngine;

/// <summary>
/// The maze scene: MazeBuilder with its prefabs, the player, the enemy, the head-up controls, the
/// pause screen and the record button. MazeBuilder lays the maze out when it wakes.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Index i names the wall for bit 1 &lt;&lt; i of a tile mask, and Tile uses the same index to
	/// place that wall. The order W, N, E, S therefore fixes both the names and the walls: mask 5,
	/// bits 0 and 2, is "Tile_WE".
	/// </summary>
	static readonly string[] wallLetters = { "W", "N", "E", "S" };

	static void Maze()
	{
		RegisterResources();
		Make.EveryplayListenerIfMissing();
		Make.Curves();
		new GameObject("UniBillWrapper").AddComponent<UniBillWrapper>();
		// Left Untagged, as in EndScene, so that the camera Make.Player tags MainCamera is the
		// main one.
		Camera uiCamera = Make.UICamera("Untagged");
		Material wallMat = Make.Material(Color.gray);

		// Head-up controls, placed before the sticks so that the sticks see where they sit.
		GameObject hud = Make.Obj("HUD", null, new Vector3(0f, 0f, 2f));
		// The three states in index order are On, Off and Disable.
		UIStateToggleBtn flashlightButton = Make.Toggle("flashlightButton", hud, new Vector3(-4.2f, 2.6f, 0f), "On", "Off", "Disable");
		// The flashlight bar is 1.5 long and 0.2 wide, just right of the flashlight toggle, with
		// both colours set to gray.
		Healthbar flashlightBar = Make.Control<Healthbar>("flashlightBar", hud, new Vector3(-3.7f, 2.5f, 0f));
		flashlightBar._material = Make.Material(Color.white);
		flashlightBar._length = 1.5f;
		flashlightBar._width = 0.2f;
		flashlightBar.color0 = Color.gray;
		flashlightBar.color1 = Color.gray;
		flashlightBar._changeColor = true;
		UIButton pauseButton = Make.Button("pauseButton", hud, new Vector3(4.3f, 2.8f, 0f));
		// All three placed buttons share the column at 0.9 of the width. The paint button sits
		// below openButton and the punch button sits above it.
		UIButton openButton = PlacedButton("openButton", hud, uiCamera, 0.9f, 0.55f);
		UIButton paintButton = PlacedButton("paintButton", hud, uiCamera, 0.9f, 0.42f);
		UIButton punshButton = PlacedButton("punshButton", hud, uiCamera, 0.9f, 0.68f);
		SpriteText gameOverText = Make.Text("gameOverText", hud, new Vector3(0f, 0.5f, 0f));
		// The text is made inactive at once, and MazeBuilder receives the reference below.
		gameOverText.gameObject.SetActive(false);

		SWJoystick left, right;
		// The three placed buttons and the pause button go to both sticks' ignoreTouchOnButtons,
		// which is why they are built before this call. A new HUD button is listed only if it is
		// added to this array.
		GameObject joysticks = Make.Joysticks(uiCamera, new UIButton[] { openButton, paintButton, punshButton, pauseButton }, out left, out right);

		// The player builder gets the HUD pieces so that CharacterScript is wired to them. The
		// script is then fetched back with GetComponent for MazeBuilder.
		GameObject player = Player(hud, uiCamera, left, right, flashlightButton, flashlightBar, openButton, paintButton, punshButton, wallMat);
		CharacterScript character = player.GetComponent<CharacterScript>();

		// The enemy starts at x and z 147 and the player at 75, both at a height of 1.1.
		GameObject enemy = Make.Obj("Enemy", null, new Vector3(147f, 1.1f, 147f));
		enemy.tag = "Enemy";
		Make.Box(enemy, Vector3.zero, new Vector3(0.8f, 1.8f, 0.8f));
		Make.Obj("body", enemy).AddComponent<MeshRenderer>();
		Enemy enemyScript = enemy.AddComponent<Enemy>();
		enemyScript.speed = 2.5f;
		enemyScript.hearingRange = 15f;
		enemyScript.visualRange = 20f;
		enemyScript.catchDistance = 1.2f;
		// -1 sets every bit of the layer mask, so the enemy's checks cover all layers. The player
		// and bug masks below use the same value.
		enemyScript.collisionLayermask = -1;
		enemyScript.headTarget = Make.Obj("headTarget", enemy, new Vector3(0f, 0.7f, 0f)).transform;

		// The pause screen gets its own options and info panels, separate objects from the start
		// scene's.
		Transform pauseScreen = PausePanel();

		// The record toggle's states are Off, On and Transition, in that order. It sits just left
		// of the pause button at the top.
		EveryPlayAddition record = new GameObject("EveryPlayAddition").AddComponent<EveryPlayAddition>();
		record.recButton = Make.Toggle("recButton", hud, new Vector3(3.5f, 2.8f, 0f), "Off", "On", "Transition");
		record.camOnSound = Make.Clip("camOn", 0.5f);
		record.camOffSound = Make.Clip("camOff", 0.5f);

		// MazeBuilder is made last, so every object it receives already exists when its fields are
		// set.
		MazeBuilder builder = new GameObject("MazeBuilder").AddComponent<MazeBuilder>();
		builder.player = player;
		builder.characterScript = character;
		builder.enemy = enemy;
		builder.enemyScript = enemyScript;
		builder.pauseButton = pauseButton;
		builder.pauseScreen = pauseScreen;
		builder.gameOverText = gameOverText;
		builder.joysticks = joysticks;

		// 31 tile prefabs, in the order TilePrefabs gives.
		builder.tileObjects = TilePrefabs(wallMat);
		// Each exit door's box lies against one tile edge. door_n's box is 0.2 thick at z 2.4,
		// spanning 2.3 to 2.5, just inside the north wall, which starts at 2.5. The other three
		// mirror it.
		builder.door_n = ExitDoor("door_n", new Vector3(0f, 1.5f, 2.4f), new Vector3(2.5f, 3f, 0.2f));
		builder.door_s = ExitDoor("door_s", new Vector3(0f, 1.5f, -2.4f), new Vector3(2.5f, 3f, 0.2f));
		builder.door_e = ExitDoor("door_e", new Vector3(2.4f, 1.5f, 0f), new Vector3(0.2f, 3f, 2.5f));
		builder.door_w = ExitDoor("door_w", new Vector3(-2.4f, 1.5f, 0f), new Vector3(0.2f, 3f, 2.5f));
		// Both covers are the same 1 by 1 block, and the column is 0.4 across. All three are 3
		// high, like the walls.
		builder.cover_ns = Piece("Cover_NS", new Vector3(1f, 3f, 1f), wallMat);
		builder.cover_we = Piece("Cover_WE", new Vector3(1f, 3f, 1f), wallMat);
		builder.column = Piece("Column", new Vector3(0.4f, 3f, 0.4f), wallMat);
		builder.door_room_pref = RoomDoor();
		builder.rat = Rat();
		builder.chain_falling_e = Chain("chain_falling_e");
		builder.chain_falling_w = Chain("chain_falling_w");
		builder.chain_falling_s = Chain("chain_falling_s");
		builder.chain_falling_n = Chain("chain_falling_n");
		builder.spiderWeb1 = Web("spiderWeb1");
		builder.spiderWeb2 = Web("spiderWeb2");
		builder.spiderWeb3 = Web("spiderWeb3");
		builder.spiderWeb4 = Web("spiderWeb4");
		builder.spiderWeb5 = Web("spiderWeb5");
		builder.grid = GridTrap();
		builder.sword = SwordTrap();
		builder.BugPrefab = BugPrefab();
	}

	/// <summary>
	/// A button that MyScreenPlacement puts at fractions x, y of the screen; it starts there too.
	/// </summary>
	static UIButton PlacedButton(string name, GameObject hud, Camera uiCamera, float x, float y)
	{
		// Fractions become UI units because the camera shows 9.6 by 6.4 units centred on 0. For
		// example, x 0.9 gives -4.8 + 9.6 × 0.9 = 3.84, and y 0.55 gives -3.2 + 6.4 × 0.55 = 0.32.
		UIButton button = Make.Button(name, hud, new Vector3(-4.8f + 9.6f * x, -3.2f + 6.4f * y, 0f));
		// The width of 1 replaces the 1.6 that Make.Button set.
		button.width = 1f;
		MyScreenPlacement placement = button.gameObject.AddComponent<MyScreenPlacement>();
		placement.cam = uiCamera;
		placement.x = x;
		placement.y = y;
		return button;
	}

	static GameObject Player(GameObject hud, Camera uiCamera, SWJoystick left, SWJoystick right, UIStateToggleBtn flashlightButton, Healthbar flashlightBar,
		UIButton openButton, UIButton paintButton, UIButton punshButton, Material wallMat)
	{
		GameObject cam;
		GameObject player = Make.Player(new Vector3(75f, 1.1f, 75f), left, right, out cam);

		CharacterScript character = player.AddComponent<CharacterScript>();
		character.joystick = left;
		character.joyStick2 = right;
		character.cameraTransform = cam.transform;
		// Three separate AudioSources let footsteps, breathing and the heartbeat sound at the same
		// time.
		character.audiFootsteps = Make.Audio(player);
		character.audioBreath = Make.Audio(player);
		character.audioHeart = Make.Audio(player);
		character.footstep1 = Make.Clip("footstep1", 0.3f);
		character.footstep2 = Make.Clip("footstep2", 0.3f);
		character.breathing = Make.Clip("breathing", 3f);
		character.heartbeat = Make.Clip("heartbeat", 4f);
		character.flashlight_click = Make.Clip("flashlight_click", 0.2f);
		character.paintSound = Make.Clip("paintSound", 0.8f);
		character.flashlightOffDrone = Make.Clip("flashlightOffDrone", 10f);
		character.screamDie = Make.Clip("screamDie", 2f);
		character.scream = Make.Clip("scream", 1.5f);
		character.baseballSwing = Make.Clip("baseballSwing", 0.4f);
		character.baseballHitWall = Make.Clip("baseballHitWall", 0.4f);
		// -1 means every layer for the painting, light range and punch checks.
		character.paintLayerMask = -1;
		character.lightRangeLayerMask = -1;
		character.punshLayermask = -1;

		// The flashlight is a child of the camera, 0.2 right and 0.2 down, so it turns with the
		// view; it becomes a spot light of range 15.
		GameObject flashlight = Make.Obj("flashlight", cam, new Vector3(0.2f, -0.2f, 0f));
		character.flashlight = flashlight.AddComponent<Light>();
		flashlight.AddComponent<FlashlightMovement>();
		character.flashlight.type = LightType.Spot;
		character.flashlight.range = 15f;
		// A point light of range 1 sits on the player itself, apart from the flashlight.
		character.standartLight = Make.Obj("standartLight", player).AddComponent<Light>();
		character.standartLight.type = LightType.Point;
		character.standartLight.range = 1f;
		character.scanlinesEffect = cam.AddComponent<ScreenOverlay>();
		character.scanlinesEffect.enabled = false;

		// baseballCam is a second camera under the main one, with the same field of view of 60.
		character.baseballCam = Make.Obj("baseballCam", cam);
		character.baseballCam.AddComponent<Camera>().fieldOfView = 60f;
		GameObject bat = Make.Obj("baseballbat", cam, new Vector3(0.4f, -0.4f, 0.6f));
		bat.AddComponent<MeshRenderer>();
		// walk and idle loop. The five clips s1 to s5 play once, 0.5 seconds each.
		Animation batAnimation = Make.Animation(bat, Make.Anim("walk", 0.8f, true), Make.Anim("idle", 2f, true), Make.Anim("s1", 0.5f), Make.Anim("s2", 0.5f),
			Make.Anim("s3", 0.5f), Make.Anim("s4", 0.5f), Make.Anim("s5", 0.5f));
		// The bat's default clip, idle, plays from the start.
		batAnimation.clip = batAnimation.GetClip("idle");
		character.baseballbat = bat;
		// The light is a child of the bat, so it moves with the bat.
		character.baseballbatLight = Make.Obj("baseballbatLight", bat).AddComponent<Light>();

		character.flashlightButton = flashlightButton;
		character.flashlightBar = flashlightBar;
		character.openButton = openButton;
		character.paintButton = paintButton;
		character.punshButton = punshButton;
		// The placements are the components PlacedButton added. punshButton's placement is not
		// passed on.
		character.openDoorButtonPlacement = openButton.GetComponent<MyScreenPlacement>();
		character.paintButtonPlacement = paintButton.GetComponent<MyScreenPlacement>();
		// These sprites are HUD children. black, blood1 and blood2 fill the screen at 9.6 by 6.4,
		// at z -100, -1 and -1.1.
		character.ear = Make.Sprite("ear", hud, new Vector3(-4.2f, 1.8f, 0f), 0.5f, 0.5f);
		character.black = Make.Sprite("black", hud, new Vector3(0f, 0f, -100f), 9.6f, 6.4f);
		character.blood1 = Make.Sprite("blood1", hud, new Vector3(0f, 0f, -1f), 9.6f, 6.4f);
		character.blood2 = Make.Sprite("blood2", hud, new Vector3(0f, 0f, -1.1f), 9.6f, 6.4f);
		character.compass = Make.Sprite("compass", hud, new Vector3(4.2f, -2.6f, 0f), 0.8f, 0.8f).transform;
		GameObject cookie = Make.Obj("flashlightCookie", null);
		character.flashlightCookie = cookie.AddComponent<GUITexture>();
		// An inset of -80, -80, 160, 160 makes the cookie a 160-pixel square centred on the
		// GUITexture's position.
		character.flashlightCookie.pixelInset = new Rect(-80f, -80f, 160f, 160f);

		GameObject cross = new GameObject("cross");
		Make.Mesh(cross);
		// The cross and the scare effects are handed to CharacterScript as prefabs, not as scene
		// objects.
		character.cross = EngineHost.MakePrefab(cross);

		// Effect adds the AudioSource before the effect script, so the source is already on the
		// object when the script is added.
		ShockNoiseEffect noise = Effect<ShockNoiseEffect>("shock_noise");
		noise.sound = Make.Clip("shock_noise", 3f);
		character.shock_noise = EngineHost.MakePrefab(noise.gameObject);
		ZoomOutEffect zoom = Effect<ZoomOutEffect>("shock_zoomout");
		zoom.sound = Make.Clip("shock_zoomout", 4f);
		character.shock_zoomout = EngineHost.MakePrefab(zoom.gameObject);
		ShockShadow shadow = Effect<ShockShadow>("shock_shadow");
		shadow.sound = Make.Clip("shock_shadow", 3f);
		Make.Obj("shadow", shadow.gameObject).AddComponent<MeshRenderer>();
		character.shock_shadow = EngineHost.MakePrefab(shadow.gameObject);
		ShockBloodyWalls bloody = Effect<ShockBloodyWalls>("shock_bloodywalls");
		bloody.sound = Make.Clip("shock_bloodywalls", 4f);
		// The bloody-walls effect keeps a reference to the shock_noise prefab, so that prefab has
		// to be made first.
		bloody.noiseEffect = character.shock_noise;
		bloody.bloodMat = Make.Material(Color.red);
		// standartMat is the same wall material that the tile walls use.
		bloody.standartMat = wallMat;
		character.shock_bloodywalls = EngineHost.MakePrefab(bloody.gameObject);
		Shock_Silhouettes silhouettes = Effect<Shock_Silhouettes>("shock_silhouettes");
		silhouettes.sound = Make.Clip("shock_silhouettes", 6f);
		silhouettes.shockSound = Make.Clip("shock_silhouettes_end", 2f);
		GameObject silhouette = new GameObject("silhouette");
		silhouette.AddComponent<MeshRenderer>();
		// The silhouette prefab is made and stored on the effect before the effect itself becomes
		// a prefab.
		silhouettes.silhouette = EngineHost.MakePrefab(silhouette);
		character.shock_silhouettes = EngineHost.MakePrefab(silhouettes.gameObject);
		// Three plain sound scares of 2.5 seconds each; the array takes its length from these
		// names.
		string[] sounds = { "shock_whisper", "shock_knock", "shock_scratch" };
		character.shockSoundEffects = new GameObject[sounds.Length];
		for(int i = 0; i < sounds.Length; i++)
		{
			ShockSoundEffect effect = Effect<ShockSoundEffect>(sounds[i]);
			effect.sound = Make.Clip(sounds[i], 2.5f);
			character.shockSoundEffects[i] = EngineHost.MakePrefab(effect.gameObject);
		}
		character.OpenDoorSequence = OpenDoorSequencePrefab();
		return player;
	}

	/// <summary>
	/// A scare effect on its own object with the AudioSource it plays through.
	/// </summary>
	static T Effect<T>(string name) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		Make.Audio(go);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The door leaf has a looping 0.5-second idle clip and a 2-second opening clip, and the
	/// separate cam child has a 3-second move. The root carries the AudioSource and the door and
	/// jingle clips.
	/// </summary>
	static GameObject OpenDoorSequencePrefab()
	{
		GameObject root = new GameObject("OpenDoorSequence");
		Make.Audio(root);
		OpenDoorSequence sequence = root.AddComponent<OpenDoorSequence>();
		GameObject door = Make.Obj("door", root);
		door.AddComponent<MeshRenderer>();
		sequence.door = Make.Animation(door, Make.Anim("Door_animated_idle", 0.5f, true), Make.Anim("Door_animated_open", 2f));
		sequence.cam = Make.Animation(Make.Obj("cam", root), Make.Anim("DoorEnd_CameraMove", 3f));
		sequence.sound = Make.Clip("doorOpen", 2f);
		sequence.jingle = Make.Clip("jingle", 3f);
		return EngineHost.MakePrefab(root);
	}

	/// <summary>
	/// The pause screen with its own options and info panels, all parked off screen.
	/// </summary>
	static Transform PausePanel()
	{
		// The pause screen is parked at z -3. Its panels are built at the usual parked spot and
		// then moved to z -4. They are root objects, so their localPosition is their world
		// position.
		GameObject panel = Make.Obj("pauseScreen", null, new Vector3(1000f, 1000f, -3f));
		PauseScreen pause = panel.AddComponent<PauseScreen>();
		pause.continueButton = Make.Button("continueButton", panel, new Vector3(0f, 1.2f, 0f));
		pause.optionsButton = Make.Button("optionsButton", panel, new Vector3(0f, 0.4f, 0f));
		pause.infoButton = Make.Button("infoButton", panel, new Vector3(0f, -0.4f, 0f));
		pause.surrenderButton = Make.Button("surrenderButton", panel, new Vector3(0f, -1.2f, 0f));
		pause.optionsScreen = OptionsPanel();
		pause.infoScreen = InfoPanel();
		pause.optionsScreen.localPosition = new Vector3(1000f, 1000f, -4f);
		pause.infoScreen.localPosition = new Vector3(1000f, 1000f, -4f);
		return panel.transform;
	}

	/// <summary>
	/// One tile prefab for every set of walls, named "Tile_" and the letters W, N, E, S in that
	/// order, and an "_Alcove" variant of each tile that has a wall.
	/// </summary>
	static GameObject[] TilePrefabs(Material wallMat)
	{
		// 16 plain tiles for masks 0 to 15 and 15 alcove variants for masks 1 to 15 make 31. They
		// alternate by mask: index 0 is "Tile_", 1 is "Tile_W", 2 is "Tile_W_Alcove", 3 is
		// "Tile_N" and 4 is "Tile_N_Alcove".
		GameObject[] tiles = new GameObject[31];
		int n = 0;
		for(int mask = 0; mask < 16; mask++)
		{
			tiles[n++] = Tile(mask, false, wallMat);
			if(mask != 0)
				tiles[n++] = Tile(mask, true, wallMat);
		}
		return tiles;
	}

	static GameObject Tile(int mask, bool alcove, Material wallMat)
	{
		// Letters follow bit order: mask 11, with bits 0, 1 and 3 set, gives "Tile_WNS".
		string name = "Tile_";
		for(int i = 0; i < 4; i++)
			if((mask & (1 << i)) != 0)
				name += wallLetters[i];
		if(alcove)
			name += "_Alcove";

		GameObject root = new GameObject(name);
		Make.Mesh(root);
		// A tile is 6 units square around its origin. Each wall is 6 long and spans 2.5 to 3 from
		// the centre, so neighbouring walls overlap at the corners.
		for(int i = 0; i < 4; i++)
		{
			if((mask & (1 << i)) == 0)
				continue;
			// W is -x, N is +z, E is +x, S is -z; each wall 0.5 thick inside the tile's edge.
			Vector3 position, size;
			if(i == 0) { position = new Vector3(-2.75f, 1.5f, 0f); size = new Vector3(0.5f, 3f, 6f); }
			else if(i == 1) { position = new Vector3(0f, 1.5f, 2.75f); size = new Vector3(6f, 3f, 0.5f); }
			else if(i == 2) { position = new Vector3(2.75f, 1.5f, 0f); size = new Vector3(0.5f, 3f, 6f); }
			else { position = new Vector3(0f, 1.5f, -2.75f); size = new Vector3(6f, 3f, 0.5f); }
			GameObject wall = Make.Obj("Wall_" + wallLetters[i], root, position);
			wall.tag = "Wall";
			Make.Box(wall, Vector3.zero, size);
			Make.Mesh(wall).material = wallMat;
		}
		if(alcove)
		{
			// The alcove is a 4 by 4 by 3 trigger in the tile's middle.
			GameObject space = Make.Obj("Alcove", root, new Vector3(0f, 1.5f, 0f));
			space.tag = "Alcove";
			Make.Box(space, Vector3.zero, new Vector3(4f, 3f, 4f), true);
		}
		return EngineHost.MakePrefab(root);
	}

	/// <summary>
	/// An exit door: its "Door" box just inside the outer wall and a "Door_Trigger" over the tile.
	/// </summary>
	static GameObject ExitDoor(string name, Vector3 center, Vector3 size)
	{
		GameObject root = new GameObject(name);
		root.tag = "Door";
		// The Door script sits on the tagged root, and the blocking box is the root's own
		// collider, shifted by center rather than put on a child.
		root.AddComponent<Door>();
		Make.Mesh(root);
		Make.Box(root, center, size);
		GameObject trigger = Make.Obj("Door_Trigger", root, new Vector3(0f, 1.5f, 0f));
		trigger.tag = "Door_Trigger";
		// The 5 by 5 trigger fills the tile inside its walls.
		Make.Box(trigger, Vector3.zero, new Vector3(5f, 3f, 5f), true);
		return EngineHost.MakePrefab(root);
	}

	/// <summary>
	/// A cover or a column: a small block of wall at a corner.
	/// </summary>
	static GameObject Piece(string name, Vector3 size, Material wallMat)
	{
		GameObject root = new GameObject(name);
		root.tag = "Wall";
		Make.Mesh(root).material = wallMat;
		// A box centre at y 1.5 makes the block stand from 0 to 3, the height of the walls.
		Make.Box(root, new Vector3(0f, 1.5f, 0f), size);
		return EngineHost.MakePrefab(root);
	}

	/// <summary>
	/// A room door across the corridor on the tile's local +x edge, hinged at its -z end; opening
	/// swings it 90 degrees into this tile ("in") or the next one ("out"). The frame's posts, and
	/// its lintel that closes the space above the leaf up to 4 where bugs walk on the ceiling,
	/// carry the "Door_Room_Frame" tag of the root.
	/// </summary>
	static GameObject RoomDoor()
	{
		GameObject root = new GameObject("Door_Room");
		root.tag = "Door_Room_Frame";
		Make.Mesh(root);
		Make.Audio(root);
		// The frame's two posts, half in the side walls.
		Make.Box(root, new Vector3(3f, 1.5f, -2.5f), new Vector3(0.4f, 3f, 0.3f));
		Make.Box(root, new Vector3(3f, 1.5f, 2.5f), new Vector3(0.4f, 3f, 0.3f));
		// The lintel runs from y 3 to 4 and is 5.3 long, so it covers both posts.
		Make.Box(root, new Vector3(3f, 3.5f, 0f), new Vector3(0.4f, 1f, 5.3f));
		// The leaf's pivot is the hinge at z -2.5. Its box is offset 2.5 along z, so the 5-long
		// leaf reaches the far post, and turning the child turns the leaf about the hinge. A Y
		// turn of -90 sends the free end toward -x, into this tile; +90 sends it toward +x.
		GameObject door = Make.Obj("door", root, new Vector3(3f, 0f, -2.5f));
		door.tag = "Door_Room";
		Make.Mesh(door);
		Make.Box(door, new Vector3(0f, 1.5f, 2.5f), new Vector3(0.2f, 3f, 5f));
		GameObject trigger = Make.Obj("Trigger", root, new Vector3(3f, 1.5f, 0f));
		trigger.tag = "Door_Room_Trigger";
		// The 6 by 5 trigger is centred on the doorway at x 3 and reaches 3 units into each tile.
		Make.Box(trigger, Vector3.zero, new Vector3(6f, 3f, 5f), true);

		AnimationClip shake = Make.Anim("ShakeDoor", 0.5f);
		// The shake turns the leaf 3 degrees one way, then 3 degrees the other, and is back at 0
		// by 0.45 of its 0.5 seconds.
		shake.SetCurve("door", typeof(Transform), "localEulerAngles.y",
			new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.15f, 3f), new Keyframe(0.3f, -3f), new Keyframe(0.45f, 0f)));
		// The open clips swing from 0 to -90 or to 90 in 1 second, and the close clips run the
		// same angles back to 0.
		Make.Animation(root,
			Make.Swing("OpenDoor_in", "door", 1f, 0f, -90f),
			Make.Swing("OpenDoor_out", "door", 1f, 0f, 90f),
			Make.Swing("CloseDoor_in", "door", 1f, -90f, 0f),
			Make.Swing("CloseDoor_out", "door", 1f, 90f, 0f),
			shake);

		Door_Room_Script script = root.AddComponent<Door_Room_Script>();
		script.door = door;
		script.Trigger = trigger;
		script.sound = Make.Clip("doorOpen", 1f);
		script.soundClose = Make.Clip("doorClose", 1f);
		script.punchSound = Make.Clip("doorPunch", 1f);
		script.destroySound = Make.Clip("doorDestroy", 1.5f);
		// Three particle systems at the centre of the doorway.
		script.particleSystem = Make.Obj("particles1", root, new Vector3(3f, 1.5f, 0f)).AddComponent<ParticleSystem>();
		script.particleSystem2 = Make.Obj("particles2", root, new Vector3(3f, 1.5f, 0f)).AddComponent<ParticleSystem>();
		script.particleSystem3 = Make.Obj("particles3", root, new Vector3(3f, 1.5f, 0f)).AddComponent<ParticleSystem>();
		return EngineHost.MakePrefab(root);
	}

	static GameObject Rat()
	{
		GameObject root = new GameObject("Rat");
		Make.Obj("body", root).AddComponent<MeshRenderer>();
		// run and idle both loop.
		Make.Animation(root, Make.Anim("run", 0.5f, true), Make.Anim("idle", 1f, true));
		root.AddComponent<Rat>();
		return EngineHost.MakePrefab(root);
	}

	static GameObject Web(string name)
	{
		// A bare mesh. The five webs are separate prefabs of the same build.
		GameObject root = new GameObject(name);
		Make.Mesh(root);
		return EngineHost.MakePrefab(root);
	}

	/// <summary>
	/// The trap triggers: one on each side of the tile, each telling the trap to Execute when the
	/// player walks in. The trap removes the ones on walled sides.
	/// </summary>
	static GameObject[] TrapTriggers(GameObject root, MonoBehaviour trap)
	{
		// The order here is E, W, S, N, not the W, N, E, S of the tile names. The callers read
		// triggers[0] as E through triggers[3] as N, so both have to change together. Each strip
		// is 1.5 deep along one edge: trigger_E spans x 1.5 to 3.
		Vector3[] positions = { new Vector3(2.25f, 1.5f, 0f), new Vector3(-2.25f, 1.5f, 0f), new Vector3(0f, 1.5f, -2.25f), new Vector3(0f, 1.5f, 2.25f) };
		Vector3[] sizes = { new Vector3(1.5f, 3f, 5f), new Vector3(1.5f, 3f, 5f), new Vector3(5f, 3f, 1.5f), new Vector3(5f, 3f, 1.5f) };
		string[] names = { "trigger_E", "trigger_W", "trigger_S", "trigger_N" };
		GameObject[] triggers = new GameObject[4];
		for(int i = 0; i < 4; i++)
		{
			triggers[i] = Make.Obj(names[i], root, positions[i]);
			Make.Box(triggers[i], Vector3.zero, sizes[i], true);
			TriggerExecution execution = triggers[i].AddComponent<TriggerExecution>();
			execution.scriptWithMethodToInvoke = trap;
			// The method is named in a string, so the compiler does not check that the trap has
			// it.
			execution.methodToInvoke = "Execute";
		}
		return triggers;
	}

	static GameObject Chain(string name)
	{
		GameObject root = new GameObject(name);
		Make.Audio(root);
		FallingChain chain = root.AddComponent<FallingChain>();
		// The chain hangs at y 3, the top of the walls. Its idle0 clip and its fall sound are both
		// 1.5 seconds.
		GameObject body = Make.Obj("chain", root, new Vector3(0f, 3f, 0f));
		body.AddComponent<MeshRenderer>();
		chain.ani = Make.Animation(body, Make.Anim("idle0", 1.5f));
		chain.sound = Make.Clip("chainFall", 1.5f);
		GameObject[] triggers = TrapTriggers(root, chain);
		chain.trigger_E = triggers[0];
		chain.trigger_W = triggers[1];
		chain.trigger_S = triggers[2];
		chain.trigger_N = triggers[3];
		return EngineHost.MakePrefab(root);
	}

	static GameObject GridTrap()
	{
		GameObject root = new GameObject("Grid");
		Make.Mesh(root);
		Make.Audio(root);
		Grid grid = root.AddComponent<Grid>();
		grid.sound = Make.Clip("gridGrab", 3f);
		// Four arms, each at y 3 with two 1-second grab clips.
		grid.arm1 = Arm("arm1", root);
		grid.arm2 = Arm("arm2", root);
		grid.arm3 = Arm("arm3", root);
		grid.arm4 = Arm("arm4", root);
		GameObject[] triggers = TrapTriggers(root, grid);
		grid.trigger_E = triggers[0];
		grid.trigger_W = triggers[1];
		grid.trigger_S = triggers[2];
		grid.trigger_N = triggers[3];
		return EngineHost.MakePrefab(root);
	}

	static Animation Arm(string name, GameObject root)
	{
		GameObject arm = Make.Obj(name, root, new Vector3(0f, 3f, 0f));
		arm.AddComponent<MeshRenderer>();
		return Make.Animation(arm, Make.Anim("grab1", 1f), Make.Anim("grab2", 1f));
	}

	static GameObject SwordTrap()
	{
		GameObject root = new GameObject("Swords");
		Make.Audio(root);
		Swords swords = root.AddComponent<Swords>();
		swords.sound = Make.Clip("swordSwing", 1f);
		// The sword is a child 2 units up with a 1-second idle0 clip. The object itself is stored,
		// not its Animation.
		swords.sword = Make.Obj("sword", root, new Vector3(0f, 2f, 0f));
		swords.sword.AddComponent<MeshRenderer>();
		Make.Animation(swords.sword, Make.Anim("idle0", 1f));
		GameObject[] triggers = TrapTriggers(root, swords);
		swords.trigger_E = triggers[0];
		swords.trigger_W = triggers[1];
		swords.trigger_S = triggers[2];
		swords.trigger_N = triggers[3];
		return EngineHost.MakePrefab(root);
	}

	static GameObject BugPrefab()
	{
		GameObject root = new GameObject("Bug");
		root.tag = "Bug";
		// Two units high from the bug's feet, so a bat swung at eye height meets a bug on the floor.
		Make.Box(root, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
		Make.Obj("body", root).AddComponent<MeshRenderer>();
		Make.Audio(root);
		Make.Animation(root,
			Make.Anim("walk", 1f, true), Make.Anim("walk_ceiling", 1f, true),
			Make.Anim("idle", 2f, true), Make.Anim("idle_ceiling", 2f, true),
			Make.Anim("fall", 0.5f), Make.Anim("fall_end", 0.5f),
			Make.Anim("jump_start", 0.4f), Make.Anim("jump_fly", 0.5f, true), Make.Anim("jump_end", 0.4f),
			Make.Anim("hit", 0.5f), Make.Anim("attack", 1f), Make.Anim("die", 1.5f),
			Make.Anim("scream", 2f, true), Make.Anim("scream_ceiling", 2f, true),
			Make.Anim("shoot_floor", 1f), Make.Anim("shoot_ceiling", 1f));

		Bug bug = root.AddComponent<Bug>();
		// -1 means all layers.
		bug.collisionLayermask = -1;
		bug.speed = 3f;
		// The spawn point is 0.5 up and 0.5 ahead of the bug's origin.
		bug.acidSpawnPoint = Make.Obj("acidSpawnPoint", root, new Vector3(0f, 0.5f, 0.5f)).transform;
		bug.sound_move = Make.Clip("bug_move", 2f);
		bug.sound_hit_1 = Make.Clip("bug_hit_1", 0.5f);
		bug.sound_hit_2 = Make.Clip("bug_hit_2", 0.5f);
		bug.sound_cry = Make.Clip("bug_cry", 3f);
		bug.sound_die_1 = Make.Clip("bug_die_1", 1f);
		bug.sound_die_2 = Make.Clip("bug_die_2", 1f);
		bug.sound_jump = Make.Clip("bug_jump", 0.5f);
		bug.sound_attack = Make.Clip("bug_attack", 0.5f);
		bug.sound_shoot = Make.Clip("bug_shoot", 0.5f);
		bug.sound_idle = Make.Clip("bug_idle", 2f);

		// The blood and acid prefabs are made before the bug prefab, so the bug holds prefabs
		// rather than its own children.
		GameObject blood = new GameObject("bloodEffect");
		blood.AddComponent<ParticleSystem>();
		blood.AddComponent<DestroyThisTimed>().time = 2f;
		bug.bloodEffect = EngineHost.MakePrefab(blood);

		GameObject acid = new GameObject("acidShoot");
		acid.AddComponent<ParticleSystem>();
		Make.Audio(acid);
		acid.AddComponent<Rigidbody>();
		// The acid is a small physics body: a Rigidbody with a 0.2 box, an AudioSource, and
		// AcidShoot with its hit sound.
		Make.Box(acid, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
		acid.AddComponent<AcidShoot>().hitSound = Make.Clip("acid_hit", 0.5f);
		acid.AddComponent<DestroyThisTimed>().time = 5f;
		bug.acidShoot = EngineHost.MakePrefab(acid);
		return EngineHost.MakePrefab(root);
	}
}
