/*
 * Places a moving object half a unit above the player, facing the player's way. It is shifted one
 * unit left when the x component of GetWallDistanceLeftRight exceeds y, and right otherwise. It
 * starts the heartbeat and a one-shot sound, then travels forward at 6 units per second.
 */
using UnityEngine;

public class ShockShadow : MonoBehaviour
{

	public AudioClip sound;
	private float elapsedTime;
	
	public float volume = 1f;
	
	void Start ()
	{
		transform.position = MazeBuilder.instance.characterScript.transform.position + new Vector3(0.0f, 0.5f, 0.0f);
		transform.rotation = MazeBuilder.instance.characterScript.transform.rotation;
		
		Vector2 wallDist = MazeBuilder.instance.characterScript.GetWallDistanceLeftRight();
		if (wallDist.x > wallDist.y)
		{
			transform.position = transform.position - transform.right;
		}
		else
		{
			transform.position = transform.position + transform.right;
		}
		
		MazeBuilder.instance.characterScript.PlayHeartbeatSound();
		
		this.GetComponent<AudioSource>().clip = sound;
		this.GetComponent<AudioSource>().volume = volume;
		this.GetComponent<AudioSource>().loop = false;
		this.GetComponent<AudioSource>().Play();
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Translate(Vector3.forward * 6.0f * Time.deltaTime);
		elapsedTime += Time.deltaTime;
		
		// Removal needs both at least 4 s of travel and the sound having stopped.
		if (elapsedTime >= 4.0f && !this.GetComponent<AudioSource>().isPlaying)
		{
			Destroy(gameObject);
		}
	}
}
