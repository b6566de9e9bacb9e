using UnityEngine;
using System.Collections;

/// <summary>
/// Base for behaviours whose coroutines wait only while the game runs.
/// </summary>
public abstract class PausableBehaviour : MonoBehaviour
{
	/// <summary>
	/// Use as yield return MyWaitForSeconds(t): waits t seconds, counting time only while there
	/// is no MazeBuilder.instance or it is not paused.
	/// </summary>
	protected IEnumerator MyWaitForSeconds(float t)
	{
		float elapsed = 0f;
		while(elapsed < t)
		{
			yield return null;
			if((MazeBuilder.instance == null) || (MazeBuilder.instance.pause == false))
			{
				elapsed += Time.deltaTime;
			}
		}
	}
}
