using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The enemy. Sides are numbered as in MazeTests: 0 = +z, 1 = +x, 2 = -z, 3 = -x.
/// </summary>
public class EnemyTests
{
	static Vector2 TileOf(Vector3 p)
	{
		return new Vector2((int)(p.x / 6), (int)(p.z / 6));
	}

	static Vector3 Next(int x, int y, int side)
	{
		return MazeTests.Centre(x + MazeTests.dx[side], y + MazeTests.dz[side]);
	}

	static bool Open(MazeBuilder m, Vector2 a, Vector2 b)
	{
		int d = System.Array.FindIndex(new[] { 0, 1, 2, 3 }, s => a.x + MazeTests.dx[s] == b.x && a.y + MazeTests.dz[s] == b.y);
		return d >= 0 && !MazeTests.Wall(m.maze[(int)a.x, (int)a.y], d);
	}

	/// <summary>
	/// A closed side of the tile with another tile behind it, or -1.
	/// </summary>
	static int InnerWall(MazeTileInfo t)
	{
		for(int d = 0; d < 4; d++)
		{
			int x = t.x + MazeTests.dx[d], y = t.y + MazeTests.dz[d];
			if(MazeTests.Wall(t, d) && x >= 0 && y >= 0 && x < 25 && y < 25)
				return d;
		}
		return -1;
	}

	static int PathLength(MazeBuilder m)
	{
		Vector2 e = TileOf(m.enemy.transform.position);
		return Pathfinder.GetPath(m.waypoints[(int)e.x, (int)e.y], m.waypoints[(int)m.playerPos.x, (int)m.playerPos.y]).Count;
	}

	/// <summary>
	/// Stands the player on the centre of the alcove tile nearest the enemy by path, beyond its sight
	/// and hearing; with innerWall, one with a tile behind a wall, where the enemy is put.
	/// </summary>
	static MazeTileInfo Hide(MazeBuilder m, bool innerWall = false)
	{
		Vector2 e = TileOf(m.enemy.transform.position);
		MazeTileInfo a = m.maze.Cast<MazeTileInfo>()
			.Where(t => t.alcove && (!innerWall || InnerWall(t) >= 0) && Vector3.Distance(MazeTests.Centre(t.x, t.y), m.enemy.transform.position) > 25f)
			.OrderBy(t => Pathfinder.GetPath(m.waypoints[(int)e.x, (int)e.y], m.waypoints[t.x, t.y]).Count).First();
		m.player.transform.position = MazeTests.Centre(a.x, a.y);
		if(innerWall)
			m.enemy.transform.position = Next(a.x, a.y, InnerWall(a));
		Driver.Step();
		Assert.True(m.characterScript.inAlcove);
		return a;
	}

	/// <summary>
	/// Sends the enemy to the player's tile as a bug's scream does.
	/// </summary>
	static void Send(Enemy e)
	{
		e.state = Enemy.EnemyState.GOTOPLAYER;
		e.GetPathToPlayer();
		e.GetNextWaypoint();
	}

	/// <summary>
	/// Steps until done or the cap; each change of the enemy's tile must go through an open wall.
	/// Returns the number of tiles walked.
	/// </summary>
	static int Walk(MazeBuilder m, int cap, System.Func<bool> done)
	{
		Vector2 last = TileOf(m.enemy.transform.position);
		int moves = 0;
		for(int i = 0; i < cap && !done(); i++)
		{
			Driver.Step();
			Vector2 now = TileOf(m.enemy.transform.position);
			if(now != last)
			{
				Assert.True(Open(m, last, now), "enemy from " + last + " to " + now);
				moves++;
			}
			last = now;
		}
		return moves;
	}

