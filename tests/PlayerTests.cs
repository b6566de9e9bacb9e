/*
 * Checks what the player does in a freshly built maze by driving simulated time, taps and sticks:
 * the flashlight's drain, charge and lock, paint marks, exit and room doors, health and blood
 * overlays, traps, rats, scare effects, and the walk-out in EndScene. The helpers place the player
 * by tile centre and side, using MazeTests' dx and dz tables and its Wall test, so side indices 0
 * to 3 follow north, east, south, west, as the door and trigger name tables show. Tick and
 * WaitGone step frames until a value changes or an effect is gone. Both stop at a frame cap, so a
 * stuck state fails an assertion instead of hanging.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the player does and meets in the maze, and the walk-out.
/// </summary>
public class PlayerTests
{
	static Vector3 Centre(int x, int y)
	{
		return MazeTests.Centre(x, y);
	}

	/// <summary>
	/// Puts the player at a point facing a direction on the ground plane.
	/// </summary>
	static void Place(MazeBuilder m, Vector3 position, Vector3 facing)
	{
		m.player.transform.position = position;
		// Only x and z of the facing are used, so the player stays upright.
		m.player.transform.rotation = Quaternion.LookRotation(new Vector3(facing.x, 0f, facing.z));
	}

	static Vector3 Side(int side)
	{
		// Unit step on the ground plane for side index 0 to 3.
		return new Vector3(MazeTests.dx[side], 0f, MazeTests.dz[side]);
	}

	/// <summary>
	/// Steps until the flashlight's energy changes (one of its whole-second ticks).
	/// </summary>
	static float Tick(CharacterScript c)
	{
		float before = c.flashlightEnergie;
		// Energy changes on whole-second ticks, so this steps at most 40 frames until it differs.
		// If none comes, it returns the unchanged value.
		for(int i = 0; i < 40 && c.flashlightEnergie == before; i++)
			Driver.Step();
		return c.flashlightEnergie;
	}

	// Flashlight
	[Fact]
	public void FlashlightDrainsSwitchesOffAndChargesInTheDark()
	{
		MazeBuilder m = MazeTests.Build();
		CharacterScript c = m.characterScript;
		Driver.Wait(3.1f);
		// The light is on from the start and drains one per second: 100 less 3 after 3.1 s.
		Assert.Equal(97f, c.flashlightEnergie);
		Driver.Tap("flashlightButton");
		Assert.False(c.flashlightOn || c.flashlight.enabled);
		Assert.True(c.standartLight.enabled);
		Assert.Equal("Off", c.flashlightButton.StateName);
		// Single finds the one child source whose clip is the off drone, counting inactive
		// children too.
		AudioSource drone = m.player.GetComponentsInChildren<AudioSource>(true).Single(a => a.clip == c.flashlightOffDrone);
		Driver.Wait(0.5f);
		float range = c.standartLight.range;
		// In the dark, charging adds 5 per tick, capped at 100, so 97 stops at 100. The lock
		// test's 0 to 20 in four ticks shows the same step.
		Assert.Equal(100f, Tick(c));
		Driver.Wait(4f);
		// Four seconds into the dark, the drone has faded in to about 0.25 and the standard light
		// reaches more than 1 unit further.
		Assert.InRange(drone.volume, 0.23f, 0.27f);
		Assert.True(drone.isPlaying);
		Assert.True(c.standartLight.range > range + 1f);
		Driver.Tap("flashlightButton");
		Assert.True(c.flashlightOn && c.flashlight.enabled);
		Assert.False(drone.isPlaying);
		Play.NoErrors();
	}

	// Flicker under 20, forced off and locked at 0, unlocked above 20.
	[Fact]
	public void FlashlightFlickersLocksAtZeroAndUnlocksAbove20()
	{
		MazeBuilder m = MazeTests.Build();
		CharacterScript c = m.characterScript;
		Driver.Step();
		c.flashlightEnergie = 22f;
		// From 22, two one-point ticks reach 20, where the bar turns dark red.
		Tick(c);
		Assert.Equal(20f, Tick(c));
		Assert.Equal(new Color(0.5f, 0f, 0f), c.flashlightBar.GetComponent<MeshRenderer>().material.color);
		bool[] lit = new bool[20];
		// Over 20 frames the light is seen both on and off while flashlightOn stays true, which is
		// the flicker.
		for(int i = 0; i < lit.Length; i++)
		{
			Driver.Step();
			lit[i] = c.flashlight.enabled;
		}
		Assert.True(c.flashlightOn);
		Assert.Contains(true, lit);
		Assert.Contains(false, lit);

		c.flashlightEnergie = 1f;
		// From 1, one tick reaches 0: the light is forced off and the button is locked in its
		// Disable state, so the next tap changes nothing.
		Assert.Equal(0f, Tick(c));
		Assert.False(c.flashlightOn || c.flashlight.enabled);
		Assert.Equal("Disable", c.flashlightButton.StateName);
		Assert.False(c.flashlightButton.controlIsEnabled);
		Driver.Tap("flashlightButton");
		Assert.False(c.flashlightOn);
		// Four charging ticks take 0 to 20 and the button stays locked. Only the tick to 25, above
		// 20, unlocks it, shows Off and turns the bar gray again.
		for(int i = 0; i < 4; i++)
			Tick(c);
		Assert.Equal(20f, c.flashlightEnergie);
		Assert.False(c.flashlightButton.controlIsEnabled);
		Assert.Equal(25f, Tick(c));
		Assert.True(c.flashlightButton.controlIsEnabled);
		Assert.Equal("Off", c.flashlightButton.StateName);
		Assert.Equal(Color.gray, c.flashlightBar.GetComponent<MeshRenderer>().material.color);
		Driver.Tap("flashlightButton");
		Assert.True(c.flashlightOn);
	}

	// Paint marks
	[Fact]
	public void PaintMarksTheWallInFrontUntilTheCountRunsOut()
	{
		MazeBuilder m = MazeTests.Build();
		CharacterScript c = m.characterScript;
		// The first walled side of the start tile (12,12), so the player faces a wall.
		int wall = new[] { 0, 1, 2, 3 }.First(d => MazeTests.Wall(m.maze[12, 12], d));
		Place(m, Centre(12, 12), Side(wall));
		Driver.Step();
		Assert.True(c.paintButton.controlIsEnabled);
		Driver.Tap("paintButton");
		GameObject mark = GameObject.Find("cross(Clone)");
		Assert.Equal("Wall", mark.transform.parent.tag);
		// The mark sits 2.5 units out from the tile centre along the facing, checked to one
		// decimal.
		Assert.Equal(2.5f, Vector3.Dot(mark.transform.position - Centre(12, 12), Side(wall)), 1);
		// Each mark takes one from the count, here 20 to 19, shown as x19 on the button.
		Assert.Equal(19, c.paintingCount);
		Assert.Equal("x19", c.paintButton.Text);

		// Using the last mark turns the count text red. The button is disabled from the next step,
		// and a further tap leaves the count at 0.
		c.paintingCount = 1;
		Driver.Tap("paintButton");
		Assert.Equal(0, c.paintingCount);
		Assert.Equal(Color.red, c.paintButton.spriteText.color);
		Driver.Step();
		Assert.False(c.paintButton.controlIsEnabled);
		Driver.Tap("paintButton");
		Assert.Equal(0, c.paintingCount);

		// With marks left, no wall in front disables the button too.
		c.paintingCount = 5;
		int open = new[] { 0, 1, 2, 3 }.First(d => !MazeTests.Wall(m.maze[12, 12], d));
		Place(m, Centre(12, 12), Side(open));
		Driver.Step();
		Assert.False(c.paintButton.controlIsEnabled);
		Play.NoErrors();
	}

	/// <summary>
	/// Puts the player on the door's tile facing it, inside its Door_Trigger, and taps openButton.
	/// </summary>
	static void OpenExit(MazeBuilder m, Door door)
	{
		string[] names = { "door_n", "door_e", "door_s", "door_w" };
		// The side comes from the door's name prefix in the order n, e, s, w. The player stands
		// 1.1 above the door's position, the height these tests give the player, and one step lets
		// the trigger enable openButton.
		int side = System.Array.FindIndex(names, n => door.name.StartsWith(n));
		Place(m, door.transform.position + new Vector3(0f, 1.1f, 0f), Side(side));
		Driver.Step();
		Assert.True(m.characterScript.openButton.controlIsEnabled);
		Driver.Tap("openButton");
	}

	// Exit doors
	[Fact]
	public void TheTargetDoorCountsTheWinAndLoadsTheWalkOut()
	{
		MazeBuilder m = MazeTests.Build();
		Driver.Wait(1f);
		// The target door pauses play and hides openButton. The scene is still Maze at 4.5 s after
		// the start and EndScene by 4.8 s.
		OpenExit(m, m.doors.Single(d => d.isTargetDoor));
		Assert.True(m.pause && m.rightDoorFound);
		Assert.False(m.characterScript.openButton.gameObject.activeSelf);
		Driver.Wait(3.5f);
		Assert.Equal("Maze", EngineHost.CurrentScene);
		Driver.Wait(0.3f);
		Assert.Equal("EndScene", EngineHost.CurrentScene);
		// The win saves DoorsOpened, WinCount and the rate play count as 1 and copies the door
		// count to EndScreenLite.
		Assert.Equal(1, PlayerPrefs.GetInt("DoorsOpened", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("WinCount", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("gamePlayCountUntilRate", 0));
		Assert.Equal(1, EndScreenLite.doorsOpened);
		Assert.Contains("UnlockAchievement luckyBastard", GameCenterManager.Calls);
		Play.NoErrors();
	}

	// A wrong door sends the player back to the start and counts no win.
	[Fact]
	public void WrongDoorPutsThePlayerBackAtTheStart()
	{
		MazeBuilder m = MazeTests.Build();
		Door wrong = m.doors.First(d => !d.isTargetDoor);
		// The same wrong door is opened twice. Each time play pauses, then within 4 s resumes with
		// the player at the start tile and both buttons back. doorsOpened counts both opens while
		// openedDoors holds the door once, and neither WinCount nor DoorsOpened is saved.
		for(int i = 1; i <= 2; i++)
		{
			OpenExit(m, wrong);
			Assert.True(m.pause);
			Driver.Wait(4f);
			Assert.Equal("Maze", EngineHost.CurrentScene);
			Assert.False(m.pause || m.rightDoorFound);
			Assert.Equal(Centre(12, 12), m.player.transform.position);
			Assert.True(m.characterScript.openButton.gameObject.activeSelf && m.pauseButton.gameObject.activeSelf);
			Assert.Equal(i, m.doorsOpened);
		}
		Assert.Single(m.openedDoors);
		Assert.False(PlayerPrefs.HasKey("WinCount") || PlayerPrefs.HasKey("DoorsOpened"));
		Assert.Empty(GameCenterManager.Calls);
	}

	// Room doors
	[Fact]
	public void OpenButtonSwingsARoomDoorOpenAndShut()
	{
		MazeBuilder m = MazeTests.Build();
		Door_Room_Script room = ((Door_Room_Script[])Object.FindObjectsOfType(typeof(Door_Room_Script)))[0];
		Transform t = room.transform;
		// On the door's own tile, looking at the door's end by the frame post.
		Place(m, t.TransformPoint(new Vector3(2f, 0f, 0f)) + new Vector3(0f, 1.1f, 0f), t.TransformPoint(new Vector3(1f, 0f, -2.5f)) - t.position);
		Driver.Wait(0.6f);
		Driver.Tap("openButton");
		// Opened from its own tile, the door swings outward and reaches 90° after about 1 s.
		Assert.True(room.isOpen && room.opendOut);
		Driver.Wait(1.1f);
		Assert.Equal(90f, room.door.transform.localEulerAngles.y, 1);
		// A close by the player counts in closedDoors. The closed angle is checked through
		// DeltaAngle, since 0 may read back as 360.
		Driver.Tap("openButton");
		Assert.False(room.isOpen);
		Assert.Equal(1, m.closedDoors);
		Driver.Wait(1.1f);
		Assert.Equal(0f, Mathf.DeltaAngle(0f, room.door.transform.localEulerAngles.y), 1);
		Play.NoErrors();
	}

	// Swing side by the opener's tile, which closes count, punch and destroy.
	[Fact]
	public void RoomDoorRules()
	{
		MazeBuilder m = MazeTests.Build();
		Door_Room_Script room = ((Door_Room_Script[])Object.FindObjectsOfType(typeof(Door_Room_Script)))[0];
		Animation swing = room.GetComponent<Animation>();
		// The player on the next tile opens it inward; a second call while it swings is ignored.
		m.player.transform.position = room.transform.TransformPoint(new Vector3(6f, 1.1f, 0f));
		room.OpenClose(true, false);
		Assert.True(swing.IsPlaying("OpenDoor_in") && !room.opendOut);
		room.OpenClose(true, false);
		Assert.True(room.isOpen);
		Driver.Wait(1.1f);
		// A scare's slam and the enemy's close do not count as the player's closes.
		room.OpenClose(true, true);
		Assert.True(swing.IsPlaying("CloseDoor_in"));
		Driver.Wait(1.1f);
		// With enemyPos at the door's tile centre (info plus 0.5), the next opening swings
		// outward.
		m.enemyPos = new Vector2(room.info.x + 0.5f, room.info.y + 0.5f);
		room.OpenClose(false);
		Assert.True(room.opendOut);
		Driver.Wait(1.1f);
		room.OpenClose(false);
		Assert.Equal(0, m.closedDoors);
		Driver.Wait(1.1f);

		// A punch plays ShakeDoor with punchSound. DestroyDoor leaves the door open and untagged
		// with its door object inactive, and the Trigger is gone one step later.
		room.PunchAgainstDoor();
		Assert.True(swing.IsPlaying("ShakeDoor"));
		Assert.Equal(room.punchSound, room.GetComponent<AudioSource>().clip);
		Driver.Wait(0.6f);
		room.DestroyDoor();
		Assert.True(room.isOpen && room.tag == "Untagged" && !room.door.activeSelf);
		Driver.Step();
		Assert.True(room.Trigger == null);
		// Once destroyed, it neither breaks again nor shakes.
		room.GetComponent<AudioSource>().clip = null;
		room.DestroyDoor();
		room.PunchAgainstDoor();
		Assert.Null(room.GetComponent<AudioSource>().clip);
	}

	// Health
	[Fact]
	public void HitsHurtHealthComesBackAfterAPauseAndZeroEndsTheGame()
	{
		MazeBuilder m = MazeTests.Build();
		CharacterScript c = m.characterScript;
		Driver.Step();
		// After a 30 hit, health is still 70 at 2.5 s with no regeneration, and only the first
		// overlay shows, at alpha 0.6.
		c.HitPlayer(30f);
		Assert.True(m.damageTaken);
		Driver.Wait(2.5f);
		Assert.Equal(70f, c.lifepoints);
		Assert.Equal(0.6f, c.blood1.color.a, 3);
		Assert.Equal(0f, c.blood2.color.a);
		Driver.Wait(1f);
		// By 3.5 s regeneration has begun: health is above 70 but no more than 75.
		Assert.InRange(c.lifepoints, 70.1f, 75f);
		c.HitPlayer(20f);
		float left = c.lifepoints;
		// A new hit restarts the wait, so health is unchanged 2.5 s later.
		Driver.Wait(2.5f);
		Assert.Equal(left, c.lifepoints);
		// A hit for all remaining health ends the game as a loss and saves LoseCount as 1.
		c.HitPlayer(left);
		Assert.Equal(0f, c.lifepoints);
		Assert.True(m.gameOver && !m.win);
		Assert.Equal(1, PlayerPrefs.GetInt("LoseCount", 0));
		Play.NoErrors();
	}

	// The blood overlays follow health, and health stops at 100.
	[Fact]
	public void BloodOverlaysFollowHealth()
	{
		MazeBuilder m = MazeTests.Build();
		CharacterScript c = m.characterScript;
		Driver.Step();
		// At 30 health the first overlay is full and the second at half; at 5 both are full.
		c.HitPlayer(70f);
		Driver.Step();
		Assert.Equal(1f, c.blood1.color.a);
		Assert.Equal(0.5f, c.blood2.color.a, 3);
		c.HitPlayer(25f);
		Driver.Step();
		Assert.Equal(1f, c.blood2.color.a);
		Driver.Wait(3.1f);
		// Once regeneration has started, 99 rises to 100 and stops there, and both overlays clear.
		c.lifepoints = 99f;
		Driver.Wait(0.5f);
		Assert.Equal(100f, c.lifepoints);
		Assert.Equal(0f, c.blood1.color.a);
		Assert.Equal(0f, c.blood2.color.a);
	}

	static bool Armed(GameObject[] triggers)
	{
		// A sprung trap's triggers are gone, and Unity's destroyed objects compare equal to null.
		return triggers.Any(t => t != null);
	}

	// Traps
	[Fact]
	public void WalkingIntoATrapFacingItSpringsIt()
	{
		MazeBuilder m = MazeTests.Build();
		// A trap grid off the start tile, which lies at 12.5, 12.5 in maze coordinates.
		Grid grid = ((Grid[])Object.FindObjectsOfType(typeof(Grid))).First(g => m.GetPositionInMaze(g.transform.position) != new Vector2(12.5f, 12.5f));
		Vector2 at = m.GetPositionInMaze(grid.transform.position);
		int side = new[] { 0, 1, 2, 3 }.First(d => !MazeTests.Wall(m.maze[(int)at.x, (int)at.y], d));
		// Just outside the trap's tile on its open side.
		Vector3 start = new Vector3(grid.transform.position.x, 1.1f, grid.transform.position.z) + Side(side) * 3.5f;
		GameObject[] triggers = { grid.trigger_E, grid.trigger_W, grid.trigger_S, grid.trigger_N };

		// Backing in, the trap is behind the player and never springs.
		Driver.Stick("left", 0f, -1f);
		for(int i = 0; i < 10; i++)
		{
			Place(m, start, Side(side));
			Driver.Wait(0.4f);
		}
		Assert.True(Armed(triggers));
		Driver.StickOff("left");
		Driver.Step();
		// Facing the trap and pushing forward, the player is placed again every 0.4 s, for up to
		// 12 s, until the triggers are gone and arm1 plays grab1.
		Driver.Stick("left", 0f, 1f);
		for(int i = 0; i < 30 && Armed(triggers); i++)
		{
			Place(m, start, -Side(side));
			Driver.Wait(0.4f);
		}
		Assert.False(Armed(triggers));
		Assert.True(grid.arm1.IsPlaying("grab1"));
		Play.NoErrors();
	}

	// Walled sides lose their triggers, for chains, grids and swords.
	[Fact]
	public void TrapsKeepTriggersOnlyOnOpenSides()
	{
		MazeBuilder m = MazeTests.Build();
		// PlaceSwords adds the sword traps before the check.
		m.PlaceSwords();
		Driver.Step();
		int traps = 0;
		foreach(MonoBehaviour trap in Object.FindObjectsOfType(typeof(FallingChain)).Concat(Object.FindObjectsOfType(typeof(Grid))).Concat(Object.FindObjectsOfType(typeof(Swords))))
		{
			Vector2 at = m.GetPositionInMaze(trap.transform.position);
			MazeTileInfo tile = m.maze[(int)at.x, (int)at.y];
			string[] names = { "trigger_N", "trigger_E", "trigger_S", "trigger_W" };
			// Trigger fields are read by name in N, E, S, W order. Each is null exactly when the
			// tile has a wall on that side, and at least 20 traps must be checked.
			for(int d = 0; d < 4; d++)
			{
				GameObject trigger = (GameObject)trap.GetType().GetField(names[d]).GetValue(trap);
				Assert.Equal(MazeTests.Wall(tile, d), trigger == null);
			}
			traps++;
		}
		Assert.True(traps >= 20);
	}

	static bool Open(MazeBuilder m, int ax, int ay, int bx, int by)
	{
		// FindIndex gives -1 when b is not next to a, which counts as closed.
		int side = System.Array.FindIndex(new[] { 0, 1, 2, 3 }, d => ax + MazeTests.dx[d] == bx && ay + MazeTests.dz[d] == by);
		return side >= 0 && !MazeTests.Wall(m.maze[ax, ay], side);
	}

	// Rats
	[Fact]
	public void RatsRunAndTurnAwayFromWalls()
	{
		MazeBuilder m = MazeTests.Build();
		Vector3[] last = m.rats.Select(r => r.transform.position).ToArray();
		float[] heading = m.rats.Select(r => r.transform.eulerAngles.y).ToArray();
		float[] turned = new float[m.rats.Length];
		for(int frame = 0; frame < 150; frame++)
		{
			Driver.Step();
			for(int i = 0; i < m.rats.Length; i++)
			{
				Vector3 p = m.rats[i].transform.position;
				// Tile indices are position divided by 6. A change of tile must cross an open
				// side, or, for a diagonal move within one frame, one of the two L-shaped paths
				// must be open.
				int ax = (int)(last[i].x / 6), ay = (int)(last[i].z / 6), bx = (int)(p.x / 6), by = (int)(p.z / 6);
				if(ax != bx || ay != by)
					Assert.True(Open(m, ax, ay, bx, by) || (Open(m, ax, ay, bx, ay) && Open(m, bx, ay, bx, by)) || (Open(m, ax, ay, ax, by) && Open(m, ax, by, bx, by)));
				// DeltaAngle keeps a wrap from 359° to 0° a 1° turn.
				turned[i] += Mathf.Abs(Mathf.DeltaAngle(heading[i], m.rats[i].transform.eulerAngles.y));
				heading[i] = m.rats[i].transform.eulerAngles.y;
				last[i] = p;
			}
		}
		// Each rat has met a wall on its run and turned away from it.
		Assert.All(turned, a => Assert.True(a > 45f));
		Assert.All(m.rats, r => Assert.True(r.GetComponent<Animation>().IsPlaying("run")));

		// The rat scare brings a far rat to the player's feet, facing the player's way.
		Driver.Step();
		// The rat at least 16 away is picked before the scare. PlayRatShockEffect moves it to the
		// player's ground position with the player's rotation.
		GameObject far = m.rats.First(r => Vector3.Distance(r.transform.position, m.player.transform.position) >= 16f);
		m.PlayRatShockEffect();
		Assert.Equal(new Vector3(m.player.transform.position.x, 0f, m.player.transform.position.z), far.transform.position);
		Assert.Equal(m.player.transform.rotation, far.transform.rotation);
		Play.NoErrors();
	}

	static Object[] Effects()
	{
		System.Type[] types = { typeof(ShockSoundEffect), typeof(ShockNoiseEffect), typeof(ShockShadow), typeof(ShockBloodyWalls), typeof(ZoomOutEffect), typeof(Shock_Silhouettes) };
		// Every live instance of any of the six scare types.
		return types.SelectMany(t => Object.FindObjectsOfType(t)).ToArray();
	}

	/// <summary>
	/// Steps until no effect of type T is left; returns the seconds that took.
	/// </summary>
	static float WaitGone<T>()
	{
		int frames = 0;
		while(Object.FindObjectsOfType(typeof(T)).Length > 0 && frames < 600)
		{
			Driver.Step();
			frames++;
		}
		// At the 600-frame cap this returns 600 frames' time, which fails the range checks that
		// follow.
		return frames * Driver.FrameTime;
	}

	/// <summary>
	/// TeleportEnemyToPlayer(50): the enemy stands on a tile's centre about 50 units away.
	/// </summary>
	static void AssertEnemyTeleported(MazeBuilder m)
	{
		Vector3 e = m.enemy.transform.position;
		Vector3 p = m.player.transform.position;
		// Repeat(e, 6) − 3 is the offset from the tile centre on each axis, and their sum must be
		// within 0.2: an x of 15.1 gives 3.1 − 3 = 0.1.
		Assert.InRange(Mathf.Abs(Mathf.Repeat(e.x, 6f) - 3f) + Mathf.Abs(Mathf.Repeat(e.z, 6f) - 3f), 0f, 0.2f);
		Assert.InRange(new Vector2(e.x - p.x, e.z - p.z).magnitude, 47f, 53f);
		Assert.Equal(Enemy.EnemyState.GOTOPLAYER, m.enemyScript.state);
	}

	// Scares
	[Fact]
	public void AScareComesWhenItsTimeIsUpAndEnds()
	{
		MazeBuilder m = MazeTests.Build();
		CharacterScript c = m.characterScript;
		Driver.Step();
		// With elapsed time at the minimum, the next step starts a scare, sets a new minimum
		// between 30 and 120 and restarts the elapsed time.
		c.elapsedTimeSinceLastShockEffect = c.minTimeUntilNextShockEffect;
		Driver.Step();
		Assert.NotEmpty(Effects());
		Assert.InRange(c.minTimeUntilNextShockEffect, 30f, 120f);
		Assert.True(c.elapsedTimeSinceLastShockEffect < 0.1f);
		for(int i = 0; i < 400 && Effects().Length > 0; i++)
			Driver.Step();
		Assert.Empty(Effects());
		Assert.False(m.gameOver);
		Play.NoErrors();
	}

	// Each effect runs and ends; Blink and the heartbeat.
	[Fact]
	public void EachScareRunsAndEnds()
	{
		MazeBuilder m = MazeTests.Build();
		CharacterScript c = m.characterScript;
		Camera cam = Camera.main;
		Driver.Step();
		// Silhouettes close in while the light is off and vanish when it goes on.
		Driver.Tap("flashlightButton");
		c.Shock_PlaySilhouettesEffect();
		Driver.Wait(1f);
		Assert.Equal(4, GameObject.FindObjectsOfType(typeof(MeshRenderer)).Count(r => r.name == "silhouette(Clone)"));
		Driver.Tap("flashlightButton");
		Assert.InRange(WaitGone<Shock_Silhouettes>(), 2f, 2.5f);
		Assert.Null(cam.GetComponent<NoiseEffect>());
		Assert.False(m.gameOver);

		// Noise, a sound, a shadow and the tunnel zoom at once.
		c.Shock_PlayNoiseEffect();
		c.Shock_PlayRandomSoundEffect();
		c.Shock_PlayShadowEffect();
		c.Shock_PlayTunnelEffect();
		Driver.Step();
		// The heart source plays the heartbeat, and the sound is placed within 20 units of the
		// player on x and z.
		Assert.NotNull(cam.GetComponent<NoiseEffect>());
		Assert.True(c.audioHeart.clip == c.heartbeat && c.audioHeart.isPlaying);
		Vector3 sound = ((ShockSoundEffect)Object.FindObjectOfType(typeof(ShockSoundEffect))).transform.position - c.transform.position;
		Assert.True(Mathf.Abs(sound.x) <= 20f && Mathf.Abs(sound.z) <= 20f);
		Driver.Wait(1.5f);
		// During the zoom the field of view lies between 80 and 110. The noise ends within 1 to 2
		// s, with the enemy then moved near the player, and once shadow and zoom are gone the view
		// is back at 60.
		Assert.InRange(cam.fieldOfView, 80f, 110f);
		Assert.InRange(WaitGone<ShockNoiseEffect>(), 1f, 2f);
		AssertEnemyTeleported(m);
		Assert.Null(cam.GetComponent<NoiseEffect>());
		Assert.Empty(Object.FindObjectsOfType(typeof(ShockSoundEffect)));
		WaitGone<ShockShadow>();
		WaitGone<ZoomOutEffect>();
		Assert.Equal(60f, cam.fieldOfView);

		// Bloody walls: the walls in view turn red and back, then the enemy comes.
		ShockBloodyWalls bloody = c.shock_bloodywalls.GetComponent<ShockBloodyWalls>();
		// A wall renderer of the start tile, from its Tile_ object, counting inactive children
		// too.
		Renderer wall = m.mazeObjects[12, 12].Single(o => o.name.StartsWith("Tile_")).GetComponentsInChildren<Renderer>(true).First(r => r.tag == "Wall");
		c.Shock_PlayBloodyWallsEffect();
		Driver.Step();
		// The walls take bloodMat for 11 to 12 s, then standartMat again, and the enemy is moved
		// near the player. Only ShockNoiseEffect instances may be left.
		Assert.Equal(bloody.bloodMat, wall.sharedMaterial);
		Assert.InRange(WaitGone<ShockBloodyWalls>(), 11f, 12f);
		Assert.Equal(bloody.standartMat, wall.sharedMaterial);
		AssertEnemyTeleported(m);
		Assert.DoesNotContain(Effects(), e => !(e is ShockNoiseEffect));

		c.Blink();
		// Blink puts the black plane at z 14 and returns it to −100 within 0.1 s.
		Assert.Equal(14f, c.black.transform.localPosition.z);
		Driver.Wait(0.1f);
		Assert.Equal(-100f, c.black.transform.localPosition.z);
		Play.NoErrors();
	}

	// The light switched on after at least 2 s of darkness scares one time in five.
	[Fact]
	public void LightOnAfterTwoSecondsOfDarknessSometimesScares()
	{
		MazeBuilder m = MazeTests.Build();
		CharacterScript c = m.characterScript;
		m.enemyScript.enabled = false;
		Driver.Step();
		// Each try resets the elapsed time, keeps the light off for dark seconds and turns it on
		// again. A try counts when currentShockEffect is set, and then up to 600 frames are
		// stepped for the effect to end.
		System.Func<float, int, int> scares = (dark, tries) =>
		{
			int n = 0;
			for(int i = 0; i < tries; i++)
			{
				c.elapsedTimeSinceLastShockEffect = 0f;
				Driver.Tap("flashlightButton");
				Driver.Wait(dark);
				Driver.Tap("flashlightButton");
				if(PartsTests.Field<GameObject>(c, "currentShockEffect") != null)
					n++;
				for(int f = 0; f < 600 && PartsTests.Field<GameObject>(c, "currentShockEffect") != null; f++)
					Driver.Step();
			}
			return n;
		};
		// One in five over 50 tries gives about 10, and 1 to 24 allows for the randomness. With
		// only 1 s of dark, none of 20 tries scares.
		Assert.InRange(scares(3f, 50), 1, 24);
		Assert.Equal(0, scares(1f, 20));
	}

	// Walk-out
	[Fact]
	public void WalkingIntoTheEndFadesOutToTheWinScreen()
	{
		MazeBuilder.bugMode = false;
		// The end screen shows these values. Walking forward for 3 s reaches the end, and audio01
		// is still at 0.9 right after.
		EndScreenLite.doorsOpened = 3;
		Play.Begin("EndScene");
		CharacterScriptStandart c = CharacterScriptStandart.instance;
		Driver.Wait(1f);
		Driver.Stick("left", 0f, 1f);
		Driver.Wait(3f);
		Driver.StickOff("left");
		Assert.Equal(0.9f, c.audio01.volume);
		Driver.Wait(4.5f);
		// Mid fade both sources drop in step, each keeping its share of its start volume, 0.9 and
		// 0.6.
		Assert.InRange(c.audio01.volume, 0.1f, 0.8f);
		Assert.Equal(c.audio01.volume / 0.9f, c.audio02.volume / 0.6f, 3);
		Assert.Equal("EndScene", EngineHost.CurrentScene);
		// The win screen is up by 11 s: doors text shown, info text hidden, with the count of 3.
		Driver.Wait(2.5f);
		Assert.Equal("EndSceneLite", EngineHost.CurrentScene);
		EndScreenLite end = (EndScreenLite)Object.FindObjectOfType(typeof(EndScreenLite));
		Assert.True(end.doorsText.gameObject.activeSelf && !end.text.gameObject.activeSelf);
		Assert.EndsWith(": 3", end.doorsText.Text);
		Play.NoErrors();
	}
}
