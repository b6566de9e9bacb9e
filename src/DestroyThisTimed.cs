using UnityEngine;

public class DestroyThisTimed : MonoBehaviour {

	/// <summary>
	/// Defines how this component should be destroyed after a
	/// timer has run out.
	/// </summary>
	public enum DestructionMode	{
		GAMEOBJECT,
		COMPONENT
	}
	
	public DestructionMode mode;
	public MonoBehaviour component;
	public float time = 5f;
	
	private float elapsedT = 0f;
	
	void Update () 
	{			
		// With no MazeBuilder instance the timer still runs; it only halts while the game is
		// paused.
		if((MazeBuilder.instance==null) || (MazeBuilder.instance.pause==false))
		{
			elapsedT += Time.deltaTime;
			
			if(elapsedT >= time) {
				if (mode == DestructionMode.GAMEOBJECT) 
					Destroy(gameObject);
				else if (mode == DestructionMode.COMPONENT) {
					if (component != null)
						Destroy(component);
					// This timer is removed too, so the destruction happens only once.
					Destroy(this);
				}
				
			}
		}
	}
}
