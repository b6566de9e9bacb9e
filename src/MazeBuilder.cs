/*
 * Builds a tile maze scene at load time and runs its session loop. Awake asks MazeGenerator for a
 * grid of MazeTileInfo. It then instantiates wall, door, cover and column prefabs per tile and
 * computes waypoints, room doors, start positions, props and bugs. Each step reads flags such as
 * hasDoor, alcove and hasObject that earlier steps set on the shared tiles. Most spawned objects
 * are registered in mazeObjects under their tile with renderers off, and FindVisibleTiles turns
 * renderers on only in a window around the player's tile. Update tracks player and enemy tiles,
 * the start fade and the game-over countdown, while Pause toggles a snapshot of animations,
 * particles, audio and chosen scripts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MazeBuilder : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Update and GameOver call back through it.
	/// </summary>
	public static MazeBuilder instance;
	/// <summary>
	/// Tile grid indexed [x, y], where x maps to world x and y to world z. In this code wallBottom
	/// faces +z and wallTop faces -z, as the tile names, door sides and start rotation show.
	/// </summary>
	public MazeTileInfo[,] maze;
	/// <summary>
	/// World units per tile edge. Tile (x, y) has its centre at x * tileSize + tileSize / 2 and z =
	/// y * tileSize + tileSize / 2, so with 6, tile (2, 3) sits at (15, 21).
	/// </summary>
	public int tileSize = 6;
	public int wallStrength = 1;
	public int wallHeight = 3;
	private MazeGenerator mazeGenerator;
	public GameObject wallN;
	public GameObject wallS;
	public GameObject wallE;
	public GameObject wallW;
	public GameObject floor;
	public GameObject ceiling;
	public Texture2D mazeTexture;
	public Texture2D point;
	/// <summary>
	/// One list per tile of spawned objects whose renderers FindVisibleTiles toggles and which
	/// CleanUplevel destroys. Covers are added to all four tiles around their corner, so one object
	/// can appear in several lists.
	/// </summary>
	public List<GameObject>[,] mazeObjects;
	/// <summary>
	/// One node per tile, linked to neighbours by GenerateWaypoints.
	/// </summary>
	public Waypoint[,] waypoints;
	public GameObject player;
	public GameObject enemy;
	public Enemy enemyScript;
	public CharacterScript characterScript;
	/// <summary>
	/// Player location in fractional tile units (world x and z divided by tileSize); callers
	/// truncate with (int) to get the tile index.
	/// </summary>
	public Vector2 playerPos;
	public Vector2 enemyPos;
	/// <summary>
	/// Previous frame's player position; Update compares truncated indices with it to decide when
	/// to call FindVisibleTiles.
	/// </summary>
	private Vector2 lastPlayerPos;
	/// <summary>
	/// Tiles whose objects currently have renderers on; rebuilt by FindVisibleTiles.
	/// </summary>
	public List<MazeTileInfo> visibleTiles;
	/// <summary>
	/// Inclusive tile bounds of the current visible window, clamped to the maze; "top" is the
	/// larger y.
	/// </summary>
	public int visibleLeftBorder;
	public int visibleRightBorder;
	public int visibleTopBorder;
	public int visibleBottomBorder;
	/// <summary>
	/// Total exit doors, spread as doorCount / 4 per edge, so 8 gives two per edge and any
	/// remainder is dropped.
	/// </summary>
	public int doorCount = 8;
	public List<Door> doors = new List<Door>();
	public GameObject[] tileObjects;
	/// <summary>
	/// Tile prefabs keyed by GameObject name, filled from tileObjects in Awake; GenerateMaze looks
	/// up composed names such as "Tile_WN" here.
	/// </summary>
	public Dictionary<string, GameObject> tiles;
	public int minimapSize = 150;
	public int minimapCharacterSize = 10;
	public Color minimapColor = Color.white;
	public List<GameObject> waypointLines;
	public bool gameOver;
	public bool win;
	public SpriteText gameOverText;
	/// <summary>
	/// True during the opening fade; OnGUI draws the black overlay, and Update re-enables the pause
	/// button once elapsedStartTime reaches 3.5 seconds.
	/// </summary>
	public bool start = true;
	/// <summary>
	/// Seconds since GameOver; Update loads the end scene once it reaches 5.
	/// </summary>
	private float elapsedGameOverTime;
	public GameObject door_n;
	public GameObject door_s;
	public GameObject door_e;
	public GameObject door_w;
	public GameObject cover_ns;
	public GameObject cover_we;
	public GameObject chain_falling_e;
	public GameObject chain_falling_w;
	public GameObject chain_falling_s;
	public GameObject chain_falling_n;
	public GameObject sword;
	public GameObject grid;
	public GameObject spiderWeb1;
	public GameObject spiderWeb2;
	public GameObject spiderWeb3;
	public GameObject spiderWeb4;
	public GameObject spiderWeb5;
	public GameObject column;
	public GameObject door_room_pref;
	public GameObject rat;
	public GameObject joysticks;
	public UIButton pauseButton;
	public bool pause;
	[HideInInspector]
	public GameObject[] rats;
	public Transform pauseScreen;
	public bool rightDoorFound;
	public float elapsedStartTime;
	/// <summary>
	/// 1x1 white texture that OnGUI tints with GUI.color to paint a full-screen overlay.
	/// </summary>
	private Texture2D tex;
	/// <summary>
	/// UnlockAchievements checks how many entries this holds.
	/// </summary>
	public List<Door> openedDoors = new List<Door>();
	/// <summary>
	/// Added to the stored total on a loss and handed to EndScreenLite before the end scene loads.
	/// </summary>
	public int doorsOpened;
	public bool damageTaken;
	public int closedDoors;
	public bool enemyPast;
	public float timeInMaze;
	/// <summary>
	/// Set when _Pause pauses a recording that was running; nothing in this class clears it.
	/// </summary>
	public bool recordingBeforePause;
	/// <summary>
	/// Static, so the value persists across scene loads; when true, Awake spawns bugs and logs the
	/// mode as "Sucker Spawns".
	/// </summary>
	public static bool bugMode = true;
	/// <summary>
	/// Static count submitted as the game score in GameOver; nothing here resets it.
	/// </summary>
	public static int bugsKilled;
	public GameObject BugPrefab;
	[HideInInspector]
	public GameObject[] bugs;
	/// <summary>
	/// Snapshots taken by Pause when pausing and replayed when resuming; particlesOn and audiosOn
	/// record, index for index, whether each matching entry was playing.
	/// </summary>
	private Animation[] animations;
	private ParticleSystem[] particlesSystems;
	private bool[] particlesOn;
	private AudioSource[] audioSources;
	private bool[] audiosOn;
	private List<MonoBehaviour> scriptsToPause;

	// Use this for initialization
	private void Awake()
	{
		instance = this;
		
		// Single white pixel that OnGUI stretches over the screen and tints black for the start
		// fade.
		tex = new Texture2D(1, 1);
		tex.SetPixel(0, 0, Color.white);
		tex.Apply();

		// Dictionary.Add throws on a duplicate key, so every entry in tileObjects needs a distinct
		// name.
		tiles = new Dictionary<string, GameObject>();
		for (int i = 0; i < tileObjects.Length; i++)
		{
			tiles.Add(tileObjects[i].name, tileObjects[i]);
		}

		mazeGenerator = new MazeGenerator();
		maze = mazeGenerator.GenerateMaze(25, 25, 30);
		// Order matters here. GenerateMaze creates mazeObjects and sets hasDoor and alcove, which
		// PlaceRoomDoors and the prop placers read, and waypoints are built from the finished
		// grid. The enemy is placed before PlaceBugs measures distances from it. FindVisibleTiles
		// runs last because the spawned objects start with their renderers off.
		GenerateMaze();
		GenerateMazeTexture();
		GenerateWaypoints();
		PlaceRoomDoors();
		SetPlayerPositionAtStart();
		playerPos = GetPlayerPositionInMaze();
		lastPlayerPos = playerPos;

		SetEnemyPositionAtStart();
		enemyPos = GetPositionInMaze(enemy.transform.position);
		PlaceRats();

		// Chains run first and mark hasObject, so webs avoid chain tiles. Webs do not mark it, so
		// grids can still land on web tiles.
		PlaceFallingChains();
		PlaceSpiderWebs();
		PlaceGrids();

		// The button invokes by method name, so renaming _Pause breaks the pause button.
		pauseButton.scriptWithMethodToInvoke = this;
		pauseButton.methodToInvoke = "_Pause";

		// Both branches log the same "GameMode" event and differ only in the "mode" value; only
		// bug mode spawns bugs.
		if (bugMode)
		{
			var dictionary = new Dictionary<string, string>();
			dictionary.Add("mode", "Sucker Spawns");
			SWFlurryHelper.LogEvent("GameMode", dictionary);

			PlaceBugs();
		}
		else
		{
			var dictionary = new Dictionary<string, string>();
			dictionary.Add("mode", "Normal");
			SWFlurryHelper.LogEvent("GameMode", dictionary);
		}

		FindVisibleTiles();
	}
	
	/// <summary>
	/// Spawns five bugs at a point at least 35 units from the player. That point is the enemy's
	/// position if it is far enough, otherwise the first far-enough of four corner points checked
	/// in order, with tile (0, 0) when none qualifies. The player and enemy do not move inside the
	/// loop, so every bug gets the same point. Bug 0 leads and collects the others as followers,
	/// bug 1 is the screamer, and bugs 1 and 3 are floor walkers.
	/// </summary>
	public void PlaceBugs()
	{
		bugs = new GameObject[5];
		List<Vector2> points = new List<Vector2>();
		bool isFirst = true;
		bool isScreamerAssigned = false;
		Bug firstBug = null;
		for (int i = 0; i < bugs.Length; i++)
		{
			Vector2 point = new Vector2(0,0);
			// 35 is in world units, a little under six tiles at tileSize 6.
			if (Vector3.Distance(characterScript.transform.position, enemyScript.transform.position) >= 35) {
				point = GetPositionInMaze(enemy.transform.position);
			}
			else if (Vector3.Distance(characterScript.transform.position, new Vector3(2.5f, 0, 2.5f)) >= 35) {
				point = GetPositionInMaze(new Vector3(2.5f, 0, 2.5f));
			}
			else if (Vector3.Distance(characterScript.transform.position, new Vector3(2.5f, 0, (maze.GetUpperBound(1) - 1)*tileSize + tileSize/2.0f)) >= 35) {
				point = GetPositionInMaze(new Vector3(2.5f, 0, (maze.GetUpperBound(1) - 1)*tileSize + tileSize/2.0f));
			}
			else if (Vector3.Distance(characterScript.transform.position, new Vector3((maze.GetUpperBound(0) - 1)*tileSize + tileSize/2.0f, 0, (maze.GetUpperBound(1) - 1)*tileSize + tileSize/2.0f)) >= 35) {
				point = GetPositionInMaze(new Vector3((maze.GetUpperBound(0) - 1)*tileSize + tileSize/2.0f, 0, (maze.GetUpperBound(1) - 1)*tileSize + tileSize/2.0f));
			}
			else if (Vector3.Distance(characterScript.transform.position, new Vector3((maze.GetUpperBound(0) - 1)*tileSize + tileSize/2.0f, 0, 2.5f)) >= 35) {
				point = GetPositionInMaze(new Vector3((maze.GetUpperBound(0) - 1)*tileSize + tileSize/2.0f, 0, 2.5f));
			}
			// Truncation turns fractional coordinates into tile indices. An enemy at x and z of
			// 147 gives (24.5, 24.5) and tile (24, 24), whose centre is then used at height 4.5.
			point.x = (int)point.x;
			point.y = (int)point.y;
			bugs[i] = (GameObject)Instantiate(BugPrefab, new Vector3(point.x * tileSize + tileSize/2.0f, 4.5f, point.y * tileSize + tileSize/2.0f), enemy.transform.rotation);
			// isFirst is true only for index 0, so firstBug is set before any follower references
			// it.
			if (isFirst)
			{
				bugs[i].GetComponent<Bug>().isLeader = true;
				firstBug = bugs[i].GetComponent<Bug>();
				isFirst = false;
			}
			else
			{
				bugs[i].GetComponent<Bug>().leaderBug = firstBug;
				firstBug.follower.Add(bugs[i].GetComponent<Bug>());

				// Only the first follower, index 1, becomes the screamer.
				if (!isScreamerAssigned)
				{
					bugs[i].GetComponent<Bug>().isScreamer = true;
					isScreamerAssigned = true;
				}
			}

			// (i + 1) % 2 == 0 holds for i = 1 and i = 3.
			if ((i + 1) % 2 == 0)
			{
				bugs[i].GetComponent<Bug>().floorWalker = true;
			}
		}
	}

	/// <summary>
	/// Destroys every object registered in mazeObjects, then unloads assets that are no longer
	/// referenced. Rats, bugs and other objects never added to a tile list are not destroyed here.
	/// Covers sit in up to four lists, so the loop reaches them once per list.
	/// </summary>
	public void CleanUplevel()
	{
		for (int i = 0; i <= mazeObjects.GetUpperBound(0); i++)
		{
			for (int a = 0; a <= mazeObjects.GetUpperBound(1); a++)
			{
				for (int b = 0; b < mazeObjects[i, a].Count; b++)
				{
					if (mazeObjects[i, a][b] != null)
					{
						Destroy(mazeObjects[i, a][b]);
					}
				}
			}
		}
		
		Resources.UnloadUnusedAssets();
	}

	private void Start()
	{
		
	}

	/// <summary>
	/// Entry point for the pause button and the Escape key. When not paused, it hides the banner,
	/// pauses a running recording and moves pauseScreen to its parent's origin while keeping its z.
	/// It then shows the banner again, and Pause snapshots and freezes the scene. When already
	/// paused, it only calls Pause, which resumes; pauseScreen and recordingBeforePause are left as
	/// they are.
	/// </summary>
	public void _Pause() {
		if (!pause) {
			if (!GameManager.AdsRemoved) {
				SWWrapper.HideBanner();
			} 

			if (EveryplayListener.isRecording() && !EveryplayListener.isPaused()) {
				EveryplayListener.PauseRecording();
				recordingBeforePause = true;
			}

			pauseScreen.localPosition = new Vector3(0f, 0f, pauseScreen.localPosition.z);

			if (!GameManager.AdsRemoved) {
				SWWrapper.ShowBanner();
			}
		}
		Pause();
	}

	/// <summary>
	/// Disables every AudioSource component except those tagged SoundManager. It also replaces the
	/// audioSources and audiosOn arrays that Pause reads when resuming, with every flag left false,
	/// so a resume after this call replays none of those sources.
	/// </summary>
	public void DeactivateAudioSources() {
		audioSources = (AudioSource[])FindObjectsOfType (typeof(AudioSource));
		audiosOn = new bool[audioSources.Length];
		for (int i = 0; i < audioSources.Length; i++) {
			if(!audioSources[i].tag.Equals("SoundManager"))
				audioSources[i].enabled = false;
		}
	}

	/// <summary>
	/// Toggles between paused and running using the pause flag. Pausing records the objects present
	/// now and whether they were playing; resuming walks the same arrays, so objects created during
	/// the pause are not touched. The timescale is not changed, which is why Update guards
	/// timeInMaze with pause itself.
	/// </summary>
	public void Pause() {
		if(!pause)
		{
			// Every Animation is disabled without recording its earlier enabled state, so resuming
			// enables all of them, including ones that were off before.
			animations = (Animation[])FindObjectsOfType(typeof(Animation));
			foreach(Animation item in animations)
			{
				item.enabled = false;
			}
			
			particlesSystems = (ParticleSystem[])FindObjectsOfType(typeof(ParticleSystem));
			particlesOn = new bool[particlesSystems.Length];
			for (int i = 0; i < particlesSystems.Length; i++) {
				// Only systems that were playing are paused here and played again on resume.
				particlesOn[i] = particlesSystems[i].isPlaying;
				if(particlesOn[i])
					particlesSystems[i].Pause();
			}
			
			audioSources = (AudioSource[])FindObjectsOfType (typeof(AudioSource));
			audiosOn = new bool[audioSources.Length];
			for (int i = 0; i < audioSources.Length; i++) {
				audiosOn[i] = audioSources[i].isPlaying;
				// Sources tagged SoundManager keep playing through the pause and are skipped again
				// on resume.
				if(audiosOn[i] && !audioSources[i].tag.Equals("SoundManager"))
					audioSources[i].Pause();
			}

			// The list holds enemyScript, characterScript and every ShockSoundEffect,
			// ShockNoiseEffect, ShockBloodyWalls, ShockShadow, ZoomOutEffect and NoiseEffect
			// present now. It is kept so that resuming re-enables exactly these.
			scriptsToPause = new List<MonoBehaviour>();
			scriptsToPause.Add (enemyScript);
			scriptsToPause.Add (characterScript);
			scriptsToPause.AddRange ((ShockSoundEffect[])FindObjectsOfType (typeof(ShockSoundEffect)));
			scriptsToPause.AddRange ((ShockNoiseEffect[])FindObjectsOfType (typeof(ShockNoiseEffect)));
			scriptsToPause.AddRange ((ShockBloodyWalls[])FindObjectsOfType (typeof(ShockBloodyWalls)));
			scriptsToPause.AddRange ((ShockShadow[])FindObjectsOfType (typeof(ShockShadow)));
			scriptsToPause.AddRange ((ZoomOutEffect[])FindObjectsOfType (typeof(ZoomOutEffect)));
			scriptsToPause.AddRange ((NoiseEffect[])FindObjectsOfType (typeof(NoiseEffect)));
			
			foreach (MonoBehaviour script in scriptsToPause) {
				script.enabled = false;
			}

			DeActivateJoysticks(false);
			
			pause = true;
		}
		else
		{
			if (animations != null)
			{
				// Unity's null test skips animations whose objects were destroyed while paused.
				foreach(Animation item in animations)
				{
					if(item!=null)
						item.enabled = true;
				}
			}


			if (particlesSystems != null) {
				for (int i = 0; i < particlesSystems.Length; i++) {
					if(particlesOn[i])
						particlesSystems[i].Play();
				}
			}
			
			if (audioSources != null) {
				for (int i = 0; i < audioSources.Length; i++) {
					if(audiosOn[i] && !audioSources[i].tag.Equals("SoundManager"))
						audioSources[i].Play();
				}
			}
			

			
			// scriptsToPause has no null guard, so resuming relies on an earlier pausing call
			// having built it.
			foreach(MonoBehaviour script in scriptsToPause)
			{
				script.enabled = true;
			}

			DeActivateJoysticks(true);
			
			pause = false;
		}
	}

	/// <summary>
	/// True shows the joystick hierarchy and false hides it, applied to all children.
	/// </summary>
	public void DeActivateJoysticks(bool activate) {
		joysticks.SetActiveRecursively(activate);
	}

	/// <summary>
	/// Unlocks achievements by identifier from the session state. Win-only checks read opened
	/// doors, paintingCount and damageTaken, while lose-only checks read the flashlight and whether
	/// any door was opened. closedDoors and enemyPast are checked for both outcomes. The parameter
	/// shadows the win field.
	/// </summary>
	public void UnlockAchievements(bool win) {
		if (win) {
			// Exactly one opened door unlocks one achievement and eight or more unlock another; 2
			// to 7 unlock neither.
			if (openedDoors.Count == 1) {
				GameCenterManager.UnlockAchievement("luckyBastard");
			}
			if (openedDoors.Count >= 8) {
				GameCenterManager.UnlockAchievement("all8Doors");
			}
			GameCenterManager.UnlockAchievement("surviver");
			// A paintingCount still equal to its start value unlocks one achievement and a count
			// of zero unlocks the other. Both unlock together only when startPaintingCount is
			// zero.
			if (characterScript.paintingCount == characterScript.startPaintingCount) {
				GameCenterManager.UnlockAchievement("noCoalUsed");
			}
			if (characterScript.paintingCount == 0) {
				GameCenterManager.UnlockAchievement("noMoreCoal");
			}
			if (damageTaken) {
				GameCenterManager.UnlockAchievement("winWithDamage");
			}
		} else {
			if (!characterScript.flashlightOn){
				GameCenterManager.UnlockAchievement("deathInTheDark");
			}
			if (openedDoors.Count == 0) {
				GameCenterManager.UnlockAchievement("dieNoDoorFound");
			}
		}
		if (closedDoors >= 15) {
			GameCenterManager.UnlockAchievement("paranoia");
		}
		if (enemyPast) {
			GameCenterManager.UnlockAchievement("enemyPast");
		}
	}

	/// <summary>
	/// Sets the outcome and shows gameOverText; Update then waits five seconds and loads the end
	/// scene. Only a loss updates stored stats, achievements and leaderboards here; a win just sets
	/// the text to "Win".
	/// </summary>
	public void GameOver(bool _win) {
		win = _win;
		gameOver = true;

		if (win) {
			gameOverText.Text = "Win";
		}
		else {
			instance.AddTimeInMazeToStats();
			// Each read-add-write pair accumulates across sessions, starting from 0 when the key
			// is absent. It covers the opened-door total, the "gamePlayCountUntilRate" counter and
			// the loss count.
			int doorsOpenedTotal = SWPlayerPrefs.GetInt("DoorsOpened", 0);
			SWPlayerPrefs.SetInt("DoorsOpened", doorsOpenedTotal + doorsOpened);
			int gamePlayCountUntilRate = SWPlayerPrefs.GetInt("gamePlayCountUntilRate", 0);
			SWPlayerPrefs.SetInt("gamePlayCountUntilRate", gamePlayCountUntilRate + 1);
			int loseCount = SWPlayerPrefs.GetInt("LoseCount", 0);
			SWPlayerPrefs.SetInt("LoseCount", loseCount + 1);

			UnlockAchievements(false);

			// bugsKilled is static and is submitted as this game's score.
			GameCenterManager.UpdateSpawnsKilledTotalLeaderboard();
			GameCenterManager.SubmitScoreSpawnsKilledGameLeaderboard(bugsKilled);
			gameOverText.Text = NativeCode.GetLocalizedStringFromTable("Game Over", "Interface");
		}
		gameOverText.gameObject.active = true;
	}

	/// <summary>
	/// Puts the player at the centre of the middle tile and turns it toward the first open side,
	/// checked in this order: bottom (+z, yaw 0), left (270), right (90), then top (180). A tile
	/// walled on all four sides keeps the current rotation. It also restarts the fade and disables
	/// the pause button until Update re-enables it.
	/// </summary>
	public void SetPlayerPositionAtStart() {
		// Integer halves of the upper bounds: for bound 24 the tile is (12, 12), placed at (75,
		// 1.1, 75) with tileSize 6.
		int middleX = maze.GetUpperBound(0)/2;
		int middleY = maze.GetUpperBound(1)/2;
		player.transform.position = new Vector3(middleX * tileSize + tileSize/2.0f, 1.1f, middleY * tileSize + tileSize/2.0f);
		MazeTileInfo tile = maze[middleX, middleY];
		if (!tile.wallBottom) {
			player.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
		}
		else if (!tile.wallLeft) {
			player.transform.rotation = Quaternion.Euler(new Vector3(0,270,0));
		}
		else if (!tile.wallRight) {
			player.transform.rotation = Quaternion.Euler(new Vector3(0,90,0));
		}
		else if (!tile.wallTop) {
			player.transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
		}

		start = true;
		elapsedStartTime = 0.0f;
		pauseButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}

	/// <summary>
	/// The enemy starts at the centre of the far corner tile (max x, max y), diagonally away from
	/// the player's middle start. For bound 24 and tileSize 6 that is (147, 1.1, 147).
	/// </summary>
	public void SetEnemyPositionAtStart() {
		int diagonalX = maze.GetUpperBound(0);
		int diagonalY = maze.GetUpperBound(1);
		enemy.transform.position = new Vector3(diagonalX * tileSize + tileSize/2.0f, 1.1f, diagonalY * tileSize + tileSize/2.0f);
	}

	// Update is called once per frame
	private void Update()
	{
		// Escape only pauses; the early return skips the rest of this frame, including tile
		// tracking and the timers.
		if (!pause && Input.GetKeyDown(KeyCode.Escape)) {
			_Pause();
			return;
		}

		// The previous values let the checks below detect tile changes.
		lastPlayerPos = playerPos;
		playerPos = GetPlayerPositionInMaze();
		Vector2 lastEnemyPos = enemyPos;
		enemyPos = GetPositionInMaze(enemy.transform.position);

		// enemyPast is set when the player sits in an alcove with the flashlight off and the
		// enemy, which was on the player's current tile last frame, has now left it. The
		// comparisons use truncated indices, so movement within a tile does not count.
		if (characterScript.inAlcove && !characterScript.flashlightOn) {
			if (((int)lastEnemyPos.x == (int)playerPos.x && (int)lastEnemyPos.y == (int)playerPos.y)) {
				if ((int)lastEnemyPos.x != (int)enemyPos.x || (int)lastEnemyPos.y != (int)enemyPos.y) {
					enemyPast = true;	
				}
			}
			
		}

		// Visibility is recomputed only when the player's tile index changes, not every frame.
		if (((int)lastPlayerPos.x != (int)playerPos.x) || ((int)lastPlayerPos.y != (int)playerPos.y)) {
			FindVisibleTiles();
		}

		// Five seconds after GameOver, the recording stops, session values go to EndScreenLite's
		// static fields, the level objects are destroyed and EndSceneLite loads.
		if (gameOver) {
			elapsedGameOverTime += Time.deltaTime;
			if (elapsedGameOverTime >= 5.0f) {
				if (EveryplayListener.isRecording() || EveryplayListener.isPaused()) {
					EveryplayListener.StopRecording();
				}
				EndScreenLite.doorsOpened = instance.doorsOpened;
				EndScreenLite.timeInMaze = instance.timeInMaze;
				instance.CleanUplevel();
				GameManager.FlurryLogRotationSpeedSetup();
				if (!GameManager.AdsRemoved) {
					SWWrapper.HideBanner();
				} 
				Application.LoadLevel("EndSceneLite");
			}
		}
		if (start) {
			// The check runs before the increment, so the button is enabled on the first frame
			// that starts with at least 3.5 seconds elapsed, the same moment OnGUI's fade reaches
			// zero.
			if (elapsedStartTime >= 3.5f) {
				start = false;
				pauseButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			elapsedStartTime += Time.deltaTime;
		}

		// Time.deltaTime keeps advancing during a pause because the timescale is untouched, so the
		// pause flag is what stops this clock.
		if (!pause) {
			timeInMaze += Time.deltaTime;
		}
	}

	/// <summary>
	/// Draws a minimap texture with a 6 by 6 pixel block per tile: white floor with black one-pixel
	/// walls along the block's edges.
	/// </summary>
	public void GenerateMazeTexture() {
		// This local shadows the field, so the pixel scale stays 6 whatever the world tile size
		// is.
		int tileSize = 6;
		int width = maze.GetUpperBound(0) + 1;
		int height = maze.GetUpperBound(1) + 1;
		int maxWidth = width * tileSize - 1; 
		int maxHeight = height * tileSize - 1;
		mazeTexture = new Texture2D(width * tileSize, height * tileSize);

		for (int x=0; x < width; x++)
		{
			for (int y=0; y < height; y++)
			{
				MazeTileInfo item = maze[x, y];

				// For tile (2, 3), the block covers pixels x 12 to 17 and y 18 to 23. A left wall
				// is column 12, a right wall column 17, a top wall row 18 and a bottom wall row
				// 23. Texture rows grow upward, matching wallTop on the -z side.
				for (int r = 0; r < tileSize; r++) {
					for (int j = 0; j < tileSize; j++) {
						mazeTexture.SetPixel((x * tileSize) + r, (y * tileSize) + j, Color.white);					
					}	
				}
				if (item.wallLeft) {
					for (int r = 0; r < tileSize; r++) {
						mazeTexture.SetPixel((x * tileSize), (y * tileSize) + r, Color.black);
					}
				}
				if (item.wallRight) {
					for (int r = 0; r < tileSize; r++) {
						mazeTexture.SetPixel((x * tileSize) + (tileSize - 1), (y * tileSize) + r, Color.black);
					}
				}
				if (item.wallTop) {
					for (int r = 0; r < tileSize; r++) {
						mazeTexture.SetPixel((x * tileSize) + r, (y * tileSize), Color.black);
					}
				}
				if (item.wallBottom) {
					for (int r = 0; r < tileSize; r++) {
						mazeTexture.SetPixel((x * tileSize) + r, (y * tileSize) + (tileSize - 1), Color.black);
					}
				}

			}
		}
		// Point filtering keeps the one-pixel walls sharp when the texture is scaled, and Apply
		// uploads the SetPixel changes.
		mazeTexture.filterMode = FilterMode.Point;
		mazeTexture.Apply();
	}

	/// <summary>
	/// Instantiates the level geometry from maze in three stages. Exit doors go on chosen edge
	/// tiles, one wall prefab per tile is picked by wall layout, and covers and columns go on
	/// shared corners. Finally one random exit door is marked as the target. Every object is
	/// parented to this builder, registered in mazeObjects and starts with its renderer off.
	/// </summary>
	public void GenerateMaze() {
		mazeObjects = new List<GameObject>[maze.GetUpperBound(0) + 1, maze.GetUpperBound(1) + 1];
		List<int> doorPositsionsY1 = new List<int>();
		List<int> doorPositsionsY2 = new List<int>();
		List<int> doorPositsionsX1 = new List<int>();
		List<int> doorPositsionsX2 = new List<int>();
		// For each edge, edgesDoorCount distinct positions are drawn: Y1 for the west column (x ==
		// 0), Y2 for the east column, X1 for the south row (y == 0) and X2 for the north row. The
		// retry loops end only if edgesDoorCount is no larger than the edge length.
		int edgesDoorCount = doorCount / 4;
		for (int a = 0; a < edgesDoorCount; a++) {
			int positionY1 = 0;
			int positionX1 = 0;
			do {
				positionY1 = UnityEngine.Random.Range(0, maze.GetUpperBound(1) + 1);
			} while (doorPositsionsY1.Contains(positionY1));
			doorPositsionsY1.Add(positionY1);
			do {
				positionY1 = UnityEngine.Random.Range(0, maze.GetUpperBound(1) + 1);
			} while (doorPositsionsY2.Contains(positionY1));
			doorPositsionsY2.Add(positionY1);
			do {
				positionX1 = UnityEngine.Random.Range(0, maze.GetUpperBound(0) + 1);
			} while (doorPositsionsX1.Contains(positionX1));
			doorPositsionsX1.Add(positionX1);
			do {
				positionX1 = UnityEngine.Random.Range(0, maze.GetUpperBound(0) + 1);
			} while (doorPositsionsX2.Contains(positionX1));
			doorPositsionsX2.Add(positionX1);
		}

		for (int x = 0; x <= maze.GetUpperBound(0); x++)
		{
			for (int y = 0; y <= maze.GetUpperBound(1); y++)
			{
				bool spawnedObject = false;
				mazeObjects[x, y] = new List<GameObject>();
				// A corner tile can be picked by two edges and then gets two doors; (0, 0), for
				// example, can come from both Y1 and X1.
				if (x == 0 && doorPositsionsY1.Contains(y)) {
					GameObject exitDoor = (GameObject)Instantiate (door_w, new Vector3 (x * tileSize + tileSize / 2.0f, 0, y * tileSize + tileSize / 2.0f), Quaternion.identity);
					exitDoor.transform.parent = this.transform;
					Helper.DeactivateRenderer<MeshRenderer>(exitDoor, false);
					mazeObjects [x, y].Add (exitDoor);
					spawnedObject = true;

					maze [x, y].hasDoor = true;

					// Assigning mesh.bounds replaces the local bounds Unity culls this mesh by
					// with a 15-unit cube around its pivot. Reading MeshFilter.mesh gives the
					// object its own mesh copy, so the prefab mesh is unchanged.
					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					exitDoor.GetComponent<MeshFilter>().mesh.bounds = bounds;

					doors.Add (exitDoor.GetComponent<Door>());
				}
				if (x == maze.GetUpperBound (0) && doorPositsionsY2.Contains (y)) {
					GameObject exitDoor = (GameObject)Instantiate (door_e, new Vector3 (x * tileSize + tileSize / 2.0f, 0, y * tileSize + tileSize / 2.0f), Quaternion.identity);
					exitDoor.transform.parent = this.transform;
					Helper.DeactivateRenderer<MeshRenderer>(exitDoor, false);
					mazeObjects [x, y].Add (exitDoor);
					spawnedObject = true;

					maze [x, y].hasDoor = true;

					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					exitDoor.GetComponent<MeshFilter>().mesh.bounds = bounds;

					doors.Add (exitDoor.GetComponent<Door>());
				}
				if (y == 0 && doorPositsionsX1.Contains (x)) {
					GameObject exitDoor = (GameObject)Instantiate (door_s, new Vector3 (x * tileSize + tileSize / 2.0f, 0, y * tileSize + tileSize / 2.0f), Quaternion.identity);
					exitDoor.transform.parent = this.transform;
					Helper.DeactivateRenderer<MeshRenderer>(exitDoor, false);
					mazeObjects [x, y].Add (exitDoor);
					spawnedObject = true;

					maze [x, y].hasDoor = true;

					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					exitDoor.GetComponent<MeshFilter>().mesh.bounds = bounds;

					doors.Add (exitDoor.GetComponent<Door>());
				}
				if (y == maze.GetUpperBound (1) && doorPositsionsX2.Contains (x)) {
					GameObject exitDoor = (GameObject)Instantiate (door_n, new Vector3 (x * tileSize + tileSize / 2.0f, 0, y * tileSize + tileSize / 2.0f), Quaternion.identity);
					exitDoor.transform.parent = this.transform;
					Helper.DeactivateRenderer<MeshRenderer>(exitDoor, false);
					mazeObjects [x, y].Add (exitDoor);
					spawnedObject = true;

					maze [x, y].hasDoor = true;

					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					exitDoor.GetComponent<MeshFilter>().mesh.bounds = bounds;

					doors.Add (exitDoor.GetComponent<Door>());
				}

				// The name lists walls in the fixed order W (wallLeft), N (wallBottom), E
				// (wallRight), S (wallTop). A tile with left and top walls becomes "Tile_WS", and
				// a fully open tile stays "Tile_".
				string tileName = "Tile_";

				if (maze [x, y].wallLeft) {
					tileName += "W";
				}
				if (maze [x, y].wallBottom) {
					tileName += "N";
				}
				if (maze [x, y].wallRight) {
					tileName += "E";
				}
				if (maze [x, y].wallTop) {
					tileName += "S";
				}

				// A tile without a door has a 20 percent chance (0 to 19 out of 0 to 99) of the
				// alcove variant, but only if it has a wall, giving names like "Tile_WS_Alcove".
				// The alcove flag is set whether or not that prefab exists.
				if (!spawnedObject) {
					int randNr = UnityEngine.Random.Range(0, 100);
					if (randNr < 20) {
						if (tileName != "Tile_") {
							maze[x,y].alcove = true;
							tileName += "_Alcove";
						}
					}					
				}
				GameObject currentTile;
				// A name with no matching prefab leaves the tile without geometry and raises no
				// error.
				if (tiles.TryGetValue(tileName, out currentTile)) {
					GameObject currentWall = (GameObject)Instantiate(currentTile, new Vector3 (x * tileSize + tileSize / 2.0f, 0, y * tileSize + tileSize / 2.0f), Quaternion.identity);
					currentWall.transform.parent = this.transform;
					Helper.DeactivateRenderer<MeshRenderer>(currentWall, false);
					mazeObjects[x, y].Add(currentWall);
					
					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					currentWall.GetComponent<MeshFilter>().mesh.bounds = bounds;
				}
			}
		}

		// Second pass over each 2x2 block whose lower-left tile is (x, y). Every object here sits
		// on or near the block's centre corner at ((x + 1) * tileSize, (y + 1) * tileSize). It
		// runs after the first pass, so every tile list exists.
		for (int x = 0; x <= maze.GetUpperBound(0); x ++) {
			for (int y = 0; y <= maze.GetUpperBound(1); y ++) {
				// Cover_Left is placed where the wall between (x, y) and (x, y + 1) ends at the
				// corner with open space to the east. Like each cover, it is added to all four
				// tiles so it shows from any of them.
				if (y + 1 <= maze.GetUpperBound(1) && x + 1 <= maze.GetUpperBound(0)
				    && maze[x, y].wallBottom && !maze[x, y].wallRight && maze[x, y + 1].wallTop && !maze[x, y + 1].wallRight
				    && !maze[x + 1, y].wallBottom && !maze[x + 1, y + 1].wallTop) {
					GameObject cover = (GameObject)Instantiate(cover_we);
					cover.transform.parent = this.transform;
					cover.transform.position = new Vector3((x + 1) * tileSize, 0f, (y + 1) * tileSize);
					
					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					cover.GetComponent<MeshFilter>().mesh.bounds = bounds;

					cover.name = "Cover_Left";
					Helper.DeactivateRenderer<MeshRenderer>(cover, false);
					mazeObjects[x, y].Add(cover);
					mazeObjects[x + 1, y].Add(cover);
					mazeObjects[x, y + 1].Add(cover);
					mazeObjects[x + 1, y + 1].Add(cover);
				}
				// Cover_Right mirrors Cover_Left: the wall between (x + 1, y) and (x + 1, y + 1)
				// ends at the corner with open space to the west.
				if (x + 1 <= maze.GetUpperBound(0) && y + 1 <= maze.GetUpperBound(1)
				    && maze[x + 1, y].wallBottom && !maze[x + 1, y].wallLeft && maze[x + 1, y + 1].wallTop && !maze[x + 1, y + 1].wallLeft
				    && !maze[x, y].wallBottom && !maze[x, y + 1].wallTop) {
					GameObject cover = (GameObject)Instantiate(cover_we);
					cover.transform.parent = this.transform;
					cover.transform.position = new Vector3((x + 1) * tileSize, 0f, (y + 1) * tileSize);
					cover.name = "Cover_Right";
					
					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					cover.GetComponent<MeshFilter>().mesh.bounds = bounds;

					Helper.DeactivateRenderer<MeshRenderer>(cover, false);
					mazeObjects[x, y].Add(cover);
					mazeObjects[x + 1, y].Add(cover);
					mazeObjects[x, y + 1].Add(cover);
					mazeObjects[x + 1, y + 1].Add(cover);
				}
				// Cover_Bottom is placed where the wall between (x, y) and (x + 1, y) ends at the
				// corner and does not continue north between (x, y + 1) and (x + 1, y + 1).
				if (x + 1 <= maze.GetUpperBound(0) && y + 1 <= maze.GetUpperBound(1)
				    && maze[x, y].wallRight && !maze[x, y].wallBottom && maze[x + 1, y].wallLeft && !maze[x + 1, y].wallBottom
				    && !maze[x, y + 1].wallRight && !maze[x + 1, y + 1].wallLeft) {
					GameObject cover = (GameObject)Instantiate(cover_ns);
					cover.transform.parent = this.transform;
					cover.transform.position = new Vector3((x + 1) * tileSize, 0f, (y + 1) * tileSize);
					cover.name = "Cover_Bottom";
					
					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					cover.GetComponent<MeshFilter>().mesh.bounds = bounds;

					Helper.DeactivateRenderer<MeshRenderer>(cover, false);
					mazeObjects[x, y].Add(cover);
					mazeObjects[x + 1, y].Add(cover);
					mazeObjects[x, y + 1].Add(cover);
					mazeObjects[x + 1, y + 1].Add(cover);
				}
				// Cover_Top mirrors it: the wall between the upper two tiles ends at the corner
				// and does not continue south.
				if (x + 1 <= maze.GetUpperBound(0) && y + 1 <= maze.GetUpperBound(1)
				    && maze[x, y + 1].wallRight && !maze[x, y + 1].wallTop && maze[x + 1, y + 1].wallLeft && !maze[x + 1, y + 1].wallTop
				    && !maze[x, y].wallRight && !maze[x + 1, y].wallLeft) {
					GameObject cover = (GameObject)Instantiate(cover_ns);
					cover.transform.parent = this.transform;
					cover.transform.position = new Vector3((x + 1) * tileSize, 0f, (y + 1) * tileSize);
					cover.name = "Cover_Top";
					
					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					cover.GetComponent<MeshFilter>().mesh.bounds = bounds;

					Helper.DeactivateRenderer<MeshRenderer>(cover, false);
					mazeObjects[x, y].Add(cover);
					mazeObjects[x + 1, y].Add(cover);
					mazeObjects[x, y + 1].Add(cover);
					mazeObjects[x + 1, y + 1].Add(cover);
				}
				// Columns fill L-shaped corners. Each is nudged 0.45 units into one tile and
				// registered only in the tile its position falls in. Column1 goes west and north
				// of the corner, into (x, y + 1).
				if (x + 1 <= maze.GetUpperBound(0) && y + 1 <= maze.GetUpperBound(1)
				    && maze[x, y].wallRight && !maze[x, y].wallBottom && maze[x + 1, y + 1].wallTop && !maze[x + 1, y + 1].wallLeft) {
					GameObject cover = (GameObject)Instantiate(column);
					cover.transform.parent = this.transform;
					cover.name = "Column1";
					cover.transform.position = new Vector3((x + 1) * tileSize - 0.45f, 0f, (y + 1) * tileSize + 0.45f);
					Helper.DeactivateRenderer<MeshRenderer>(cover, false);
					mazeObjects[x, y + 1].Add(cover);
					
					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					cover.GetComponent<MeshFilter>().mesh.bounds = bounds;
				}
				// Column2 is offset east and south, into (x + 1, y).
				if (x + 1 <= maze.GetUpperBound(0) && y + 1 <= maze.GetUpperBound(1)
				    && maze[x, y].wallBottom && !maze[x, y].wallRight && maze[x + 1, y + 1].wallLeft && !maze[x + 1, y + 1].wallTop) {
					GameObject cover = (GameObject)Instantiate(column);
					cover.transform.parent = this.transform;
					cover.name = "Column2";
					cover.transform.position = new Vector3((x + 1) * tileSize + 0.45f, 0f, (y + 1) * tileSize - 0.45f);
					Helper.DeactivateRenderer<MeshRenderer>(cover, false);
					mazeObjects[x + 1, y].Add(cover);
					
					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					cover.GetComponent<MeshFilter>().mesh.bounds = bounds;
				}
				// Column3 is offset east and north, into (x + 1, y + 1).
				if (x + 1 <= maze.GetUpperBound(0) && y + 1 <= maze.GetUpperBound(1)
				    && maze[x, y + 1].wallTop && !maze[x, y + 1].wallRight && maze[x + 1, y].wallLeft && !maze[x + 1, y].wallBottom) {
					GameObject cover = (GameObject)Instantiate(column);
					cover.transform.parent = this.transform;
					cover.name = "Column3";
					cover.transform.position = new Vector3((x + 1) * tileSize + 0.45f, 0f, (y + 1) * tileSize + 0.45f);
					Helper.DeactivateRenderer<MeshRenderer>(cover, false);
					mazeObjects[x + 1, y + 1].Add(cover);
					
					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					cover.GetComponent<MeshFilter>().mesh.bounds = bounds;
				}
				// Column4 is offset west and south, into (x, y).
				if (x + 1 <= maze.GetUpperBound(0) && y + 1 <= maze.GetUpperBound(1)
				    && maze[x, y + 1].wallRight && !maze[x, y + 1].wallTop && maze[x + 1, y].wallBottom && !maze[x + 1, y].wallLeft) {
					GameObject cover = (GameObject)Instantiate(column);
					cover.transform.parent = this.transform;
					cover.name = "Column4";
					cover.transform.position = new Vector3((x + 1) * tileSize - 0.45f, 0f, (y + 1) * tileSize - 0.45f);
					Helper.DeactivateRenderer<MeshRenderer>(cover, false);
					mazeObjects[x, y].Add(cover);
					
					Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
					cover.GetComponent<MeshFilter>().mesh.bounds = bounds;
				}
			}
		}
		// doors must be non-empty here. Random.Range(0, 0) returns 0, and indexing an empty list
		// throws, which happens when doorCount is below 4.
		int targetDoorIndex = UnityEngine.Random.Range(0, doors.Count);
		doors[targetDoorIndex].isTargetDoor = true;
	}

	/// <summary>
	/// Scans the grid for straight corridor tiles and places a room door with a 20 percent chance
	/// on each tile that has a valid side. The door faces a neighbouring corridor tile. Both the
	/// tile and that neighbour are flagged hasRoomDoor, so the outer check skips them later, and
	/// exit-door tiles are excluded by hasDoor.
	/// </summary>
	public void PlaceRoomDoors() {
		for (int x = 0; x <= maze.GetUpperBound(0); x ++) {
			for (int y = 0; y <= maze.GetUpperBound(1); y ++) {
				List<string> possibilities = new List<string>();

				// With left and right walls the corridor runs along y; with top and bottom walls
				// it runs along x.
				if (maze[x, y].walls >= 2 && !maze[x, y].hasRoomDoor && !maze[x, y].hasDoor) {
					if (maze[x, y].wallLeft && maze[x, y].wallRight) {
						if (!maze[x, y].wallTop && y - 1 >= 0 && maze[x, y - 1].wallLeft && maze[x, y - 1].wallRight && !maze[x, y - 1].hasRoomDoor && !maze[x, y - 1].hasDoor) {
							possibilities.Add ("S");
						}
						if (!maze[x, y].wallBottom && y + 1 <= maze.GetUpperBound(1) && maze[x, y + 1].wallLeft && maze[x, y + 1].wallRight && !maze[x, y + 1].hasDoor) {
							possibilities.Add ("N");
						}
					}
					else if (maze[x, y].wallTop && maze[x, y].wallBottom) {
						if (!maze[x, y].wallLeft && x - 1 >= 0 && maze[x - 1, y].wallTop && maze[x - 1, y].wallBottom && !maze[x - 1, y].hasRoomDoor && !maze[x - 1, y].hasDoor) {
							possibilities.Add ("W");
						}
						if (!maze[x, y].wallRight && x + 1 <= maze.GetUpperBound(1) && maze[x + 1, y].wallTop && maze[x + 1, y].wallBottom && !maze[x + 1, y].hasDoor) {
							possibilities.Add ("E");
						}
					}

					if (possibilities.Count > 0) {
						int allowedToSpawn = UnityEngine.Random.Range(0, 100);
						if (allowedToSpawn < 20) {
							// Yaw follows the chosen side: E 0, S 90, W 180, N 270 degrees. The
							// door stands at the centre of tile (x, y), not of the neighbour.
							string position = possibilities[UnityEngine.Random.Range(0, possibilities.Count)];
							Vector3 rotation = Vector3.zero;
							if (position == "E") {
								maze[(x+1), y].hasRoomDoor = true;
							}
							else if (position == "S") {
								rotation = new Vector3(0, 90, 0);
								maze[x, (y-1)].hasRoomDoor = true;
							}
							else if (position == "W") {
								rotation = new Vector3(0, 180, 0);
								maze[(x-1), y].hasRoomDoor = true;
							}
							else if (position == "N") {
								rotation = new Vector3(0, 270, 0);
								maze[x, (y+1)].hasRoomDoor = true;
							}

							MazeTileInfo tile = maze[x, y];
							tile.hasRoomDoor = true;
							GameObject roomDoor = (GameObject)Instantiate(door_room_pref);
							roomDoor.transform.parent = this.transform;
							roomDoor.transform.position = new Vector3(tile.x * tileSize + tileSize/2.0f, 0, tile.y * tileSize + tileSize/2.0f);
							roomDoor.transform.rotation = Quaternion.Euler(rotation);
							// The script receives the tile whose centre holds the door.
							roomDoor.GetComponent<Door_Room_Script>().info = tile;
							mazeObjects[x, y].Add(roomDoor);
							Helper.DeactivateRenderer<Renderer>(roomDoor, false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws the start fade: fully black for the first 0.5 seconds, then alpha 1 - (t - 0.5) / 3.
	/// That gives 0.5 at t = 2 and 0 at t = 3.5, when Update clears start.
	/// </summary>
	void OnGUI()
	{
		if (start && elapsedStartTime >= 0.5f) {
			GUI.color = new Color (0, 0, 0, 1 - (0.33333334f * (elapsedStartTime - 0.5f)));
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), tex);
		} else if (start) {
			GUI.color = new Color(0, 0, 0, 1);
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), tex);
		}
	}

	/// <summary>
	/// Builds a red LineRenderer at height 1 for every neighbour link of every waypoint, under a
	/// "DebugLines" parent, and keeps the lines in waypointLines. Integer tileSize / 2 gives 3 for
	/// the default 6, the same centre as tileSize / 2.0f elsewhere. An odd tileSize would shift the
	/// lines by half a unit.
	/// </summary>
	public void GenerateWaypointDebugLines() {
		waypointLines = new List<GameObject> ();
		GameObject lineParent = new GameObject ("DebugLines");
		Material redMat = new Material (Shader.Find ("Diffuse"));
		redMat.color = Color.red;
		for (int x = 0; x <= waypoints.GetUpperBound(0); x ++) {
			for (int y = 0; y <= waypoints.GetUpperBound(1); y ++) {
				for (int i = 0; i < waypoints[x, y].neighbours.Count; i ++) {
					GameObject line = new GameObject ("Line");
					line.transform.parent = lineParent.transform;
					LineRenderer lr = line.AddComponent<LineRenderer> ();
					lr.SetVertexCount (2);
					lr.SetWidth (0.2f, 0.2f);
					lr.SetPosition (0, new Vector3 (waypoints [x, y].x * tileSize + tileSize / 2, 1, waypoints [x, y].y * tileSize + tileSize / 2));
					lr.SetPosition (1, new Vector3 (waypoints [x, y].neighbours [i].x * tileSize + tileSize / 2, 1, waypoints [x, y].neighbours [i].y * tileSize + tileSize / 2));
					lr.material = redMat;
					waypointLines.Add(line);
				}
			}
		}
	}

	/// <summary>
	/// Draws the same neighbour links as editor gizmos, only in play mode and only once
	/// GenerateWaypoints has run.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (Application.isPlaying && waypoints != null) {
			Gizmos.color = Color.red;
			for (int x = 0; x <= waypoints.GetUpperBound(0); x ++) {
				for (int y = 0; y <= waypoints.GetUpperBound(1); y ++) {
					for (int i = 0; i < waypoints[x, y].neighbours.Count; i ++) {
						Gizmos.DrawLine(new Vector3(waypoints[x, y].x * tileSize + tileSize / 2, 1, waypoints[x, y].y * tileSize + tileSize / 2),
						                new Vector3(waypoints[x, y].neighbours[i].x * tileSize + tileSize / 2, 1, waypoints[x, y].neighbours[i].y * tileSize + tileSize / 2));
					}
				}
			}
		}
	}

	/// <summary>
	/// Keeps renderers on only within a square of tiles around the player. It hides objects on
	/// previously visible tiles that fall outside the new window, rebuilds visibleTiles from the
	/// window and turns on every object inside it. Registered objects start hidden, so a tile's
	/// props appear only once the tile enters this window.
	/// </summary>
	public void FindVisibleTiles() {
		if (visibleTiles == null) {
			visibleTiles = new List<MazeTileInfo>();
		}
		playerPos = GetPlayerPositionInMaze();
		int positionX = (int)playerPos.x;
		int positionY = (int)playerPos.y;
		
		// An offset of 3 gives a 7 by 7 window, clamped near edges. With player tile (1, 23) and
		// upper bounds 24, the window is x 0 to 4 and y 20 to 24.
		int offset = 3;
		int leftBorderValue = positionX - offset;
		int rightBorderValue = positionX + offset;
		int topBorderValue = positionY + offset;
		int bottomBorderValue = positionY - offset;
		int maxX = maze.GetUpperBound(0);
		int maxY = maze.GetUpperBound(1);
		if (leftBorderValue < 0) {
			leftBorderValue = 0;
		}
		if (rightBorderValue > maxX) {
			rightBorderValue = maxX;
		}
		if (topBorderValue > maxY) {
			topBorderValue = maxY;
		}
		if (bottomBorderValue < 0) {
			bottomBorderValue = 0;
		}
		visibleLeftBorder = leftBorderValue;
		visibleRightBorder = rightBorderValue;
		visibleTopBorder = topBorderValue;
		visibleBottomBorder = bottomBorderValue;

		if (visibleTiles != null) {
			for (int i = 0; i < visibleTiles.Count; i ++) {
				// Tiles still inside the new window are skipped here because the enable pass below
				// covers them.
				if (visibleTiles[i].x >= leftBorderValue && visibleTiles[i].x <= rightBorderValue 
				    && visibleTiles[i].y >= bottomBorderValue && visibleTiles[i].y <= topBorderValue) {
					continue;
				}
				for (int a = 0; a < mazeObjects[visibleTiles[i].x, visibleTiles[i].y].Count; a ++) {
					Helper.DeactivateRenderer<Renderer>(mazeObjects[visibleTiles[i].x, visibleTiles[i].y][a], false);
				}
			}
		}
		visibleTiles.Clear();

		for (int x = leftBorderValue; x <= rightBorderValue; x ++) {
			for (int y = bottomBorderValue; y <= topBorderValue; y++) {
				visibleTiles.Add(maze[x, y]);
			}
		}
		
		for (int i = 0; i < visibleTiles.Count; i ++) {
			for (int a = 0; a < mazeObjects[visibleTiles[i].x, visibleTiles[i].y].Count; a ++) {
				Helper.DeactivateRenderer<Renderer>(mazeObjects[visibleTiles[i].x, visibleTiles[i].y][a], true);
			}
		}

		// Forces a full garbage collection on each call, which Update makes whenever the player
		// changes tile.
		GC.Collect();
	}

	/// <summary>
	/// Converts world x and z to fractional tile coordinates and ignores height. With tileSize 6,
	/// (75, 1.1, 45) gives (12.5, 7.5), which is tile (12, 7) after truncation.
	/// </summary>
	public Vector2 GetPlayerPositionInMaze() {
		Vector2 result = Vector2.zero;
		result.x = player.transform.position.x;
		result.y = player.transform.position.z;
		result.x = result.x/tileSize;
		result.y = result.y/tileSize;
		return result;
	}
	/// <summary>
	/// Same conversion for any world point. (int) truncation floors only non-negative values, so
	/// points just below 0 still map to tile 0.
	/// </summary>
	public Vector2 GetPositionInMaze(Vector3 _pos) {
		Vector2 result = Vector2.zero;
		result.x = _pos.x;
		result.y = _pos.z;
		result.x = result.x/tileSize;
		result.y = result.y/tileSize;
		return result;
	}

	/// <summary>
	/// All waypoints are created before any FindNeighbours call, so each one can link to neighbours
	/// already in the array; the grid matches maze in size.
	/// </summary>
	public void GenerateWaypoints() {
		waypoints = new Waypoint[maze.GetUpperBound(0) + 1, maze.GetUpperBound(1) + 1];
		for (int x = 0; x <= waypoints.GetUpperBound(0); x ++) {
			for (int y = 0; y <= waypoints.GetUpperBound(1); y ++) {
				waypoints[x, y] = new Waypoint(x, y);
			}
		}
		for (int x = 0; x <= waypoints.GetUpperBound(0); x ++) {
			for (int y = 0; y <= waypoints.GetUpperBound(1); y ++) {
				waypoints[x, y].FindNeighbours(waypoints, maze);
			}
		}
	}

	/// <summary>
	/// Makes 15 placement attempts. Each tries up to 50 random tiles, skipping hasObject ones, and
	/// drops that web if none is found. Webs do not set hasObject, so several can share a tile.
	/// Wall webs need availableWalls, the corner web also needs corners, and the two free-standing
	/// webs with random yaw fit anywhere.
	/// </summary>
	public void PlaceSpiderWebs() {
		for (int i = 0; i < 15; i ++) {
			int tryCount = 0;
			MazeTileInfo tile = null;
			do {
				if (tryCount < 50){
					tryCount ++;
					float xValue = UnityEngine.Random.Range(0, maze.GetUpperBound(0) + 1);
					// The z range excludes the upper bound, so the top row is never picked, while
					// x covers the full width. Integer Range returns whole values that are stored
					// as floats and cast back.
					float zValue = UnityEngine.Random.Range(0, maze.GetUpperBound(1));
					tile = maze[(int)xValue, (int)zValue];
				}
				else {
					tile = null;
				}
			}
			while(tile != null && tile.hasObject);

			if (tile != null) {
				if (tile.availableWalls.Count > 0) {
					if (tile.corners.Count > 0) {
						// With both walls and corners there are four equal choices: a wall web,
						// the corner web or one of the two free-standing webs.
						int randNr = UnityEngine.Random.Range(0, 4);
						if (randNr == 0) {
							// spiderWeb1 and spiderWeb3 are equally likely. spiderWeb3's yaw table
							// is spiderWeb1's turned by -90 degrees, so E gives 0 for spiderWeb1
							// and 270 for spiderWeb3.
							int webType = UnityEngine.Random.Range(0, 2);
							if (webType == 0) {
								GameObject web = (GameObject)Instantiate(spiderWeb1);
								// A direction that matches no case leaves the rotation the prefab
								// was instantiated with.
								string dir = tile.GetRandomAvailableWall();
								if (dir == "E") {
									web.transform.rotation = Quaternion.Euler(0, 0, 0);
								}
								if (dir == "S") {
									web.transform.rotation = Quaternion.Euler(0, 90, 0);
								}
								if (dir == "W") {
									web.transform.rotation = Quaternion.Euler(0, 180, 0);
								}
								if (dir == "N") {
									web.transform.rotation = Quaternion.Euler(0, 270, 0);
								}
								web.transform.parent = this.transform;
								web.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
								mazeObjects[tile.x, tile.y].Add(web);
								Helper.DeactivateRenderer<Renderer>(web, false);
							}
							else {
								GameObject web = (GameObject)Instantiate(spiderWeb3);
								string dir = tile.GetRandomAvailableWall();
								if (dir == "E") {
									web.transform.rotation = Quaternion.Euler(0, 270, 0);
								}
								if (dir == "S") {
									web.transform.rotation = Quaternion.Euler(0, 0, 0);
								}
								if (dir == "W") {
									web.transform.rotation = Quaternion.Euler(0, 90, 0);
								}
								if (dir == "N") {
									web.transform.rotation = Quaternion.Euler(0, 180, 0);
								}
								web.transform.parent = this.transform;
								web.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
								mazeObjects[tile.x, tile.y].Add(web);
								Helper.DeactivateRenderer<Renderer>(web, false);
							}
						}
						else if (randNr == 1) {
							GameObject web = (GameObject)Instantiate(spiderWeb5);
							// Corner codes map to yaw ES 0, WS 90, WN 180, NE 270.
							string dir = tile.GetRandomAvailableCorner();
							if (dir == "ES") {
								web.transform.rotation = Quaternion.Euler(0, 0, 0);
							}
							if (dir == "WS") {
								web.transform.rotation = Quaternion.Euler(0, 90, 0);
							}
							if (dir == "WN") {
								web.transform.rotation = Quaternion.Euler(0, 180, 0);
							}
							if (dir == "NE") {
								web.transform.rotation = Quaternion.Euler(0, 270, 0);
							}
							web.transform.parent = this.transform;
							web.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
							mazeObjects[tile.x, tile.y].Add(web);
							Helper.DeactivateRenderer<Renderer>(web, false);
						}
						else if (randNr == 2) {
							GameObject web = (GameObject)Instantiate(spiderWeb2);
							web.transform.parent = this.transform;
							web.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
							// Integer Range gives a whole-degree yaw from 0 to 359.
							web.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
							mazeObjects[tile.x, tile.y].Add(web);
							Helper.DeactivateRenderer<Renderer>(web, false);
						}
						else {
							GameObject web = (GameObject)Instantiate(spiderWeb4);
							web.transform.parent = this.transform;
							web.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
							web.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
							mazeObjects[tile.x, tile.y].Add(web);
							Helper.DeactivateRenderer<Renderer>(web, false);
						}
					}
					else {
						// Walls without corners give three equal choices, without the corner web.
						int randNr = UnityEngine.Random.Range(0, 3);
						if (randNr == 0) {
							int webType = UnityEngine.Random.Range(0, 2);
							if (webType == 0) {
								GameObject web = (GameObject)Instantiate(spiderWeb1);
								string dir = tile.GetRandomAvailableWall();
								if (dir == "E") {
									web.transform.rotation = Quaternion.Euler(0, 0, 0);
								}
								if (dir == "S") {
									web.transform.rotation = Quaternion.Euler(0, 90, 0);
								}
								if (dir == "W") {
									web.transform.rotation = Quaternion.Euler(0, 180, 0);
								}
								if (dir == "N") {
									web.transform.rotation = Quaternion.Euler(0, 270, 0);
								}
								web.transform.parent = this.transform;
								web.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
								mazeObjects[tile.x, tile.y].Add(web);
								Helper.DeactivateRenderer<Renderer>(web, false);
							}
							else {
								GameObject web = (GameObject)Instantiate(spiderWeb3);
								string dir = tile.GetRandomAvailableWall();
								if (dir == "E") {
									web.transform.rotation = Quaternion.Euler(0, 270, 0);
								}
								if (dir == "S") {
									web.transform.rotation = Quaternion.Euler(0, 0, 0);
								}
								if (dir == "W") {
									web.transform.rotation = Quaternion.Euler(0, 90, 0);
								}
								if (dir == "N") {
									web.transform.rotation = Quaternion.Euler(0, 180, 0);
								}
								web.transform.parent = this.transform;
								web.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
								mazeObjects[tile.x, tile.y].Add(web);
								Helper.DeactivateRenderer<Renderer>(web, false);
							}
						}
						else if (randNr == 1) {
							GameObject web = (GameObject)Instantiate(spiderWeb2);
							web.transform.parent = this.transform;
							web.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
							web.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
							mazeObjects[tile.x, tile.y].Add(web);
							Helper.DeactivateRenderer<Renderer>(web, false);
						}
						else {
							GameObject web = (GameObject)Instantiate(spiderWeb4);
							web.transform.parent = this.transform;
							web.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
							web.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
							mazeObjects[tile.x, tile.y].Add(web);
							Helper.DeactivateRenderer<Renderer>(web, false);
						}
					}


				}
				else {
					// With no free wall, only the two free-standing webs remain, each at even
					// odds.
					int randNr = UnityEngine.Random.Range(0, 2);
					if (randNr == 0) {
						GameObject web = (GameObject)Instantiate(spiderWeb2);
						web.transform.parent = this.transform;
						web.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
						web.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
						mazeObjects[tile.x, tile.y].Add(web);
						Helper.DeactivateRenderer<Renderer>(web, false);
					}
					else {
						GameObject web = (GameObject)Instantiate(spiderWeb4);
						web.transform.parent = this.transform;
						web.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
						web.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
						mazeObjects[tile.x, tile.y].Add(web);
						Helper.DeactivateRenderer<Renderer>(web, false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Makes 10 attempts to hang a chain on a random wall. The tile must have walls and no object,
	/// alcove, room door or exit door, and each attempt tries up to 50 tiles. A placed chain marks
	/// hasObject, so later placers that check it skip the tile. Ini receives the tile after the
	/// chain is positioned.
	/// </summary>
	public void PlaceFallingChains() {
		for (int i = 0; i < 10; i ++) {
			MazeTileInfo tile = null;
			int tryCount = 0;
			do {
				if (tryCount < 50) {
					tryCount ++;
					float posX = UnityEngine.Random.Range(0, maze.GetUpperBound(0)+1);
					float posZ = UnityEngine.Random.Range(0, maze.GetUpperBound(1));
					tile = maze[(int)posX, (int)posZ];
				}
				else {
					tile = null;
				}
			}
			while(tile != null && (tile.hasObject || tile.walls == 0 || tile.alcove || tile.hasRoomDoor || tile.hasDoor));

			if (tile != null) {
				string chainDir = tile.GetRandomAvailableWall();
				// An empty string means the tile has no free wall, and the attempt is dropped.
				if (chainDir != string.Empty) {
					GameObject chain = null;
					if (chainDir == "E") {
						chain = chain_falling_e;
					}
					else if (chainDir == "W") {
						chain = chain_falling_w;
					}
					else if (chainDir == "S") {
						chain = chain_falling_s;
					}
					else if (chainDir == "N") {
						chain = chain_falling_n;
					}
					
					if (chain != null) {
						tile.hasObject = true;
						FallingChain newChain = ((GameObject)Instantiate(chain)).GetComponent<FallingChain>();
						newChain.transform.parent = this.transform;
						newChain.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
						newChain.Ini(tile);
						mazeObjects[tile.x, tile.y].Add(newChain.gameObject);
						Helper.DeactivateRenderer<Renderer>(newChain.gameObject, false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses the same tile search as PlaceFallingChains but places a sword whose yaw comes from the
	/// chosen wall: W 90, N 180, E 270, and 0 for any other value such as S. Ini receives both the
	/// tile and that rotation; the transform is not turned here.
	/// </summary>
	public void PlaceSwords() {
		for (int i = 0; i < 10; i ++) {
			MazeTileInfo tile = null;
			int tryCount = 0;
			do {
				if (tryCount < 50) {
					tryCount ++;
					float posX = UnityEngine.Random.Range(0, maze.GetUpperBound(0)+1);
					float posZ = UnityEngine.Random.Range(0, maze.GetUpperBound(1));
					tile = maze[(int)posX, (int)posZ];
				}
				else {
					tile = null;
				}
			}
			while(tile != null && (tile.hasObject || tile.walls == 0 || tile.alcove || tile.hasRoomDoor || tile.hasDoor));
			
			if (tile != null) {
				string swordDir = tile.GetRandomAvailableWall();
				if (swordDir != string.Empty) {
					Vector3 rotation = Vector3.zero;
					if (swordDir == "W") {
						rotation = new Vector3(0, 90, 0);
					}
					else if (swordDir == "N") {
						rotation = new Vector3(0, 180, 0);
					}
					else if (swordDir == "E") {
						rotation = new Vector3(0, 270, 0);
					}
					
					tile.hasObject = true;
					Swords newSword = ((GameObject)Instantiate(sword)).GetComponent<Swords>();
					newSword.transform.parent = this.transform;
					newSword.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
					newSword.Ini(tile, rotation);
					mazeObjects[tile.x, tile.y].Add(newSword.gameObject);
					Helper.DeactivateRenderer<Renderer>(newSword.gameObject, false);
				}
			}
		}
	}

	/// <summary>
	/// Uses the chain search but excludes only hasObject, room-door and exit-door tiles. Grids can
	/// therefore land in alcoves, on wall-less tiles and on web tiles. Each grid gets the enlarged
	/// culling bounds and marks hasObject.
	/// </summary>
	public void PlaceGrids() {
		for (int i = 0; i < 10; i ++) {
			MazeTileInfo tile = null;
			int tryCount = 0;
			do {
				if (tryCount < 50) {
					tryCount ++;
					float posX = UnityEngine.Random.Range(0, maze.GetUpperBound(0)+1);
					float posZ = UnityEngine.Random.Range(0, maze.GetUpperBound(1));
					tile = maze[(int)posX, (int)posZ];
				}
				else {
					tile = null;
				}
			}
			while(tile != null && (tile.hasObject || tile.hasRoomDoor || tile.hasDoor));
			
			if (tile != null) {
				tile.hasObject = true;
				Grid newGrid = ((GameObject)Instantiate(grid)).GetComponent<Grid>();
				newGrid.transform.parent = this.transform;
				newGrid.transform.position = new Vector3(tile.x * tileSize + (tileSize/2.0f), 0, tile.y * tileSize + (tileSize/2.0f));
				newGrid.Ini(tile);
				
				Bounds bounds = new Bounds(Vector3.zero, new Vector3(15, 15, 15));
				newGrid.GetComponent<MeshFilter>().mesh.bounds = bounds;
				
				mazeObjects[tile.x, tile.y].Add(newGrid.gameObject);
				Helper.DeactivateRenderer<Renderer>(newGrid.gameObject, false);
			}
		}
	}
	
	/// <summary>
	/// Places five rats on distinct random tiles anywhere in the grid, each with a random
	/// whole-degree yaw. The points list enforces distinct tiles, so the maze needs at least five
	/// tiles for the loop to end. Rats are not added to mazeObjects, so visibility culling and
	/// CleanUplevel leave them alone.
	/// </summary>
	public void PlaceRats () {
		rats = new GameObject[5];
		List<Vector2> points = new List<Vector2>();
		for (int i = 0; i < rats.Length; i ++) {
			Vector2 point;
			do {
				float posX = UnityEngine.Random.Range(0, maze.GetUpperBound(0) + 1);
				float posZ = UnityEngine.Random.Range(0, maze.GetUpperBound(1) + 1);
				point = new Vector2(posX, posZ);
			}
			while (points.Contains(point));
				points.Add(point);
				rats[i] = (GameObject)Instantiate (rat, new Vector3(point.x * tileSize + tileSize/2.0f, 0, point.y * tileSize + tileSize/2.0f), Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
				rats[i].transform.parent = this.transform;
		}
	}

	/// <summary>
	/// Returns true when a ray from the character along its facing hits no collider within 5 units.
	/// </summary>
	public bool IsRatShockkEffectPosible() {
		RaycastHit hit;
		if (!Physics.Raycast(characterScript.transform.position, characterScript.transform.forward, out hit, 5)) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Takes the first rat, in array order, that is at least 16 units from the character. It moves
	/// that rat to the character's x and z at ground level, facing the same way. If no rat is that
	/// far away, nothing moves.
	/// </summary>
	public void PlayRatShockEffect() {
		GameObject rat = null;
		for (int i = 0; i < rats.Length; i ++) {
			if (Vector3.Distance(characterScript.transform.position, rats[i].transform.position) >= 16) {
				rat = rats[i];
				break;
			}
		}
		if (rat != null) {
			rat.transform.position = new Vector3(characterScript.transform.position.x, 0, characterScript.transform.position.z);
			rat.transform.rotation = characterScript.transform.rotation;
		}
	}

	#region TimeInMaze

	/// <summary>
	/// Adds this session's time to the stored total in whole seconds, so 93.8 seconds adds 93. The
	/// local variable shadows the field, which is why the field is read as this.timeInMaze.
	/// </summary>
	public void AddTimeInMazeToStats() {
		int timeInMaze = SWPlayerPrefs.GetInt("TimeInMaze", 0);
		SWPlayerPrefs.SetInt("TimeInMaze", timeInMaze + (int)this.timeInMaze);
	}

	#endregion
}
