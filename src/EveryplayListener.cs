/*
 * Keeps one long-lived listener for the Everyplay recorder and wraps its start, stop, pause and
 * resume calls behind static methods. Everyplay's ReadyForRecording event sets readyForRecording,
 * and every control wrapper does nothing until that is true. Each control call also updates the
 * local state flags and switches the scanline screen effect on while recording runs and off when
 * it pauses or stops. The static wrappers dereference instance, so they need a surviving listener
 * in the scene.
 */
using UnityEngine;

public class EveryplayListener : MonoBehaviour {
	
	public static EveryplayListener instance;
	
	public bool recording;
	public bool recordingDone;
	public bool recordingPaused;
	public bool readyForRecording;
	
	public ScreenOverlay scanlinesEffect = null;
	
	void Awake() {
		// Survives scene loads; if another copy already exists, this new game object is destroyed
		// whole.
		DontDestroyOnLoad(this);
		if (FindObjectsOfType(GetType()).Length > 1) {
			Destroy(gameObject);
		}
		else if ( instance == null)
		{
			instance = this;
		}
		else {
			Destroy(this);
		}
	}
	
	void Start()
	{
		// Handlers are added only when a singleton is set, and OnDestroy removes them under the
		// same condition.
		if(instance != null)
		{
			
			Everyplay.ReadyForRecording += OnReadyForRecording;
			Everyplay.RecordingStarted += RecordingStartedDelegate;
			Everyplay.RecordingStopped += RecordingStoppedDelegate;
			
		}
	}
	
	void OnDestroy()
	{
		if(instance != null)
		{
			Everyplay.ReadyForRecording -= OnReadyForRecording;
			Everyplay.RecordingStarted -= RecordingStartedDelegate;
			Everyplay.RecordingStopped -= RecordingStoppedDelegate;	
		}
	}
	
	public static bool IsRecordingSupported()
	{
		return Everyplay.IsRecordingSupported();
	}

	/// <summary>
	/// The argument is passed straight to the effect's enabled flag, so true turns the scanlines on
	/// despite the name.
	/// </summary>
	public static void DeActivateScanlines(bool activate)
	{
		if(instance.scanlinesEffect != null)
		{
			instance.scanlinesEffect.enabled = activate;
		}
	}

	public static void StopRecording()
	{
		if(instance.readyForRecording)
		{
			SWDebug.Log("StopRecording");
						
			instance.recording = false;
			instance.recordingDone = true;
			instance.recordingPaused = false;
			Everyplay.StopRecording();	
			
			DeActivateScanlines(false);	
		}
	}
	
	public static void PauseRecording()
	{
		if(instance.readyForRecording)
		{
			SWDebug.Log("PauseRecording");
			
			instance.recordingPaused = true;
			Everyplay.PauseRecording();
			
			DeActivateScanlines(false);
		}
	}
	
	public static void ResumeRecording()
	{
		if(instance.readyForRecording)
		{
			SWDebug.Log("ResumeRecording");
			
			instance.recordingPaused = false;
			Everyplay.ResumeRecording();
			
			DeActivateScanlines(true);
		}
	}
	
	public static void StartRecording()
	{
		if(instance.readyForRecording)
		{
			SWDebug.Log("StartRecording");
						
			instance.recording = true;
			instance.recordingDone = false;
			instance.recordingPaused = false;
			Everyplay.StartRecording();
			
			DeActivateScanlines(true);
		}
	}   
	
	public static bool isRecording()
	{
		// With no Everyplay shared instance these report false rather than failing.
		if(Everyplay.SharedInstance != null)
		{
			return Everyplay.SharedInstance.IsRecording();
		}
		
		return false;
	}
	
	public static bool isPaused()
	{
		if(Everyplay.SharedInstance != null)
		{
			return Everyplay.SharedInstance.IsPaused();
		}
		
		return false;
	}

	
	public void RecordingStartedDelegate()
	{
		Debug.Log("Recording was started");
		
		// A recording that starts while GameManager.forcePause is set is paused straight away, and
		// the flag is cleared so this happens only once.
		if(GameManager.forcePause)
		{
			PauseRecording();
			GameManager.forcePause = false;
		}
	}
	
	public void RecordingStoppedDelegate()
	{
		Debug.Log("Recording ended");
		
	}
	
	public void ThumbnailReadyAtFilePathDelegate(string path)
	{
		Debug.Log("Thumbnail ready: "+ path);
	}
	
	public void OnReadyForRecording(bool ready)
	{
	   
		SWDebug.Log("EveryPlay: On Ready For Recording:"+ready);
		// Every start, stop, pause and resume call checks this flag.
		readyForRecording = ready;	
	}
}
