/*
 * Plays a one-shot sound at a random horizontal offset from the player, up to maxDistance on each
 * axis, and destroys itself when playback stops.
 */
using UnityEngine;

public class ShockSoundEffect : MonoBehaviour
{
	public AudioClip sound;
	public float volume = 1.0f;
	public float maxDistance = 20.0f;
	
	void Awake ()
	{
		// With the default 20, the sound source lands somewhere in a 40 by 40 square centred on
		// the player.
		transform.position = MazeBuilder.instance.characterScript.transform.position + new Vector3(Random.Range(-maxDistance, maxDistance), 0.0f, Random.Range(-maxDistance, maxDistance));
		GetComponent<AudioSource>().volume = volume;
		GetComponent<AudioSource>().clip = sound;
		GetComponent<AudioSource>().Play();
	}
	
	void Update()
	{
		if (!GetComponent<AudioSource>().isPlaying)
		{
			Destroy(gameObject);
		}
	}
}
