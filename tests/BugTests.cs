using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Bug mode. The pack of five bugs, the bat, the bugs' bite, acid and scream, and who
/// leads when a leader dies.
/// </summary>
public class BugTests
{
	static Bug[] Pack(MazeBuilder m)
	{
		return m.bugs.Select(b => b.GetComponent<Bug>()).ToArray();
	}

	/// <summary>
	/// Puts the bug on the floor at distance d ahead of the player's camera.
	/// </summary>
	static void InFront(MazeBuilder m, Bug bug, float d)
	{
		Transform cam = m.characterScript.cameraTransform;
		Vector3 f = new Vector3(cam.forward.x, 0f, cam.forward.z).normalized;
		bug.transform.position = new Vector3(cam.position.x, 0f, cam.position.z) + f * d;
	}

	// Bug mode
	[Fact]
	public void PackFollowsItsLeaderAndTheBatKillsABug()
	{
		MazeBuilder m = Play.ToMaze(bugMode: true);
		Bug[] bugs = Pack(m);
		Assert.Equal(5, bugs.Length);
		Assert.Equal(new[] { true, false, false, false, false }, bugs.Select(b => b.isLeader));
		Assert.Equal(bugs.Skip(1), bugs[0].follower);
		Assert.All(bugs.Skip(1), b => Assert.Same(bugs[0], b.leaderBug));
		Assert.Equal(new[] { false, true, false, false, false }, bugs.Select(b => b.isScreamer));
		Assert.Equal(new[] { false, true, false, true, false }, bugs.Select(b => b.floorWalker));

		// Held followers keep every point: each 0.2 s the leader drops points on a line across
		// its path, to odd and even followers in turn.
		foreach(Bug b in bugs.Skip(1))
		{
			b.isMoving = false;
			b.pointsToGo.Clear();
		}
		for(int frame = 0; frame < 15; frame++)
		{
			int[] before = bugs.Select(b => b.pointsToGo.Count).ToArray();
			Driver.Step();
			Transform leader = bugs[0].transform;
			for(int i = 1; i < 5; i++)
				foreach(Vector3 p in bugs[i].pointsToGo.Skip(before[i]))
				{
					Assert.Equal(0f, Vector3.Dot(p - leader.position, leader.forward), 2);
					Assert.True(Vector3.Distance(p, leader.position) <= 2.01f);
				}
		}
		Assert.All(bugs.Skip(1), b => Assert.Single(b.pointsToGo));

		// The bat: 51 a swing, so the second one kills.
		int killed = MazeBuilder.bugsKilled;
		Bug bug = bugs[3];
		InFront(m, bug, 1.5f);
		Driver.Tap("punshButton");
		Assert.Equal(49f, bug.hp);
		Driver.Wait(0.7f);
		Driver.Tap("punshButton");
		Assert.True(bug == null);
		Assert.Null(m.bugs[3].GetComponent<Collider>());
		Assert.Equal(killed + 1, MazeBuilder.bugsKilled);
		Assert.Equal(1, PlayerPrefs.GetInt("kb", 0));
		Assert.DoesNotContain(bugs[3], bugs[0].follower);
		Play.NoErrors();
	}

	// A dead leader's first follower leads the rest; the screamer role moves on; a leader
	// dying alone brings a new pack.
	[Fact]
	public void LeadershipAndTheScreamerPassOnWhenBugsDie()
	{
		MazeBuilder.bugMode = true;
		Play.Begin("Maze", 7);
		MazeBuilder m = MazeBuilder.instance;
		Bug[] b = Pack(m);
		Driver.Step();

		// The screamer, a follower, dies: the leader's first follower screams and takes the floor.
		b[1].HitBug(100);
		Assert.Equal(new[] { b[2], b[3], b[4] }, b[0].follower);
		Assert.True(b[2].isScreamer && b[2].floorWalker);
		Driver.Step();

		// The leader dies: the screamer leads and stops screaming, the last follower screams.
		b[0].HitBug();
		Assert.True(b[2].isLeader && b[2].leaderBug == null && !b[2].isScreamer);
		Assert.Equal(Bug.BugState.RANDOM, b[2].state);
		Assert.Equal(new[] { b[3], b[4] }, b[2].follower);
		Assert.True(b[3].leaderBug == b[2] && b[4].leaderBug == b[2]);
		Assert.True(b[4].isScreamer && !b[3].isScreamer);
		Driver.Step();

		b[3].HitBug();
		b[4].HitBug();
		Assert.Empty(b[2].follower);
		Driver.Step();
		GameObject[] old = m.bugs;
		b[2].HitBug();
		Assert.NotSame(old, m.bugs);
		Assert.Equal(5, m.bugs.Length);
		Assert.True(m.bugs[0].GetComponent<Bug>().isLeader);
		Assert.Equal(5, PlayerPrefs.GetInt("kb", 0));
	}

