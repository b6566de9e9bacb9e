/*
 * Moves a rat forward each frame while the maze is not paused, turning away from walls detected by
 * forward raycasts. On first sight of a wall it compares free space to its left and right and
 * keeps turning in the chosen direction until the way ahead is clear.
 */
using UnityEngine;

public class Rat : MonoBehaviour {
	
	RaycastHit hit;
	bool isFacingWall = false;
	
	public bool isMoving = true;
	public float speed = 3f;
	Vector3 rotation = Vector3.zero;
	
	void Update () {
		if( !MazeBuilder.instance.pause)
		{
			if(isMoving)
			{
				GetComponent<Animation>().CrossFade("run");
				
				float lookAhead = 2f;
				
				if(isFacingWall)
				{
					// While turning, the rat needs 3.5 units of free space ahead, not 2, before it
					// stops turning, so it does not stop at the first frame the wall leaves the
					// short ray.
					lookAhead = 3.5f;		
				}
				
				if( Physics.Raycast( new Ray( transform.position, transform.forward), out hit, lookAhead))
				{
					if(!isFacingWall)
					{
						
						// A side ray that hits nothing counts as 10, its full length.
						float rightSideDistance = 10f;
						float leftSideDistance = 10f;
						
						if( Physics.Raycast( new Ray( transform.position, transform.right ), out hit, 10f))
						{
							rightSideDistance = hit.distance;
						}
					
						if( Physics.Raycast( new Ray( transform.position, transform.right * (-1f) ), out hit, 10f))
						{
							leftSideDistance = hit.distance;
						}
						
						// Turns toward the side with more room at 200 degrees per second, with
						// ties going right; for example walls at 4 units right and 6 left give a
						// left turn.
						if(rightSideDistance >= leftSideDistance)
						{	
							rotation = new Vector3( 0f, 200f, 0f);
						}
						else
						{
							rotation = new Vector3( 0f, -200f, 0f);
						}
						
						isFacingWall = true;
					}
					
					transform.Rotate( rotation * Time.deltaTime);
				}
				else
				{
					isFacingWall = false;
				}
				
				// Forward motion continues while turning, scaled by frame time so speed is in
				// units per second.
				transform.position += transform.forward * speed * Time.deltaTime;
			}

			if(isMoving)
			{
				GetComponent<Animation>().CrossFade("run");
			}
			else
			{
				GetComponent<Animation>().CrossFade("idle");
			}
		}
	}
}
