using UnityEngine;
using System.Collections;

/// <summary>
/// The monster. It walks the waypoints the way a leader bug does: it roams (RANDOM), goes to the
/// player's tile when it hears the player or is sent there (GOTOPLAYER), and walks straight at the
/// player while it sees them (FOLLOW). A player in an alcove with the flashlight off is neither
/// seen, heard nor caught, so the enemy can walk past them.
/// </summary>
public class Enemy : PausableBehaviour
{
	public enum EnemyState{RANDOM, GOTOPLAYER, FOLLOW}
	public EnemyState state;

	public float speed = 3f;
	public float hearingRange = 15f;
	public float visualRange = 20f;
	public float catchDistance = 1.2f;
	public LayerMask collisionLayermask = -1;
	public Transform headTarget;

	ArrayList pathArray;
	Vector2 lastKnownPlayerPositionInMaze = Vector2.zero;
	Waypoint nextWaypoint;
	Vector3 nextWaypointCoordinates;
	bool isOpeningDoor;
	Door_Room_Script door;
	RaycastHit hit;

	/// <summary>
	/// MazeBuilder.Awake has put the enemy in the far corner by now, and the waypoints exist.
	/// </summary>
	void Start()
	{
		state = EnemyState.RANDOM;
		GetPath();
	}

	/// <summary>
	/// Points the way to the player's tile and remembers that tile, so a later change of tile
	/// can be noticed.
	/// </summary>
	public void GetPathToPlayer()
	{
		GetPathToTile(MazeBuilder.instance.playerPos);
	}

	void GetPathToTile(Vector2 tile)
	{
		Vector2 enemyPosInMaze 				= MazeBuilder.instance.GetPositionInMaze(transform.position);
		lastKnownPlayerPositionInMaze 		= new Vector2((int)tile.x, (int)tile.y);

		nextWaypoint = null;
		pathArray = Pathfinder.GetPath(MazeBuilder.instance.waypoints[(int)enemyPosInMaze.x, (int)enemyPosInMaze.y],
		                               MazeBuilder.instance.waypoints[(int)tile.x, (int)tile.y]);
	}

	/// <summary>
	/// A random target tile is drawn until it differs from the enemy's own tile, so the path is
	/// never empty from the start.
	/// </summary>
	void GetPath()
	{
		Vector2 enemyPosInMaze = MazeBuilder.instance.GetPositionInMaze(transform.position);

		int randomX, randomY;
		do
		{
			randomX = Random.Range(0, MazeBuilder.instance.maze.GetUpperBound(0)+1);
			randomY = Random.Range(0, MazeBuilder.instance.maze.GetUpperBound(1)+1);
		}while(randomX == (int)enemyPosInMaze.x && randomY == (int)enemyPosInMaze.y);

		pathArray = Pathfinder.GetPath(MazeBuilder.instance.waypoints[(int)enemyPosInMaze.x, (int)enemyPosInMaze.y],
		                               MazeBuilder.instance.waypoints[randomX, randomY]);
		nextWaypoint = null;
	}

	/// <summary>
	/// Takes the next waypoint off the path. With no path left the enemy goes back to roaming and
	/// takes the first waypoint of a new random path.
	/// </summary>
	public void GetNextWaypoint()
	{
		if(pathArray == null || pathArray.Count == 0)
		{
			state = EnemyState.RANDOM;
			GetPath();
		}

		nextWaypoint = (Waypoint)pathArray[0];
		pathArray.RemoveAt(0);
		// The centre of the tile at the enemy's own height; with tileSize 6, waypoint x 2 is at 15.
		nextWaypointCoordinates = new Vector3(nextWaypoint.x*MazeBuilder.instance.tileSize + MazeBuilder.instance.tileSize/2f,
		                                      transform.position.y,
		                                      nextWaypoint.y*MazeBuilder.instance.tileSize + MazeBuilder.instance.tileSize/2f);
	}

	/// <summary>
	/// Puts the enemy on the centre of the tile whose distance from the player is nearest to the
	/// given distance, then sends it to the player. Nothing while paused or after game over.
	/// </summary>
	public void TeleportEnemyToPlayer(int distance)
	{
		if(MazeBuilder.instance.pause || MazeBuilder.instance.gameOver)
			return;

		Vector3 playerPosition = MazeBuilder.instance.characterScript.transform.position;
		float tileSize = MazeBuilder.instance.tileSize;
		Vector3 bestPosition = transform.position;
		float bestDifference = -1f;
		for(int x = 0; x <= MazeBuilder.instance.maze.GetUpperBound(0); x++)
		{
			for(int y = 0; y <= MazeBuilder.instance.maze.GetUpperBound(1); y++)
			{
				Vector3 centre = new Vector3(x*tileSize + tileSize/2f, transform.position.y, y*tileSize + tileSize/2f);
				float difference = Mathf.Abs(Vector3.Distance(centre, new Vector3(playerPosition.x, transform.position.y, playerPosition.z)) - distance);
				if(bestDifference < 0 || difference < bestDifference)
				{
					bestDifference = difference;
					bestPosition = centre;
				}
			}
		}
		transform.position = bestPosition;

		state = EnemyState.GOTOPLAYER;
		GetPathToPlayer();
	}

	public void CharacterTurnedFlashLightOnInAlcove()
	{
		state = EnemyState.GOTOPLAYER;
		GetPathToPlayer();
	}

	bool IsPlayerHidden()
	{
		return MazeBuilder.instance.characterScript.inAlcove && !MazeBuilder.instance.characterScript.flashlightOn;
	}

