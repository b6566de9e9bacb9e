using UnityEngine;

public class LoadingScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// This loads whatever nextLevelToLoad holds, which is "Maze" unless something changed it.
		Application.LoadLevel(GameManager.nextLevelToLoad);
		
	}
}
