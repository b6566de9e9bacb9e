using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The maze, walking in it, pausing it and losing in it. Sides are
/// numbered by heading: 0 = +z (N, wallBottom), 1 = +x (E, wallRight), 2 = -z (S, wallTop),
/// 3 = -x (W, wallLeft).
/// </summary>
public class MazeTests
{
	internal static readonly int[] dx = { 0, 1, 0, -1 };
	internal static readonly int[] dz = { 1, 0, -1, 0 };

	internal static bool Wall(MazeTileInfo t, int side)
	{
		return side == 0 ? t.wallBottom : side == 1 ? t.wallRight : side == 2 ? t.wallTop : t.wallLeft;
	}

	internal static Vector3 Centre(int x, int y)
	{
		return new Vector3(x * 6 + 3, 1.1f, y * 6 + 3);
	}

	/// <summary>
	/// The Maze scene built on its own in normal or bug mode.
	/// </summary>
	internal static MazeBuilder Build(int seed = 7, bool bugMode = false)
	{
		MazeBuilder.bugMode = bugMode;
		Play.Begin("Maze", seed);
		GameCenterManager.Calls.Clear();
		return MazeBuilder.instance;
	}

	/// <summary>
	/// Steps through open walls from (sx, sy), breadth first: -1 where a tile is not reached.
	/// </summary>
	static int[,] Distances(MazeTileInfo[,] maze, int sx, int sy)
	{
		int[,] dist = new int[25, 25];
		for(int i = 0; i < 625; i++)
			dist[i / 25, i % 25] = -1;
		dist[sx, sy] = 0;
		Queue<MazeTileInfo> open = new Queue<MazeTileInfo>();
		open.Enqueue(maze[sx, sy]);
		while(open.Count > 0)
		{
			MazeTileInfo t = open.Dequeue();
			for(int d = 0; d < 4; d++)
			{
				int x = t.x + dx[d], y = t.y + dz[d];
				if(!Wall(t, d) && x >= 0 && y >= 0 && x < 25 && y < 25 && dist[x, y] < 0)
				{
					dist[x, y] = dist[t.x, t.y] + 1;
					open.Enqueue(maze[x, y]);
				}
			}
		}
		return dist;
	}

	// Maze generation
	[Fact]
	public void GeneratedMazeIsConnectedSymmetricAndCounted()
	{
		// One generator for every maze, as for the next level.
		MazeGenerator generator = new MazeGenerator();
		for(int seed = 0; seed < 5; seed++)
		{
			UnityEngine.Random.InitState(seed);
			MazeTileInfo[,] maze = generator.GenerateMaze(25, 25, 30);
			int openSides = 0;
			foreach(MazeTileInfo t in maze)
			{
				for(int d = 0; d < 4; d++)
				{
					int x = t.x + dx[d], y = t.y + dz[d];
					if(x < 0 || y < 0 || x > 24 || y > 24)
						Assert.True(Wall(t, d));
					else
						Assert.Equal(Wall(t, d), Wall(maze[x, y], (d + 2) % 4));
					if(!Wall(t, d))
						openSides++;
				}
				string letters = (t.wallTop ? "S" : "") + (t.wallBottom ? "N" : "") + (t.wallRight ? "E" : "") + (t.wallLeft ? "W" : "");
				Assert.Equal(letters.Length, t.walls);
				Assert.Equal(letters, string.Concat(t.availableWalls));
				string corners = (t.wallRight && t.wallTop ? "ES" : "") + (t.wallLeft && t.wallTop ? "WS" : "")
					+ (t.wallLeft && t.wallBottom ? "WN" : "") + (t.wallBottom && t.wallRight ? "NE" : "");
				Assert.Equal(corners, string.Concat(t.corners));
			}
			// Reached from one tile, with symmetric walls: every tile reaches every other.
			int[,] dist = Distances(maze, 0, 0);
			Assert.DoesNotContain(-1, dist.Cast<int>());
			// A tree of 625 tiles has 624 openings; opened dead ends add loops.
			Assert.True(openSides / 2 > 624);
		}
	}