	// The bite lands halfway through within 2.5; acid hits for 5; a scream sends the enemy.
	[Fact]
	public void BugsBiteSpitAcidAndScreamForTheEnemy()
	{
		MazeBuilder.bugMode = true;
		Play.Begin("Maze", 7);
		MazeBuilder m = MazeBuilder.instance;
		CharacterScript c = m.characterScript;
		Bug[] b = Pack(m);
		Driver.Wait(1f);

		// Out of reach when the bite lands: no damage.
		InFront(m, b[3], 1.5f);
		Driver.Wait(0.3f);
		Assert.True(b[3].isAttacking);
		InFront(m, b[3], 3f);
		Driver.Wait(0.5f);
		Assert.Equal(100f, c.lifepoints);
		InFront(m, b[3], 1.5f);
		Driver.Wait(1f);
		Assert.Equal(93f, c.lifepoints);
		// The bat cuts a bite short; the bug bites again after the hit.
		while(!b[3].isAttacking)
			Driver.Step();
		b[3].HitBug(10f);
		Driver.Wait(1.2f);
		Assert.Equal(86f, c.lifepoints);
		b[3].isMoving = false;
		InFront(m, b[3], 3f);

		// Acid from a bug on the ceiling ahead.
		InFront(m, b[2], 3f);
		b[2].transform.position += new Vector3(0f, 3.75f, 0f);
		b[2].isMoving = false;
		b[2].StartCoroutine("Shoot");
		Driver.Wait(2f);
		Assert.Equal(81f, c.lifepoints);
		AcidShoot acid = (AcidShoot)Object.FindObjectOfType(typeof(AcidShoot));
		Assert.False(acid.GetComponent<ParticleSystem>().enableEmission);

		// The enemy is sent to the player at the end of the 9 s scream, unless it follows them.
		Enemy enemy = m.enemyScript;
		enemy.enabled = false;
		enemy.state = Enemy.EnemyState.RANDOM;
		b[1].StartCoroutine("Scream");
		Driver.Wait(8.8f);
		Assert.Equal(Enemy.EnemyState.RANDOM, enemy.state);
		Driver.Wait(0.4f);
		Assert.Equal(Enemy.EnemyState.GOTOPLAYER, enemy.state);
		Driver.Wait(1f);
		enemy.state = Enemy.EnemyState.FOLLOW;
		b[1].StartCoroutine("Scream");
		Driver.Wait(9.5f);
		Assert.Equal(Enemy.EnemyState.FOLLOW, enemy.state);
	}

	// A bug on the ceiling meets a closed room door's frame, drops to the floor and opens it.
	[Fact]
	public void CeilingBugDropsAtAClosedRoomDoorAndOpensIt()
	{
		MazeBuilder.bugMode = true;
		Play.Begin("Maze", 7);
		MazeBuilder m = MazeBuilder.instance;
		m.enemyScript.enabled = false;
		Bug[] b = Pack(m);
		Driver.Step();
		foreach(Bug follower in b.Skip(1))
			follower.isMoving = false;
		Door_Room_Script room = (Door_Room_Script)Object.FindObjectOfType(typeof(Door_Room_Script));
		Vector3 across = EnemyTests.AcrossDoor(m, room);
		b[0].transform.position = new Vector3(across.x, 3.75f, across.z);
		b[0].state = Bug.BugState.WAYPOINT;
		b[0].GetPathToPlayer();
		for(int i = 0; i < 300 && !room.isOpen; i++)
			Driver.Step();
		Assert.True(room.isOpen);
		Assert.Equal(0f, b[0].transform.position.y);
		Play.NoErrors();
	}
}
