/*
 * Drives one maze door: opening and closing it with an animation chosen by which side the opener
 * stands on, shaking it when punched, and destroying it for good. isOpen and opendOut carry state
 * between calls, so a close plays the mirror of the preceding open animation.
 */
using UnityEngine;

public class Door_Room_Script : MonoBehaviour {

	public MazeTileInfo info;
	
	public bool isOpen = false;
	
	public bool opendOut = false;
		
	public AudioClip sound;
	public AudioClip soundClose;
	public AudioClip punchSound;
	public AudioClip destroySound;
		
	public ParticleSystem particleSystem;
	public ParticleSystem particleSystem2;
	public ParticleSystem particleSystem3;	
	
	public GameObject door;
	public GameObject Trigger;
	
	void Awake() 
	{
		// Unity culls meshes by their bounds, so both meshes get a fixed 10-unit cube centred on
		// their origin.
		Bounds b = new Bounds( new Vector3( 0f, 0f, 0f), new Vector3( 10f, 10f, 10f));
		
		gameObject.GetComponent<MeshFilter>().mesh.bounds = b;
		door.GetComponent<MeshFilter>().mesh.bounds = b;	
	}
	
	public void OpenClose(bool byPlayer = true, bool shock = false)
	{
		
		
		// Calls arriving while any animation on this object is still playing are ignored, so a
		// door cannot be toggled mid-swing.
		if(!GetComponent<Animation>().isPlaying)
		{
			if( !isOpen)
			{
				Vector2 pos = Vector2.zero;
				
				if(byPlayer == true)
				{
					pos = MazeBuilder.instance.GetPlayerPositionInMaze();
				}
				else
				{
					// Door opened by the enemy rather than the player; its maze cell comes from
					// MazeBuilder.enemyPos.
					pos = MazeBuilder.instance.enemyPos;	
				}
				
				
				// Positions are truncated to ints before comparing with the door's tile; if the
				// opener stands in the door's own cell, the door swings outward, otherwise inward.
				if(info.x == (int)pos.x && info.y == (int)pos.y)
				{
					GetComponent<Animation>().Play("OpenDoor_out");
											
					opendOut = true;
				}
				else
				{
					GetComponent<Animation>().Play("OpenDoor_in");
					
					opendOut = false;
				}
			
				GetComponent<AudioSource>().volume =0.2f;
				GetComponent<AudioSource>().loop = false;
				GetComponent<AudioSource>().clip = sound;
				GetComponent<AudioSource>().Play();
				
				isOpen = true;
			}
			else 
			{
				// Only closings by the player that are not shocks add to the closed-door count.
				if(byPlayer && !shock)
				{
					MazeBuilder.instance.closedDoors++;
				}
				
				isOpen = false;
			
				if(opendOut == true)
				{
					GetComponent<Animation>().Play("CloseDoor_out");
				}
				else
				{
					GetComponent<Animation>().Play("CloseDoor_in");
				}
				
				GetComponent<AudioSource>().volume = 0.2f;
				GetComponent<AudioSource>().loop = false;
				GetComponent<AudioSource>().clip = soundClose;
				GetComponent<AudioSource>().Play();
			}
		}
	}
	
	public void PunchAgainstDoor()
	{
		// A door that is open, or already destroyed, does not react to punches.
		if(!isOpen)
		{
			GetComponent<Animation>().Play("ShakeDoor");
		
			GetComponent<AudioSource>().volume = 1f;
			GetComponent<AudioSource>().clip = punchSound;
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().Play();
			
			particleSystem.Play();
		}
	}
	
	public void DestroyDoor()
	{
		if(!isOpen)
		{
			// Setting isOpen makes repeated calls do nothing and stops PunchAgainstDoor from
			// reacting.
			isOpen = true;
			
			// Clearing the tag stops tag-based lookups from finding this door again.
			gameObject.tag = "Untagged";
			
			Destroy(Trigger);
			door.gameObject.SetActive(false);
			
			particleSystem.Play();
			particleSystem2.Play();
			particleSystem3.Play();
			
			
			GetComponent<AudioSource>().volume = 1f;
			GetComponent<AudioSource>().clip = destroySound;
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().Play();
		}
		
	}

}
