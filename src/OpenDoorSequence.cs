/*
 * Plays the end-of-maze door scene as soon as the object is created, then either finishes the game
 * or sends the player back to the start. The sequence hides the in-game buttons, plays the camera
 * and door animations with sounds, and waits for the camera move to end. With the right door it
 * adds this run's results to stored totals, updates achievements and leaderboards, and loads
 * EndScene. With a wrong door it returns the player to the start paused and shows the buttons
 * again. Either way the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class OpenDoorSequence : MonoBehaviour {
	
	public Animation door;
	public Animation cam;
	
	public AudioClip sound;
	public AudioClip jingle;
	
	private AudioSource jingleSource;
	
	void Awake ()
	{
		// The jingle plays on an AudioSource added here; the door sound is played through the one
		// GetComponent<AudioSource> returns.
		jingleSource = gameObject.AddComponent<AudioSource>();
		jingleSource.loop = false;
		
		StartCoroutine("Sequence");	
	}
	
	public IEnumerator Sequence()
	{	
    	jingleSource.PlayOneShot( jingle, 0.2f);
		
		MazeBuilder.instance.characterScript.flashlightButton.gameObject.SetActive(false);
		MazeBuilder.instance.characterScript.openButton.gameObject.SetActive(false);
		MazeBuilder.instance.characterScript.paintButton.gameObject.SetActive(false);
		MazeBuilder.instance.pauseButton.gameObject.SetActive(false);
		
		cam.Play("DoorEnd_CameraMove");
		door.Play("Door_animated_idle");
		
		yield return new WaitForSeconds(0.5f);
		
		GetComponent<AudioSource>().clip = sound;
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().volume = 0.3f;
		GetComponent<AudioSource>().Play();

		door.Play("Door_animated_open");
		
		// This wait starts after the 0.5-second pause, so the branch below runs about 0.5 seconds
		// after the camera clip's length has passed.
		yield return new WaitForSeconds(cam.GetClip("DoorEnd_CameraMove").length);
		
		yield return new WaitForEndOfFrame();
		
		if(MazeBuilder.instance.rightDoorFound)
		{
			// Totals in SWPlayerPrefs are read and rewritten, so each win adds this run's
			// doorsOpened to the stored sum.
			int doorsOpenedTotal = SWPlayerPrefs.GetInt("DoorsOpened",0);
			SWPlayerPrefs.SetInt("DoorsOpened", doorsOpenedTotal + MazeBuilder.instance.doorsOpened);
			
			MazeBuilder.instance.AddTimeInMazeToStats();
						
			
			int playCount = SWPlayerPrefs.GetInt("gamePlayCountUntilRate",0);
			SWPlayerPrefs.SetInt("gamePlayCountUntilRate", playCount + 1);
			
			MazeBuilder.instance.UnlockAchievements(true);
			GameCenterManager.UpdateSpawnsKilledTotalLeaderboard();
			GameCenterManager.SubmitScoreSpawnsKilledGameLeaderboard(MazeBuilder.bugsKilled);			
			
			int winCount = SWPlayerPrefs.GetInt("WinCount",0);
			SWPlayerPrefs.SetInt("WinCount", winCount + 1);
			
			// Results are copied to EndScreenLite before CleanUplevel runs and EndScene loads.
			EndScreenLite.doorsOpened = MazeBuilder.instance.doorsOpened;
			EndScreenLite.timeInMaze = MazeBuilder.instance.timeInMaze;
			
			MazeBuilder.instance.CleanUplevel();
			Application.LoadLevel("EndScene");
		}
		else
		{
			// Wrong door: the player returns to the start, the game is paused, and the buttons
			// hidden at the start of the sequence come back.
			MazeBuilder.instance.SetPlayerPositionAtStart();
			MazeBuilder.instance.Pause();
			
			MazeBuilder.instance.characterScript.flashlightButton.gameObject.active = true;
			MazeBuilder.instance.characterScript.openButton.gameObject.active = true;
			MazeBuilder.instance.characterScript.paintButton.gameObject.active = true;
			MazeBuilder.instance.pauseButton.gameObject.active = true;
		}
		
		Destroy(gameObject);
	}
}