	/// <summary>
	/// The player is seen within visualRange on the ground plane when a ray from the enemy toward
	/// the player hits the "Character" collider first.
	/// </summary>
	bool IsPlayerInFieldOfView()
	{
		Vector3 targetPosition = MazeBuilder.instance.characterScript.transform.position;
		if(Vector3.Distance(transform.position, new Vector3(targetPosition.x, transform.position.y, targetPosition.z)) < visualRange)
		{
			Ray ray = new Ray(transform.position, (targetPosition - transform.position).normalized);
			if(Physics.Raycast(ray, out hit, visualRange, collisionLayermask) && hit.collider.gameObject.tag.Equals("Character"))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Cells are compared as whole numbers, so moving inside one tile does not count as a change.
	/// </summary>
	bool PlayerPositionChanged()
	{
		return (int)lastKnownPlayerPositionInMaze.x != (int)MazeBuilder.instance.playerPos.x || (int)lastKnownPlayerPositionInMaze.y != (int)MazeBuilder.instance.playerPos.y;
	}

	/// <summary>
	/// Returns true when a closed room door lies ahead while roaming; the enemy then stops and opens
	/// it. Going to the player, it breaks the door and walks on.
	/// </summary>
	bool CheckForDoor(Vector3 direction)
	{
		if(Physics.Raycast(new Ray(transform.position, direction), out hit, 2f, collisionLayermask))
		{
			if(hit.collider.tag.Equals("Door_Room"))
				door = hit.collider.transform.parent.gameObject.GetComponent<Door_Room_Script>();
			else if(hit.collider.tag.Equals("Door_Room_Frame"))
				door = hit.collider.gameObject.GetComponent<Door_Room_Script>();
			else
				return false;

			if(!door.isOpen && state != EnemyState.RANDOM)
			{
				door.DestroyDoor();
				return false;
			}
			if(!door.isOpen)
			{
				StartCoroutine(OpenDoor());
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The enemy stays still for 1 second before the door opens and 0.5 seconds after. A door that
	/// is busy with another animation stays shut, and the enemy tries again on the next frame.
	/// </summary>
	IEnumerator OpenDoor()
	{
		isOpeningDoor = true;
		yield return MyWaitForSeconds(1);
		if(!door.isOpen)
			door.OpenClose(false);
		yield return MyWaitForSeconds(0.5f);
		isOpeningDoor = false;
	}

	/// <summary>
	/// Turns smoothly toward the target but steps straight at it, so it always arrives, even at
	/// sharp corners where the turn lags behind.
	/// </summary>
	void MoveTowards(Vector3 target)
	{
		Helper.lookSmoothAt(target, transform, 12);
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		transform.position += (target - transform.position).normalized*speed*Time.deltaTime;
	}

	void Update()
	{
		if(MazeBuilder.instance.pause || MazeBuilder.instance.gameOver)
			return;

		Vector3 playerPosition = MazeBuilder.instance.characterScript.transform.position;
		Vector3 playerOnGround = new Vector3(playerPosition.x, transform.position.y, playerPosition.z);
		bool playerHidden = IsPlayerHidden();

		if(!playerHidden && Vector3.Distance(transform.position, playerOnGround) < catchDistance)
		{
			MazeBuilder.instance.GameOver(false);
			return;
		}

		if(isOpeningDoor)
			return;

		if(!playerHidden && IsPlayerInFieldOfView())
		{
			state = EnemyState.FOLLOW;
			lastKnownPlayerPositionInMaze = new Vector2((int)MazeBuilder.instance.playerPos.x, (int)MazeBuilder.instance.playerPos.y);
		}
		else if(state == EnemyState.FOLLOW)
		{
			// Sight is lost: the enemy goes on to the tile where it last saw the player.
			state = EnemyState.GOTOPLAYER;
			GetPathToTile(lastKnownPlayerPositionInMaze);
		}
		else if(!playerHidden && MazeBuilder.instance.characterScript.isHearable && Vector3.Distance(transform.position, playerOnGround) < hearingRange)
		{
			// No new path while the enemy is on the player's tile; the path would be empty and
			// send it roaming every frame.
			Vector2 enemyPosInMaze = MazeBuilder.instance.GetPositionInMaze(transform.position);
			bool onPlayerTile = (int)enemyPosInMaze.x == (int)MazeBuilder.instance.playerPos.x && (int)enemyPosInMaze.y == (int)MazeBuilder.instance.playerPos.y;
			if(!onPlayerTile && (state != EnemyState.GOTOPLAYER || PlayerPositionChanged()))
			{
				state = EnemyState.GOTOPLAYER;
				GetPathToPlayer();
			}
		}

		if(state == EnemyState.FOLLOW)
		{
			if(CheckForDoor((playerOnGround - transform.position).normalized))
				return;
			MoveTowards(playerOnGround);
		}
		else
		{
			if(nextWaypoint == null)
				GetNextWaypoint();

			if(CheckForDoor((nextWaypointCoordinates - transform.position).normalized))
				return;

			// Within 1.1 steps the enemy is put on the centre and takes the next waypoint, so it
			// cannot step past the centre.
			if(Vector3.Distance(nextWaypointCoordinates, transform.position) <= speed*Time.deltaTime*1.1f)
			{
				transform.position = nextWaypointCoordinates;
				GetNextWaypoint();
			}
			else
			{
				MoveTowards(nextWaypointCoordinates);
			}
		}
	}
}