	// The enemy, sent by the light switched on in an alcove, walks to the player; game lost.
	[Fact]
	public void EnemySentToTheAlcoveWalksToThePlayerAndCatchesThem()
	{
		MazeBuilder m = MazeTests.Build();
		Enemy e = m.enemyScript;
		Driver.Wait(1f);
		Hide(m);
		Driver.Tap("flashlightButton");
		Driver.Tap("flashlightButton");
		Assert.True(m.characterScript.flashlightOn);
		Assert.Equal(Enemy.EnemyState.GOTOPLAYER, e.state);
		Assert.True(Walk(m, 1500, () => m.gameOver) > 0);
		Assert.True(m.gameOver && !m.win);
		Assert.InRange(Vector3.Distance(e.transform.position, m.player.transform.position), 0f, e.catchDistance);
		Play.NoErrors();
	}

	// A player hiding in an alcove with the light off is walked over, not caught.
	[Fact]
	public void HiddenPlayerIsPassedBy()
	{
		MazeBuilder m = MazeTests.Build();
		Enemy e = m.enemyScript;
		Driver.Wait(1f);
		Driver.Tap("flashlightButton");
		MazeTileInfo a = Hide(m);
		int open = new[] { 0, 1, 2, 3 }.First(d => !MazeTests.Wall(a, d));
		m.enemy.transform.position = Next(a.x, a.y, open);
		Send(e);
		float nearest = 100f;
		Walk(m, 300, () =>
		{
			nearest = Mathf.Min(nearest, Vector3.Distance(e.transform.position, m.player.transform.position));
			return m.enemyPast;
		});
		Assert.True(m.enemyPast);
		Assert.True(nearest < e.catchDistance);
		Assert.False(m.gameOver);
		// On the player's tile with no path left, it went back to roaming.
		Assert.Equal(Enemy.EnemyState.RANDOM, e.state);
	}

	// A noisy player behind a wall is heard (GOTOPLAYER, not FOLLOW); hidden, not heard.
	[Fact]
	public void EnemyHearsThePlayerButNotAHiddenOne()
	{
		MazeBuilder m = MazeTests.Build();
		Enemy e = m.enemyScript;
		CharacterScript c = m.characterScript;
		Driver.Wait(1f);
		MazeTileInfo a = Hide(m, true);
		int wall = InnerWall(a);
		m.player.transform.rotation = Quaternion.Euler(0f, wall * 90f, 0f);
		Assert.Equal(Enemy.EnemyState.RANDOM, e.state);
		// The stick held against the wall: the player makes noise but stays put.
		Driver.Stick("left", 0f, 1f);
		Driver.Wait(0.2f);
		Assert.True(c.isHearable && c.inAlcove && c.flashlightOn);
		Assert.Equal(Enemy.EnemyState.GOTOPLAYER, e.state);

		// Light off: hidden. Set back to roaming, it hears nothing.
		Driver.Tap("flashlightButton");
		e.state = Enemy.EnemyState.RANDOM;
		Driver.Wait(0.5f);
		Assert.True(c.isHearable && c.inAlcove && !c.flashlightOn);
		Assert.Equal(Enemy.EnemyState.RANDOM, e.state);
	}

	// A player seen down a straight corridor is followed; out of sight, the enemy goes on
	// to the tile where it saw them, then roams again.
	[Fact]
	public void EnemyFollowsWhatItSeesThenGoesWhereItLastSawIt()
	{
		MazeBuilder m = MazeTests.Build();
		Enemy e = m.enemyScript;
		Driver.Wait(1f);
		MazeTileInfo t = m.maze.Cast<MazeTileInfo>().First(s => s.x < 23 && !s.wallRight && !m.maze[s.x + 1, s.y].wallRight
			&& !s.hasRoomDoor && !m.maze[s.x + 1, s.y].hasRoomDoor && !m.maze[s.x + 2, s.y].hasRoomDoor);
		m.enemy.transform.position = MazeTests.Centre(t.x, t.y);
		m.player.transform.position = MazeTests.Centre(t.x + 2, t.y);
		Driver.Step();
		Assert.Equal(Enemy.EnemyState.FOLLOW, e.state);
		Driver.Step();
		Assert.True(e.transform.position.x > t.x * 6 + 3);
		m.player.transform.position = MazeTests.Centre(t.x > 12 ? 0 : 24, t.y > 12 ? 0 : 24);
		Driver.Step();
		Assert.Equal(Enemy.EnemyState.GOTOPLAYER, e.state);
		Walk(m, 200, () => e.state == Enemy.EnemyState.RANDOM);
		Assert.Equal(MazeTests.Centre(t.x + 2, t.y), e.transform.position);
	}