	// Maze building
	[Fact]
	public void MazeSceneIsBuiltAroundThePlayer()
	{
		MazeBuilder m = Build(3);
		MazeTileInfo[,] maze = m.maze;
		Assert.Equal(m.doorCount, m.doors.Count);
		Assert.Single(m.doors, d => d.isTargetDoor);
		foreach(Door door in m.doors)
		{
			Vector2 p = m.GetPositionInMaze(door.transform.position);
			Assert.True(p.x < 1 || p.x > 24 || p.y < 1 || p.y > 24);
			Assert.True(maze[(int)p.x, (int)p.y].hasDoor);
		}
		int alcoves = 0;
		foreach(MazeTileInfo t in maze)
		{
			string name = "Tile_" + (t.wallLeft ? "W" : "") + (t.wallBottom ? "N" : "") + (t.wallRight ? "E" : "") + (t.wallTop ? "S" : "");
			GameObject tile = m.mazeObjects[t.x, t.y].Single(o => o.name.StartsWith("Tile_"));
			Assert.Equal(name + (t.alcove ? "_Alcove" : "") + "(Clone)", tile.name);
			if(t.alcove)
			{
				alcoves++;
				Assert.True(t.walls > 0 && !t.hasDoor);
			}
			List<Waypoint> expected = new List<Waypoint>();
			for(int d = 0; d < 4; d++)
				if(!Wall(t, d))
					expected.Add(m.waypoints[t.x + dx[d], t.y + dz[d]]);
			Assert.Equal(expected.OrderBy(w => w.x * 25 + w.y), m.waypoints[t.x, t.y].neighbours.OrderBy(w => w.x * 25 + w.y));
			// The minimap: 6 pixels a tile, each wall a black edge.
			Assert.Equal(t.wallLeft, m.mazeTexture.GetPixel(t.x * 6, t.y * 6 + 2) == Color.black);
			Assert.Equal(t.wallRight, m.mazeTexture.GetPixel(t.x * 6 + 5, t.y * 6 + 2) == Color.black);
			Assert.Equal(t.wallTop, m.mazeTexture.GetPixel(t.x * 6 + 2, t.y * 6) == Color.black);
			Assert.Equal(t.wallBottom, m.mazeTexture.GetPixel(t.x * 6 + 2, t.y * 6 + 5) == Color.black);
			Assert.Equal(Color.white, m.mazeTexture.GetPixel(t.x * 6 + 2, t.y * 6 + 2));
		}
		Assert.True(alcoves > 0);
		// Room doors stand across corridors: walls beside them, open ahead.
		Door_Room_Script[] rooms = (Door_Room_Script[])Object.FindObjectsOfType(typeof(Door_Room_Script));
		Assert.NotEmpty(rooms);
		foreach(Door_Room_Script room in rooms)
		{
			int ahead = ((int)System.Math.Round(room.transform.eulerAngles.y / 90f) + 1) % 4;
			Assert.True(room.info.hasRoomDoor && !Wall(room.info, ahead) && Wall(room.info, (ahead + 1) % 4) && Wall(room.info, (ahead + 3) % 4));
		}
		Assert.Equal(5, m.rats.Select(r => m.GetPositionInMaze(r.transform.position)).Distinct().Count());
		Assert.Null(m.bugs);
		Assert.Equal(150, m.mazeTexture.width);
		Assert.Equal(150, m.mazeTexture.height);

		// The player in the middle facing the first open side of N, W, E, S; the enemy far off.
		Assert.Equal(Centre(12, 12), m.player.transform.position);
		int facing = new[] { 0, 3, 1, 2 }.First(d => !Wall(maze[12, 12], d));
		Assert.Equal(facing * 90f, m.player.transform.eulerAngles.y, 1);
		Assert.Equal(Centre(24, 24), m.enemy.transform.position);
		AssertDrawnAround(m, 12, 12);

		// A step onto the next tile moves the drawn 7x7 window with the player.
		m.player.transform.position = Centre(12 + dx[facing], 12 + dz[facing]);
		Driver.Step();
		AssertDrawnAround(m, 12 + dx[facing], 12 + dz[facing]);
		Play.NoErrors();
	}

	static void AssertDrawnAround(MazeBuilder m, int cx, int cy)
	{
		foreach(MazeTileInfo t in m.maze)
		{
			bool near = System.Math.Abs(t.x - cx) <= 3 && System.Math.Abs(t.y - cy) <= 3;
			GameObject tile = m.mazeObjects[t.x, t.y].Single(o => o.name.StartsWith("Tile_"));
			Assert.All(tile.GetComponentsInChildren<Renderer>(true), r => Assert.Equal(near, r.enabled));
		}
	}

	// Two exits never share an edge tile, so every maze gets doorCount of them.
	[Fact]
	public void EveryMazeHasAllItsExitsAndOneTarget()
	{
		for(int seed = 0; seed < 200; seed++)
		{
			MazeBuilder m = Build(seed);
			Assert.Equal(m.doorCount, m.doors.Count);
			Assert.Single(m.doors, d => d.isTargetDoor);
		}
	}

