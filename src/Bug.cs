/*
 * Drives one bug enemy in the maze each frame. A state machine in Update switches between random
 * wandering, pathing to the player over maze waypoints, following a leader in formation, chasing a
 * player in sight and melee attacking. Separate flag-driven phases handle falling from the
 * ceiling, climbing back up and opening doors. A leader walks Pathfinder paths and periodically
 * pushes spread-out target points into each follower's pointsToGo queue, which the followers
 * consume. Coroutines for attack, hit, shoot, scream and door opening set flags that Update checks
 * before moving, and a death promotes a follower or hands on the screamer role.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bug : PausableBehaviour 
{
	/// <summary>
	/// RANDOM and WAYPOINT walk a waypoint path, FOLLOW_LEADER consumes pointsToGo, GOTOPLAYER
	/// walks straight at the player, and ATTACK stands on the floor and strikes.
	/// </summary>
	public enum BugState{RANDOM, WAYPOINT, FOLLOW_LEADER, ATTACK, GOTOPLAYER}
    public BugState state;
	
	public bool isMoving = true;
	public float speed = 3f;
	private Vector3 rotation = Vector3.zero;
	private float visualRange = 20f;
	private RaycastHit hit;
	private bool isFacingWall;
	/// <summary>
	/// False means the bug hangs at ceiling height (y = 3.75, set in Start). True means it is on
	/// the ground at y = 0.
	/// </summary>
	private bool onFloor;
	public LayerMask collisionLayermask;
	private bool isFalling;
	private bool climpUp;
	private float timeOnFloor;
	/// <summary>
	/// Only the leader uses this list. The formation step feeds these bugs' pointsToGo, and
	/// ChangeLeader hands the list to the promoted bug.
	/// </summary>
	public List<Bug> follower = new List<Bug>();
    public bool isLeader;
	public bool IsScreamer;

	public Bug leaderBug;
	private float elapsedT;

	public bool isOpeningDoor;
	public bool doorFound;
	public Door_Room_Script door;

	ArrayList pathArray;
	/// <summary>
	/// Stored as a maze cell. PlayerPositionChanged compares its truncated coordinates with
	/// MazeBuilder.playerPos to decide when to path again.
	/// </summary>
	Vector2 lastKnownPlayerPositionInMaze 	= Vector2.zero;
	Waypoint nextWaypoint;
	Vector3 nextWaypointCoordinates;

	public bool floorWalker;
	private bool playerInFieldOfView;

	public List<Vector3> pointsToGo = new List<Vector3>();
	/// <summary>
	/// Alternates on every formation tick, so odd-numbered and even-numbered followers get new
	/// points on alternate ticks.
	/// </summary>
	private bool pointsForFollowersOne = true;

	public bool isScreamer
	{
		get
		{
			return IsScreamer;
		}
		// Resets the shoot timer so the next ControllShooting call starts a fresh wait. Screamers
		// must be floor walkers, so a screamer on the ceiling is also made to drop.
		set
		{
			waitsForShootAttack	= false;
			elapsedShootTime	= 0f;
			IsScreamer = value;
			if(IsScreamer && !floorWalker)
			{
				floorWalker = true;
				if(!onFloor) isFalling = true;
			}
		}
	}

	public bool isAttacking;
	public bool isHit;
	public bool waitsForShootAttack;
	public bool isShooting;
	private float elapsedShootTime;
	private float shootWaitTime 		= 2f;

	public GameObject bloodEffect;

	public float hp						= 100f;

	public GameObject acidShoot;
	public Transform acidSpawnPoint;

	/// <summary>
	/// Two-phase timer meant to run each frame. When the bug is idle it draws a random delay, 1–2 s
	/// for shooters or 2–4 s for screamers. It then counts Time.deltaTime until the delay passes
	/// and starts Shoot or Scream. isShooting blocks a new wait until that coroutine clears it.
	/// </summary>
	public void ControllShooting()
	{
		if(!waitsForShootAttack && !isShooting)
		{
			waitsForShootAttack = true;
			if(!isScreamer)
				shootWaitTime = Random.Range(1f, 2f);
			else
				shootWaitTime = Random.Range(2f, 4f);
			elapsedShootTime = 0f;
		}
		
		if(waitsForShootAttack)
		{
			elapsedShootTime += Time.deltaTime;
			if(elapsedShootTime >= shootWaitTime)
			{
				isShooting = true;
				waitsForShootAttack = false;
				if(!isScreamer)
					StartCoroutine("Shoot");
				else
					StartCoroutine("Scream");
			}
		}
	}

	private bool isScreaming;

	/// <summary>
	/// Persists across interruptions: Hit stops and restarts Scream, and the loop resumes from the
	/// remaining count. For example, after 4 finished seconds only 5 of the 9 remain.
	/// </summary>
	private int screamWaitIntervallsLeft = 9;

	/// <summary>
	/// Plays the looping cry. Once the countdown ends, it sends the Enemy to the player unless that
	/// enemy is already in FOLLOW. It then resets the counter and clears isShooting so shooting can
	/// cycle again.
	/// </summary>
	public IEnumerator Scream()
	{
		isScreaming = true;
		AnimationClip clip = GetComponent<Animation>().GetClip("scream");
		if(!onFloor)
			clip = GetComponent<Animation>().GetClip("scream_ceiling");
		GetComponent<AudioSource>().clip = sound_cry;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().Play();
		GetComponent<Animation>().CrossFade(clip.name);
		for(int i=screamWaitIntervallsLeft-1; i>=0; i--)
		{
			yield return MyWaitForSeconds(1);
			screamWaitIntervallsLeft--;
		}

		if(MazeBuilder.instance.enemyScript.state != Enemy.EnemyState.FOLLOW)
		{
			MazeBuilder.instance.enemyScript.state = Enemy.EnemyState.GOTOPLAYER;
			MazeBuilder.instance.enemyScript.GetPathToPlayer();
			MazeBuilder.instance.enemyScript.GetNextWaypoint();
		}
		screamWaitIntervallsLeft = 9;
		yield return MyWaitForSeconds(1);
		PlayIdleSound();
		isShooting = false;
		isScreaming = false;
	}

	/// <summary>
	/// The projectile is spawned halfway through the clip, aimed at the player's current position.
	/// The second half-wait keeps isShooting set until the animation ends.
	/// </summary>
	public IEnumerator Shoot()
	{
		AnimationClip clip = GetComponent<Animation>().GetClip("shoot_floor");
		if(!onFloor)
			clip = GetComponent<Animation>().GetClip("shoot_ceiling");
		float length = clip.length;
		GetComponent<Animation>().Play(clip.name);
		yield return MyWaitForSeconds(length/2);
		GetComponent<AudioSource>().PlayOneShot(sound_shoot);
		GameObject shoot = (GameObject)Instantiate(acidShoot, acidSpawnPoint.position, Quaternion.identity);
		shoot.GetComponent<AcidShoot>().Ini(MazeBuilder.instance.characterScript.transform.position, Vector3.up);
		yield return MyWaitForSeconds(length/2);
		isShooting = false;
	}

	public AudioClip sound_move;
	public AudioClip sound_hit_1;
	public AudioClip sound_hit_2;
	public AudioClip sound_cry;
	public AudioClip sound_die_1;
	public AudioClip sound_die_2;
	public AudioClip sound_jump;
	public AudioClip sound_attack;
	public AudioClip sound_shoot;
	public AudioClip sound_idle;

	void Start()
    {
		// All bugs spawn at ceiling height. Floor walkers start a fall at once.
		transform.position = new Vector3(transform.position.x, 3.75f, transform.position.z);
		if(floorWalker)
		{
			fallState = FallDownState.FALLSTART;
			isFalling = true;
		}
		if(isLeader) state = BugState.RANDOM;
		else state = BugState.FOLLOW_LEADER;
	}

	/// <summary>
	/// isOpeningDoor blocks movement in Update for the 1 s wind-up and the 0.5 s after calling
	/// OpenClose.
	/// </summary>
	public IEnumerator OpenDoor()
	{
		isOpeningDoor = true;
		yield return MyWaitForSeconds(1);

		if(!door.isOpen)
		{
            door.OpenClose(false, false);
		}
		else
		{
			isOpeningDoor = false;
			yield return true;
		}

		yield return MyWaitForSeconds(0.5f);
		isOpeningDoor = false;
	}

	/// <summary>
	/// Measures on the horizontal plane only, because the player's y replaces the bug's. The larger
	/// 2.5 radius for a bug already in range adds hysteresis. A player at 2.2 units does not start
	/// an attack but does keep one going.
	/// </summary>
	public bool IsPlayerInAttackRange(bool inAttackRangeBefore = false)
	{
		float distance = 2.0f;
		if(inAttackRangeBefore)
			distance = 2.5f;
		if(Vector3.Distance(MazeBuilder.instance.characterScript.transform.position, new Vector3(transform.position.x, MazeBuilder.instance.characterScript.transform.position.y, transform.position.z)) < distance)
			return true;
		return false;
	}

	public bool IsPlayerInFieldOfView()
	{
		Vector3 targetPosition = MazeBuilder.instance.characterScript.transform.position;
		if(Vector3.Distance(transform.position, new Vector3(targetPosition.x, transform.position.y, targetPosition.z)) < visualRange)       
		{
			RaycastHit hit;
			// The ray starts at a fixed height of 2.5 whether the bug is on the floor or the
			// ceiling. It points at the player.
			Ray ray = new Ray(new Vector3(transform.position.x, 2.5f, transform.position.z), MazeBuilder.instance.characterScript.transform.position - new Vector3(transform.position.x, 2.5f, transform.position.z));
			Color color = Color.red;
			// The player counts as seen only when the first collider on collisionLayermask within
			// visualRange is tagged Character. Any wall in between blocks it.
			if(Physics.Raycast(ray, out hit, visualRange, collisionLayermask) && hit.collider.gameObject.tag.Equals("Character"))
			{
				playerInFieldOfView = true;
				color = Color.green;
				Debug.DrawRay(ray.origin, ray.direction*visualRange, color);
				return true;
			}
			
			Debug.DrawRay(ray.origin, ray.direction*visualRange, color);
		}
		playerInFieldOfView = false;
		
		return false;
	}

	public void GetPathToPlayer()
	{
		// The bug's own cell and the player's cell index MazeBuilder.waypoints directly.
		// nextWaypoint is cleared so Update fetches the first node of the new path.
		Vector2 bugPosInMaze 				= MazeBuilder.instance.GetPositionInMaze(transform.position);
		lastKnownPlayerPositionInMaze 		= new Vector2(MazeBuilder.instance.playerPos.x,MazeBuilder.instance.playerPos.y);

		nextWaypoint = null;
		pathArray = Pathfinder.GetPath(MazeBuilder.instance.waypoints[(int)bugPosInMaze.x, (int)bugPosInMaze.y], 
		                               MazeBuilder.instance.waypoints[(int)MazeBuilder.instance.playerPos.x ,(int)MazeBuilder.instance.playerPos.y]);
	}

	public void GetPath()
	{
		Vector2 bugPosInMaze = MazeBuilder.instance.GetPositionInMaze(transform.position);
		
		int randomX, randomY;
		// Picks a random cell anywhere in the maze, rerolling until it differs from the bug's
		// current cell. GetUpperBound + 1 is each dimension's length.
		do
		{
			randomX = Random.Range(0, MazeBuilder.instance.maze.GetUpperBound(0)+1);
			randomY = Random.Range(0, MazeBuilder.instance.maze.GetUpperBound(1)+1);
		}while(randomX == (int)bugPosInMaze.x && randomY == (int)bugPosInMaze.y);


		
		pathArray = Pathfinder.GetPath(MazeBuilder.instance.waypoints[(int)bugPosInMaze.x, (int)bugPosInMaze.y], 
		                               MazeBuilder.instance.waypoints[randomX ,randomY]);
		nextWaypoint = null;
	}
	
	public Vector3 CalculateNextWaypointCoordinates()
	{
		// Converts a maze cell to the world centre of its tile. With tileSize 4, waypoint (2,3)
		// becomes (10, 0, 14).
		nextWaypointCoordinates =	new Vector3(nextWaypoint.x*MazeBuilder.instance.tileSize+ MazeBuilder.instance.tileSize/2,
		                                        0,
		                                        nextWaypoint.y*MazeBuilder.instance.tileSize+ MazeBuilder.instance.tileSize/2);
		return nextWaypointCoordinates;
	}

	public bool PlayerPositionChanged()
	{
		if((int)lastKnownPlayerPositionInMaze.x != (int)MazeBuilder.instance.playerPos.x || (int)lastKnownPlayerPositionInMaze.y != (int)MazeBuilder.instance.playerPos.y)
		{
			return true;
		}
		
		return false;
	}

	public void GetNextWaypoint()
	{
		// An empty or missing path drops the bug back to random wandering with a fresh random path
		// before the head node is taken.
		if(pathArray == null || pathArray.Count == 0)
		{
			state = BugState.RANDOM;
			GetPath();
		}
		
		nextWaypoint = (Waypoint)pathArray[0];
		pathArray.RemoveAt(0);
		CalculateNextWaypointCoordinates();
	}

	public bool CheckForDoorAndFall(RaycastHit hit)
	{
		// A door leaf's script sits on its parent, while a frame carries the script itself.
		if(hit.collider.tag.Equals("Door_Room") || hit.collider.tag.Equals("Door_Room_Frame"))
		{
			if(hit.collider.tag.Equals("Door_Room"))
				door = hit.collider.transform.parent.gameObject.GetComponent<Door_Room_Script>();
			else if(hit.collider.tag.Equals("Door_Room_Frame"))
				door = hit.collider.gameObject.GetComponent<Door_Room_Script>();
			
			// A bug on the ceiling cannot open a door, so it falls first. doorFound makes the
			// landing step start OpenDoor.
			if(!onFloor)
			{
				isFalling = true;
				fallState = FallDownState.FALLSTART;
				timeOnFloor 		= 0f;
				if(!door.isOpen)
					doorFound = true;
				return true;
			}
			else
			{
				// On the floor, only a closed door stops movement. An open door returns false so
				// the bug keeps walking through it.
				if(!door.isOpen)
				{
					StartCoroutine("OpenDoor");
					return true;
				}

			}
		}
		return false;
	}

	void Update()
	{
		// Everything, including the formation step, is skipped while the maze is paused.
		if(!MazeBuilder.instance.pause)
		{
			// A wandering bug within 30 units of the player, walls ignored, switches to a path
			// toward the player's cell.
			if(state == BugState.RANDOM && IsPlayerInRange())
			{
				state 				= BugState.WAYPOINT;
				GetPathToPlayer();
				SWDebug.Log("GetPathToPlayer");
			}

			if(isLeader && state != BugState.ATTACK)
			{
				// Only leaders use sight. Losing sight while chasing clears the path, so
				// GetNextWaypoint builds a new random one.
				if(IsPlayerInFieldOfView())
				{
					state = BugState.GOTOPLAYER;
				}
				else if (state == BugState.GOTOPLAYER)
				{
					if(isLeader)
					{
						pathArray = null;
						PlayerPositionChanged();
						state 				= BugState.RANDOM;
					}
					else
					{
						state = BugState.FOLLOW_LEADER;
					}
				}
			}

            // MOVING
            if (isMoving && !isFalling && !climpUp && !isOpeningDoor && !isAttacking && !isHit && !isShooting)
			{
				// Only bugs that are not floor walkers count floor time. Chasing and attacking
				// bugs stay down.
				if(onFloor && !floorWalker && state != BugState.ATTACK && state != BugState.GOTOPLAYER) 
				{
					//fall off wall after 5 sec
					timeOnFloor += Time.deltaTime;
					if(timeOnFloor > 5)
					{
						climpUp = true;
						climpState = ClimpUpState.START;
						return;
					}
				}

				//different movment behaviour for states
				if(state == BugState.WAYPOINT || state == BugState.RANDOM)
				{
					//Wall detection
					float rayDistance = 2.0f;	
					// A 2-unit forward ray checks for doors. Returning early skips the rest of
					// this frame's movement.
					if (Physics.Raycast(new Ray(transform.position,transform.forward),out hit,rayDistance,collisionLayermask))
					{
						if(CheckForDoorAndFall(hit))
						{
							return;
						}
					}

					// Paths again only when the player has moved to another cell and is still
					// within 30 units.
					if(state == BugState.WAYPOINT)
					{
						//updating the path, if player pos changed
						if(PlayerPositionChanged() && IsPlayerInRange())
						{	
							GetPathToPlayer();
						}
					}
										
					//look for next waypoints if null
					if(nextWaypoint == null)
					{
						GetNextWaypoint();
						SWDebug.Log("get next waypoint: ("+nextWaypoint.x+"/"+nextWaypoint.y+")");
					}
					else//if not null -> move to waypoints position
					{
						Helper.lookSmoothAt(new Vector3(nextWaypointCoordinates.x,transform.position.y,nextWaypointCoordinates.z),transform,12);
						transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
						// Arrival threshold: the target counts as reached once it is closer than
						// 1.1 of one frame's step. At speed 3 and 0.02 s per frame, that is 0.066
						// units.
						transform.position += transform.forward*speed*Time.deltaTime;
						if(Vector3.Distance(new Vector3(nextWaypointCoordinates.x ,transform.position.y,nextWaypointCoordinates.z), transform.position) <= speed*Time.deltaTime*1.1f)
						{
							SWDebug.Log("Get Next Waypoint cause too close");
							GetNextWaypoint();
						}

					}

					PlayWalkSound();
					if(onFloor)
					{
						GetComponent<Animation>().CrossFade("walk",0.3f);
					}
					else
					{
						GetComponent<Animation>().CrossFade("walk_ceiling",0.3f);
					}
				}
				else if(state == BugState.FOLLOW_LEADER)
				{
					float rayDistance 		= 2.0f;

					if(Physics.Raycast(new Ray(transform.position,transform.forward),out hit,rayDistance,collisionLayermask))
					{
						if(CheckForDoorAndFall(hit))
						{
							return;
						}
					}
                    
					// Followers steer at the oldest queued point and drop it once within 1 unit
					// horizontally.
					if(pointsToGo.Count > 0)
					{
						Helper.lookSmoothAt(new Vector3(pointsToGo[0].x,transform.position.y,pointsToGo[0].z),transform,12);
						transform.position += transform.forward*speed*Time.deltaTime;

						Debug.DrawLine(transform.position, pointsToGo[0], Color.green);

						if(Vector3.Distance(transform.position, new Vector3(pointsToGo[0].x,transform.position.y,pointsToGo[0].z)) < 1)
						{
							pointsToGo.RemoveAt(0);
						}

						PlayWalkSound();
						if(onFloor)
						{
							GetComponent<Animation>().CrossFade("walk",0.3f);
						}
						else
						{
							GetComponent<Animation>().CrossFade("walk_ceiling",0.3f);
						}
					}
					else
					{
						PlayIdleSound();
						if(onFloor)
						{
							GetComponent<Animation>().CrossFade("idle",0.3f);
						}
						else
						{
							GetComponent<Animation>().CrossFade("idle_ceiling",0.3f);
						}

						// A follower with no points left stands still. If its leader is in melee,
						// it faces the player and runs its ranged attack timer instead.
						if(leaderBug.isAttacking)
						{
							ControllShooting();
							Helper.lookSmoothAt(
								new Vector3(
									MazeBuilder.instance.characterScript.transform.position.x, 
									transform.position.y,
									MazeBuilder.instance.characterScript.transform.position.z
								),
								transform,
								12);
						}
					}

					if(IsPlayerInAttackRange())
					{
						SWDebug.Log("In Attack Range");
						state = BugState.ATTACK;
					}
				}
				else if(state == BugState.GOTOPLAYER)
				{
					float rayDistance 		= 2.0f;

					if(Physics.Raycast(new Ray(transform.position,transform.forward),out hit,rayDistance,collisionLayermask))
					{
						if(CheckForDoorAndFall(hit))
						{
							return;
						}

					}
					
					Vector3 targetPos = MazeBuilder.instance.characterScript.transform.position;
					Helper.lookSmoothAt(new Vector3(targetPos.x,transform.position.y,targetPos.z),transform,12);
					transform.position += transform.forward*speed*Time.deltaTime;

					PlayWalkSound();
					if(onFloor)
					{
						GetComponent<Animation>().CrossFade("walk",0.3f);
					}
					else
					{
						GetComponent<Animation>().CrossFade("walk_ceiling",0.3f);
					}

					if(IsPlayerInAttackRange())
					{
						SWDebug.Log("In Attack Range");
						state = BugState.ATTACK;
						pathArray = null;
					}
				}
				else if(state == BugState.ATTACK)
				{
					PlayIdleSound();
					// Melee happens only on the floor, so a bug on the ceiling drops before
					// attacking.
					if(!onFloor)
					{
						isFalling = true;
						fallState = FallDownState.FALLSTART;
						return;
					}

					if(!isAttacking && IsPlayerInAttackRange())
					{
						StartCoroutine("Attack");
					}

					if(!isAttacking)
					{
						Vector3 targetPos = MazeBuilder.instance.characterScript.transform.position;
						Helper.lookSmoothAt(new Vector3(targetPos.x,transform.position.y,targetPos.z),transform,12);
						// The bug leaves ATTACK only beyond the wider 2.5 radius. Leaders chase
						// again, and followers return to their formation.
						if(!IsPlayerInAttackRange(true))
						{
							if(isLeader)
								state = BugState.GOTOPLAYER;
							else
								state = BugState.FOLLOW_LEADER;
						}
					}
				}
			}
			//FALLING
            else if (isFalling)
			{
				PlayIdleSound();
				// Fall phases: play the fall clip once, then descend at 15 units/s. The bug snaps
				// to y = 0 when the next step would pass it, and finishes once fall_end stops
				// playing.
				if(fallState == FallDownState.FALLSTART) 
				{
					PlayJumpSound();
					GetComponent<Animation>().Play("fall");
					fallState = FallDownState.FALL;
				}
				else if(fallState == FallDownState.FALL)
				{
					if(transform.position.y - 15*Time.deltaTime < 0)
					{
						transform.position = new Vector3(transform.position.x, 0, transform.position.z);
						fallState = FallDownState.END;
						GetComponent<Animation>().Play("fall_end");
					}
					else
					{
						transform.position -= new Vector3(0, 15 * Time.deltaTime, 0);
					}
				}
				else if(fallState == FallDownState.END && !GetComponent<Animation>().IsPlaying("fall_end"))
				{
					isFalling 	= false;
					onFloor 	= true;
					fallState 	= FallDownState.FALLSTART;
					// This finishes the door handling that CheckForDoorAndFall deferred when the
					// bug hit a door while on the ceiling.
					if(doorFound)
					{
						doorFound = false;
						if(!door.isOpen)
							StartCoroutine("OpenDoor");
					}
				}
			}
			//CLIMP UP
			else if(climpUp)
			{
				PlayIdleSound();
				// Climb phases mirror the fall: wait out jump_start, rise at 10 units/s, snap to
				// 3.75, and return control once jump_end stops playing. WAITFOREND is never
				// entered.
				if(climpState == ClimpUpState.START)
				{
					PlayJumpSound();
					GetComponent<Animation>().CrossFade("jump_start",0.3f);
					climpState = ClimpUpState.WAITFORJUMP;
				}
				else if(climpState == ClimpUpState.WAITFORJUMP)
				{
					if(!GetComponent<Animation>().IsPlaying("jump_start"))
					{
						climpState = ClimpUpState.JUMP;
						GetComponent<Animation>().Play("jump_fly");
					}
				}
				else if(climpState == ClimpUpState.JUMP)
				{
					if(transform.position.y + 10 * Time.deltaTime > 3.75f)
					{

						transform.position 	= new Vector3(transform.position.x, 3.75f, transform.position.z);
						climpState 			= ClimpUpState.END;
						GetComponent<Animation>().CrossFade("jump_end");
						onFloor 			= false;
					}
					else
					{
						transform.position += new Vector3(0,10 * Time.deltaTime, 0);
					}
				}
				else if(climpState == ClimpUpState.END && !GetComponent<Animation>().IsPlaying("jump_end"))
				{
					climpUp 	= false;
					climpState 	= ClimpUpState.START;
				}
			}

			//FORMATION
			if(isLeader && isMoving && !isOpeningDoor && !isFalling && !climpUp && state != BugState.ATTACK)
			{
				// Runs at most every 0.2 s of accumulated frame time.
				elapsedT += Time.deltaTime;
				if(elapsedT >= 0.2f)
				{
					elapsedT = 0;
					RaycastHit h;
					
					// Each side point is 0.5 units inside the nearest wall within 2 units, or 2
					// units out when no wall is hit. This keeps the formation within the corridor
					// width.
					Vector3 leftPoint = transform.position;
					if(Physics.Raycast(transform.position, transform.right*-1, out h, 2, collisionLayermask))
					{
						leftPoint = h.point;
						leftPoint += transform.right*0.5f;
					}
					else
					{
						leftPoint = transform.position + transform.right*-1*2;
					}
					Vector3 rightPoint = transform.position;
					if(Physics.Raycast(transform.position, transform.right, out h, 2, collisionLayermask))
					{
						rightPoint = h.point;
						rightPoint += transform.right*-1*0.5f;
					}
					else
					{
						rightPoint = transform.position+transform.right*2;
					}
					
					// The spacing spreads followers evenly from leftPoint to rightPoint. With
					// points 3 apart and 4 followers, dis = 3 / 3 = 1.
					float dis = Vector3.Distance(leftPoint, rightPoint);
					if(follower.Count > 1)
					{
						dis /= follower.Count-1;
					}
					
					Debug.DrawLine(leftPoint, rightPoint, Color.red, 3);
					
					for(int i=0; i<follower.Count; i++)
					{
						if(follower.Count > 1)
						{
							// With 4 followers, one tick queues indices 0 and 2 at offsets 0 and
							// 2, and the next tick queues 1 and 3 at offsets 1 and 3.
							if(pointsForFollowersOne && ((i+1) % 2 != 0) || (!pointsForFollowersOne && ((i+1) % 2 == 0)))
								follower[i].pointsToGo.Add(leftPoint+transform.right*(i*dis));
						}
						else
						{
							// A single follower always gets the midpoint between the two side
							// points.
							follower[i].pointsToGo.Add(leftPoint+transform.right*(dis/2));
						}
					}
					pointsForFollowersOne = !pointsForFollowersOne;
				}
			}
		}
	}

	public void HitBug(float _hp = 100)
	{
		Instantiate(bloodEffect, transform.position+new Vector3(0, 1, 0), Quaternion.identity);
		// The default damage of 100 kills a bug at full hp in one hit.
		hp -= _hp;
		if(hp <= 0)
		{
			if(isLeader)
			{
				ChangeLeader();
			}
			else
			{
				leaderBug.RemoveFollower(this);
				// A dying screamer follower passes the role to the first remaining follower. The
				// setter makes that bug a floor walker.
				if(isScreamer)
				{
					if(leaderBug.follower.Count > 0)
						leaderBug.follower[0].isScreamer = true;
				}
			}
			KillBug();
		}
		else
		{
			StartCoroutine("Hit");
			int r = Random.Range(0,2);
			if(r == 0)
				GetComponent<AudioSource>().PlayOneShot(sound_hit_1);
			else
				GetComponent<AudioSource>().PlayOneShot(sound_hit_2);
		}
	}

	public void ChangeLeader()
	{
		// The first follower becomes leader with an empty list, and every other follower joins it.
		// When no followers remain, MazeBuilder.PlaceBugs is called.
		if(follower.Count > 0)
		{
			bool screamerFound = false;
			for(int i=0; i<follower.Count; i++)
			{
				if(i==0)
				{
					follower[i].isLeader 	= true;
					follower[i].leaderBug 	= null;
					// The new leader stops screaming, because the scream role belongs to
					// followers.
					follower[i].follower 	= new List<Bug>();
					follower[i].state		= BugState.RANDOM;
					
					if(follower[i].isScreamer)
					{
						screamerFound = true;
						follower[i].isScreamer 		= false;
						if(follower[i].isScreaming)
						{
							follower[i].StopCoroutine("Scream");
							follower[i].PlayIdleSound();
							follower[i].isScreaming 	= false;
							follower[i].isShooting 		= false;
						}
					}
				}
				else
				{
					follower[i].leaderBug 	= follower[0];
					follower[i].isLeader 	= false;
					follower[0].follower.Add(follower[i]);
					
					// The condition i > Count − 2 holds only for the last index, so the role goes
					// to the last follower.
					if(screamerFound && i > follower.Count-2)
					{
						follower[i].isScreamer	= true;
						screamerFound 	= false;
					}
				}
			}

		}
		else
		{
			MazeBuilder.instance.PlaceBugs();
		}
	}

	public void KillBug()
	{
		MazeBuilder.bugsKilled ++;
		// Besides the static counter, a persistent total of kills is kept under the key "kb".
		int bugsKilled = SWPlayerPrefs.GetInt("kb", 0);
		bugsKilled++;
		SWPlayerPrefs.SetInt("kb", bugsKilled);
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().Stop();
		int r = Random.Range(0,2);
		if(r == 0)
			GetComponent<AudioSource>().PlayOneShot(sound_die_1);
		else
			GetComponent<AudioSource>().PlayOneShot(sound_die_2);

		GetComponent<Animation>().Play("die");
		// Removing the collider and this component leaves the GameObject in place to play the die
		// clip, but it no longer takes hits or runs Update.
		Destroy(GetComponent<Collider>());
		Destroy(this);
	}

	public void RemoveFollower(Bug followerToRemove)
	{
		// Removes only the first matching entry.
		for(int i=0; i<follower.Count; i++)
		{
			if(follower[i] == followerToRemove)
			{
				follower.RemoveAt(i);
				return;
			}
		}
	}

	public bool IsPlayerInRange()
	{
		if(Vector3.Distance(transform.position, MazeBuilder.instance.characterScript.transform.position) < 30)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public IEnumerator Hit()
	{
		// A hit cancels a melee swing and pauses a scream. isScreaming stays set, so the scream
		// resumes with its remaining count after the hit clip.
		if(isAttacking)
		{
			StopCoroutine("Attack");
			isAttacking = false;
		}
		if(isScreamer && isScreaming)
		{
			StopCoroutine("Scream");
			PlayIdleSound();
		}
		isHit = true;
		GetComponent<Animation>().CrossFade("hit");
		yield return MyWaitForSeconds(GetComponent<Animation>().GetClip("hit").length);
		isHit = false;
		if(isScreamer && isScreaming)
			StartCoroutine("Scream");
	}

	public IEnumerator Attack()
	{
		isAttacking = true;
		GetComponent<Animation>().Play("attack");
		yield return MyWaitForSeconds(GetComponent<Animation>().GetClip("attack").length/2);
		GetComponent<AudioSource>().PlayOneShot(sound_attack);
		// Damage lands at mid-swing, and only if the player is alive and still within the wider
		// 2.5 radius.
		if(MazeBuilder.instance.characterScript.lifepoints > 0 && IsPlayerInAttackRange(true))
			MazeBuilder.instance.characterScript.HitPlayer(7f);
		yield return MyWaitForSeconds(GetComponent<Animation>().GetClip("attack").length/2);
		isAttacking = false;
	}

	public void PlayWalkSound()
	{
		// Restarts only when silent or playing another clip, so calling this every frame does not
		// restart the walk loop.
		if(!GetComponent<AudioSource>().isPlaying || GetComponent<AudioSource>().clip != sound_move)
		{
			GetComponent<AudioSource>().clip = sound_move;
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().Play();
		}
	}

	public void PlayIdleSound()
	{
		if(GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().loop = false;
		}
	}

	public void PlayJumpSound()
	{
		GetComponent<AudioSource>().PlayOneShot(sound_jump);
	}

	private enum ClimpUpState{START, WAITFORJUMP, JUMP, WAITFOREND, END}
	private ClimpUpState climpState;

	private enum FallDownState{FALLSTART, FALL, END}
	private FallDownState fallState;
}
