/*
 * A sword trap on a maze tile: Ini removes triggers on walled sides and sets the sword's rotation,
 * and Execute, when the player faces the trap, has a 20% chance to swing the sword with a sound. A
 * successful swing removes all remaining triggers, so it happens at most once.
 */
using UnityEngine;

public class Swords : MonoBehaviour {

	public AudioClip sound;
	
	public GameObject trigger_E = null;
	public GameObject trigger_W = null;
	public GameObject trigger_S = null;
	public GameObject trigger_N = null;
	
	public GameObject sword = null;

	public void Ini( MazeTileInfo info, Vector3 rot)
	{
		
		if(info.wallLeft)
		{
			Destroy(trigger_W);
		}
		
		if(info.wallRight)
		{
			Destroy(trigger_E);
		}
		
		if(info.wallBottom)
		{
			Destroy(trigger_N);
		}
		
		if(info.wallTop)
		{
			Destroy(trigger_S);
		}
		
		// The given Euler angles replace the sword's world rotation.
		sword.transform.rotation = Quaternion.Euler(rot);
	}
	
	public void Execute()
	{
		
		// Positive when the trap is less than 90 degrees from the player's forward direction.
		float rate = Vector3.Dot(MazeBuilder.instance.characterScript.transform.forward , ( transform.position - MazeBuilder.instance.characterScript.transform.position).normalized);
		
		if(rate > 0f)
		{
			int rnd = Random.Range( 0, 100);
							
			// Random.Range(0, 100) gives 0 to 99, so values below 20 trigger 20% of the time.
			if( rnd < 20)
			{
				sword.GetComponent<Animation>().Play("idle0");
				
				DeleteTriggers();
				
				GetComponent<AudioSource>().clip = sound;
				GetComponent<AudioSource>().Play();
			}			
		}		
	}
	
	public void DeleteTriggers()
	{
		if(trigger_E != null)
		{
			Destroy(trigger_E);
		}
		
		if(trigger_W != null)
		{
			Destroy(trigger_W);
		}
		
		if(trigger_S != null)
		{
			Destroy(trigger_S);
		}
		
		if(trigger_N != null)
		{
			Destroy(trigger_N);
		}
	}
}
