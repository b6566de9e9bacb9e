/*
 * A grid trap on a maze tile: when a trigger fires while the player faces it, there is a 20%
 * chance that four arms grab in turn with a sound. Ini removes the triggers on walled sides, and a
 * successful Execute removes the rest, so the grab happens at most once.
 */
using UnityEngine;
using System.Collections;

public class Grid : MonoBehaviour {
	
	public AudioClip sound;
	
	public GameObject trigger_E = null;
	public GameObject trigger_W = null;
	public GameObject trigger_S = null;
	public GameObject trigger_N = null;
	
	
	public Animation arm1;
	public Animation arm2;
	public Animation arm3;
	public Animation arm4;
	

	public void Ini( MazeTileInfo info)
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
	}
	
	public void Execute()
	{
		
		// Positive when the trap is less than 90 degrees from the player's forward direction.
		float rate = Vector3.Dot(MazeBuilder.instance.characterScript.transform.forward , ( transform.position - MazeBuilder.instance.characterScript.transform.position).normalized);
		
		if(rate > 0f)
		{
			int rnd = Random.Range( 0, 100);
							
			// Random.Range(0, 100) yields 0 to 99, so values below 20 give a 20% chance.
			if( rnd < 20)
			{
				// Started by name, so the string must match the coroutine method below.
				StartCoroutine("_Execute");
				
				DeleteTriggers();
				
				GetComponent<AudioSource>().clip = sound;
				GetComponent<AudioSource>().Play();
			}			
		}	
	}
	
	/// <summary>
	/// Arms start 0.7 seconds apart, alternating grab1 and grab2, so the fourth begins 2.1 seconds
	/// after the first.
	/// </summary>
	public IEnumerator _Execute()
	{
		arm1.Play("grab1");
		
		yield return new WaitForSeconds(0.7f);
		
		arm2.Play("grab2");
		
		yield return new WaitForSeconds(0.7f);
		
		arm3.Play("grab1");
		
		yield return new WaitForSeconds(0.7f);
		
		arm4.Play("grab2");	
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