	// Pathfinder over the waypoint graph, and a bug's path to the player.
	[Fact]
	public void PathsAreShortestThroughOpenWalls()
	{
		MazeBuilder m = Build(5, true);
		Assert.Equal(5, m.bugs.Length);
		Bug bug = m.bugs[0].GetComponent<Bug>();
		bug.GetPathToPlayer();
		ArrayList path = (ArrayList)typeof(Bug).GetField("pathArray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bug);
		Vector2 from = m.GetPositionInMaze(bug.transform.position);
		int[,] dist = Distances(m.maze, (int)from.x, (int)from.y);
		Assert.Equal(dist[12, 12], path.Count);
		MazeTileInfo at = m.maze[(int)from.x, (int)from.y];
		foreach(Waypoint w in path)
		{
			int side = System.Array.FindIndex(new[] { 0, 1, 2, 3 }, d => at.x + dx[d] == w.x && at.y + dz[d] == w.y);
			Assert.True(side >= 0 && !Wall(at, side));
			at = m.maze[w.x, w.y];
		}
		Assert.Equal(new Vector2(12, 12), new Vector2(at.x, at.y));
		// From the middle to every tile, the fewest steps through open walls.
		dist = Distances(m.maze, 12, 12);
		foreach(MazeTileInfo t in m.maze)
			Assert.Equal(dist[t.x, t.y], Pathfinder.GetPath(m.waypoints[12, 12], m.waypoints[t.x, t.y]).Count);

		// No way to or from a waypoint without neighbours, and no steps from a tile to itself.
		Waypoint lone = new Waypoint(0, 0);
		lone.neighbours = new List<Waypoint>();
		Assert.Empty(Pathfinder.GetPath(m.waypoints[12, 12], lone));
		Assert.Empty(Pathfinder.GetPath(lone, m.waypoints[12, 12]));
		Assert.Empty(Pathfinder.GetPath(m.waypoints[3, 4], m.waypoints[3, 4]));
	}

	// Walking and looking
	[Fact]
	public void SticksWalkAndTurnThePlayer()
	{
		Play.Begin();
		Driver.Wait(4f);
		Driver.Tap("playButton");
		Driver.Wait(8f);
		Assert.Equal("Maze", EngineHost.CurrentScene);
		MazeBuilder m = MazeBuilder.instance;
		Driver.Stick("left", 0f, 1f);
		Driver.Wait(3f);
		Driver.StickOff("left");
		Driver.Step();
		Assert.NotEqual(new Vector2(12, 12), new Vector2((int)m.playerPos.x, (int)m.playerPos.y));

		MyFirstPersonController controller = m.player.GetComponent<MyFirstPersonController>();
		Assert.Equal(90f, controller.rotationSpeed.x);
		float heading = m.player.transform.eulerAngles.y;
		Driver.Stick("right", 1f, 0f);
		Driver.Wait(1f);
		Driver.StickOff("right");
		Driver.Wait(0.2f);
		Assert.InRange(Mathf.DeltaAngle(heading, m.player.transform.eulerAngles.y), 84f, 96f);
		Play.NoErrors();
	}

	// Walls stop the player; the options screen's x slider sets the turn rate at once.
	[Fact]
	public void WallsStopThePlayerAndTheSliderSetsTheTurnRate()
	{
		MazeBuilder m = Build(7);
		int wall = new[] { 0, 1, 2, 3 }.First(d => Wall(m.maze[12, 12], d));
		m.player.transform.rotation = Quaternion.Euler(0f, wall * 90f, 0f);
		Driver.Stick("left", 0f, 1f);
		Driver.Wait(4f);
		Driver.StickOff("left");
		Driver.Step();
		Vector3 moved = m.player.transform.position - Centre(12, 12);
		// The wall's face is 2.5 from the centre: the player keeps clear of it by its half width.
		float towardWall = moved.x * dx[wall] + moved.z * dz[wall];
		Assert.InRange(towardWall, 1.5f, 2.5f - 0.3f);
		Assert.Equal(new Vector2(12, 12), new Vector2((int)m.playerPos.x, (int)m.playerPos.y));

		Driver.KeyEscape();
		Driver.Tap("optionsButton");
		Driver.Slide("sliderX", 0f);
		MyFirstPersonController controller = m.player.GetComponent<MyFirstPersonController>();
		Assert.Equal(40f, GameManager.CurrentRotationSpeedX);
		Assert.Equal(40f, controller.rotationSpeed.x);
		Driver.Tap("backButton");
		Driver.Tap("continueButton");
		float heading = m.player.transform.eulerAngles.y;
		Driver.Stick("right", 1f, 0f);
		Driver.Wait(1f);
		Driver.StickOff("right");
		Driver.Wait(0.2f);
		Assert.InRange(Mathf.DeltaAngle(heading, m.player.transform.eulerAngles.y), 36f, 44f);
	}

	// Pause
	[Fact]
	public void EscapePausesContinueResumesGiveUpLeaves()
	{
		MazeBuilder m = Build(7);
		Driver.Wait(1f);
		Driver.Tap("flashlightButton");
		AudioSource drone = m.player.GetComponentsInChildren<AudioSource>(true).Single(a => a.clip == m.characterScript.flashlightOffDrone);
		Assert.True(drone.isPlaying);
		Driver.KeyEscape();
		Assert.True(m.pause);
		Assert.Equal(Vector3.zero, new Vector3(m.pauseScreen.localPosition.x, m.pauseScreen.localPosition.y, 0f));
		Assert.False(drone.isPlaying);
		Assert.False(m.characterScript.enabled);
		Assert.False(m.enemyScript.enabled);
		Assert.All((Animation[])Object.FindObjectsOfType(typeof(Animation)), a => Assert.False(a.enabled));
		Assert.False(m.joysticks.activeInHierarchy);
		Vector3 position = m.player.transform.position;
		float time = m.timeInMaze;
		Driver.Stick("left", 0f, 1f);
		Driver.Wait(1f);
		Driver.KeyEscape();
		Assert.True(m.pause);
		Assert.Equal(position, m.player.transform.position);
		Assert.Equal(time, m.timeInMaze);
		Driver.StickOff("left");
		Driver.Step();

		Driver.Tap("continueButton");
		Assert.False(m.pause);
		Assert.True(drone.isPlaying);
		Assert.True(m.characterScript.enabled && m.enemyScript.enabled && m.joysticks.activeInHierarchy);
		Assert.Equal(1000f, m.pauseScreen.localPosition.x);
		Driver.Wait(4f);

		Driver.KeyEscape();
		Driver.Tap("optionsButton");
		Driver.Tap("optionsScreen/restoreButton");
		Assert.Contains("restoreTransactions", Unibiller.Calls);
		Driver.Tap("optionsScreen/backButton");
		Driver.Tap("surrenderButton");
		Assert.Equal("LoadingScene", EngineHost.CurrentScene);
		Assert.InRange(PlayerPrefs.GetInt("TimeInMaze", -1), 5, 6);
		Driver.Wait(1f);
		Assert.Equal("StartScene", EngineHost.CurrentScene);
		Play.NoErrors();
	}

	// Game over and win text
	[Fact]
	public void LossStoresStatsUnlocksAchievementsThenEnds()
	{
		MazeBuilder m = Build(7);
		Driver.Wait(1f);
		Driver.Tap("flashlightButton");
		m.closedDoors = 15;
		m.enemyPast = true;
		m.GameOver(false);
		Assert.True(m.gameOver && !m.win && m.gameOverText.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("LoseCount", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("gamePlayCountUntilRate", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("DoorsOpened", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("TimeInMaze", -1));
		foreach(string name in new[] { "deathInTheDark", "dieNoDoorFound", "paranoia", "enemyPast" })
			Assert.Contains("UnlockAchievement " + name, GameCenterManager.Calls);
		Assert.DoesNotContain("UnlockAchievement surviver", GameCenterManager.Calls);
		Assert.Contains("SpawnsKilledGame " + MazeBuilder.bugsKilled, GameCenterManager.Calls);
		Driver.Wait(4.8f);
		Assert.Equal("Maze", EngineHost.CurrentScene);
		Driver.Wait(0.3f);
		Assert.Equal("EndSceneLite", EngineHost.CurrentScene);
		Play.NoErrors();
	}

	// Which achievements a win and a loss unlock; a win stores no loss stats.
	[Fact]
	public void AchievementsFollowTheRun()
	{
		MazeBuilder m = Build(7);
		CharacterScript c = m.characterScript;
		m.openedDoors.Add(m.doors[0]);
		m.damageTaken = true;
		m.UnlockAchievements(true);
		Assert.Equal(new[] { "luckyBastard", "surviver", "noCoalUsed", "winWithDamage" }, Unlocked());

		m.openedDoors.AddRange(m.doors.Skip(1));
		m.damageTaken = false;
		c.paintingCount = 0;
		m.UnlockAchievements(true);
		Assert.Equal(new[] { "all8Doors", "surviver", "noMoreCoal" }, Unlocked());

		// A loss with the light on, a door opened and 14 doors closed unlocks nothing.
		m.closedDoors = 14;
		m.UnlockAchievements(false);
		Assert.Empty(Unlocked());

		m.GameOver(true);
		Assert.Equal("Win", m.gameOverText.Text);
		Assert.False(PlayerPrefs.HasKey("LoseCount"));
	}

	static string[] Unlocked()
	{
		string[] names = GameCenterManager.Calls.Where(s => s.StartsWith("UnlockAchievement ")).Select(s => s.Substring(18)).ToArray();
		GameCenterManager.Calls.Clear();
		return names;
	}
}