	/// <summary>
	/// Stands the player on the room door's tile; returns the centre of the tile across the closed
	/// door.
	/// </summary>
	internal static Vector3 AcrossDoor(MazeBuilder m, Door_Room_Script room)
	{
		int ahead = ((int)System.Math.Round(room.transform.eulerAngles.y / 90f) + 1) % 4;
		m.player.transform.position = MazeTests.Centre(room.info.x, room.info.y);
		return Next(room.info.x, room.info.y, ahead);
	}

	// A closed room door in the way: roaming, the enemy opens it with OpenClose(false), away
	// from itself; going to the player, it breaks it and walks through. A teleport while paused or
	// after game over leaves it where it is.
	[Fact]
	public void EnemyOpensARoomDoorWhenRoamingAndBreaksItWhenHunting()
	{
		MazeBuilder m = MazeTests.Build();
		Enemy e = m.enemyScript;
		Driver.Wait(1f);
		Door_Room_Script[] rooms = (Door_Room_Script[])Object.FindObjectsOfType(typeof(Door_Room_Script));
		Door_Room_Script room = rooms[0];
		m.enemy.transform.position = AcrossDoor(m, room);
		Driver.Step();
		Send(e);
		e.state = Enemy.EnemyState.RANDOM;
		Walk(m, 150, () => room.isOpen);
		Assert.True(room.isOpen && !room.opendOut && room.door.activeSelf);
		Assert.Equal(TileOf(AcrossDoor(m, room)), TileOf(e.transform.position));
		m.Pause();
		Vector3 at = e.transform.position;
		e.TeleportEnemyToPlayer(50);
		Assert.Equal(at, e.transform.position);
		m.Pause();

		room = rooms[1];
		m.enemy.transform.position = AcrossDoor(m, room);
		Driver.Step();
		Send(e);
		Walk(m, 300, () => m.gameOver);
		Assert.False(room.door.activeSelf);
		Assert.True(room.Trigger == null);
		Assert.Equal(new Vector2(room.info.x, room.info.y), TileOf(e.transform.position));
		Assert.True(m.gameOver);
		at = e.transform.position;
		e.TeleportEnemyToPlayer(50);
		Assert.Equal(at, e.transform.position);
		Play.NoErrors();
	}

	// Roaming goes tile to tile through open walls, a noisy player far off is not heard,
	// nothing moves while paused, after a teleport it heads for the player, after game over it stops.
	[Fact]
	public void EnemyRoamsPausesHeadsForThePlayerAfterATeleportAndStopsAtGameOver()
	{
		MazeBuilder m = MazeTests.Build();
		Enemy e = m.enemyScript;
		int wall = new[] { 0, 1, 2, 3 }.First(d => MazeTests.Wall(m.maze[12, 12], d));
		m.player.transform.rotation = Quaternion.Euler(0f, wall * 90f, 0f);
		Driver.Stick("left", 0f, 1f);
		Assert.True(Walk(m, 300, () => false) >= 3);
		Assert.True(m.characterScript.isHearable);
		Assert.Equal(Enemy.EnemyState.RANDOM, e.state);

		m.Pause();
		Vector3 at = e.transform.position;
		Driver.Wait(1f);
		Assert.Equal(at, e.transform.position);
		m.Pause();
		Driver.Step();
		Assert.NotEqual(at, e.transform.position);

		e.TeleportEnemyToPlayer(50);
		Vector2 from = TileOf(e.transform.position);
		int before = PathLength(m);
		Walk(m, 90, () => TileOf(e.transform.position) != from);
		Assert.Equal(before - 1, PathLength(m));

		// Killed by other hands, the game is over: the enemy stays where it is.
		m.characterScript.HitPlayer(100f);
		Assert.True(m.gameOver);
		at = e.transform.position;
		Driver.Wait(0.5f);
		Assert.Equal(at, e.transform.position);
		Play.NoErrors();
	}
}
