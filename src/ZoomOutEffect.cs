/*
 * Widens the camera's field of view linearly from standartFieldOfView to maxFieldOfView over
 * zoomTime while a sound plays. It then starts the heartbeat, snaps the view back after 0.1 s, and
 * destroys itself once the sound stops.
 */
using UnityEngine;
using System.Collections;

public class ZoomOutEffect : PausableBehaviour
{
	public Camera cam;
	public float standartFieldOfView = 60.0f;
	public float maxFieldOfView = 130.0f;
	public float zoomTime = 3.0f;
	private float elapsedZoomTime;
	private bool zoomDone;
	private Texture2D tex;
	public AudioClip sound;

	void Awake ()
	{
		transform.parent = MazeBuilder.instance.characterScript.transform;
		transform.position = MazeBuilder.instance.characterScript.transform.position;
	}
	
	void Start()
	{
		tex = new Texture2D(1,1);
		tex.SetPixel(0, 0, Color.black);
		tex.Apply();
		
		if (cam == null) {
			cam = Camera.main;
		}
		
		GetComponent<AudioSource>().clip = sound;
		GetComponent<AudioSource>().Play();
	}
	
	void Update ()
	{
		if (!zoomDone)
		{
			elapsedZoomTime += Time.deltaTime;
			// With the defaults the view widens by 70/3 ≈ 23.3 degrees per second, e.g. 1.5 s in
			// gives 60 + 35 = 95.
			cam.fieldOfView = standartFieldOfView + ((maxFieldOfView - standartFieldOfView)/zoomTime)*elapsedZoomTime;
			
			if (elapsedZoomTime >= zoomTime)
			{
				zoomDone = true;
				StartCoroutine("End");
			}
		}
	}

	private IEnumerator End()
	{
		MazeBuilder.instance.characterScript.PlayHeartbeatSound();
		yield return MyWaitForSeconds(0.1f);
		cam.fieldOfView = standartFieldOfView;
		
		// Waiting frame by frame keeps the object alive until its AudioSource finishes, so the
		// sound isn't cut off by Destroy.
		while (GetComponent<AudioSource>().isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		
		Destroy(gameObject);
	}
}
