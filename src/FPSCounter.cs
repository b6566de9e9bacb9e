/*
 * Shows each frame's rounded 1 / deltaTime as an "FPS" label at the bottom-left.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	private int fps;
	
	void Update ()
	{
		fps = (int) Mathf.Round(1f / Time.deltaTime);
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(0, Screen.height - 30, 100, 30), "FPS " + fps);
	}
}
