/*
 * A trap on a maze tile that plays a falling-chain animation and sound with a 20% chance when its
 * trigger fires while the player faces it. Ini removes the triggers on walled sides, and a
 * successful Execute removes the rest, so the trap fires at most once.
 */
using UnityEngine;

public class FallingChain : MonoBehaviour {

	public Animation ani;
	public AudioClip sound;
	
	public GameObject trigger_E = null;
	public GameObject trigger_W = null;
	public GameObject trigger_S = null;
	public GameObject trigger_N = null;
	


	public void Ini( MazeTileInfo info)
	{
		
		// Walls map to triggers as left to W, right to E, bottom to N and top to S.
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
	}
	
	public void Execute()
	{
		
		// Dot product of the player's facing and the unit direction to the trap; above zero means
		// the trap lies less than 90 degrees from the player's forward direction.
		float rate = Vector3.Dot(MazeBuilder.instance.characterScript.transform.forward , ( transform.position - MazeBuilder.instance.characterScript.transform.position).normalized);
		
		if(rate > 0f)
		{
			// The int overload excludes the upper bound, so rnd is 0 to 99 and values 0 to 19 give
			// a 20% chance.
			int rnd = Random.Range( 0, 100);
							
			if( rnd < 20)
			{
				ani.Play("idle0");
				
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
