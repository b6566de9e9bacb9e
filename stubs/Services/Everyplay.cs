// Stand-in for the Everyplay screen recording service: it keeps the recording and paused state,
// raises RecordingStarted (on the next frame, as the service calls back later) and
// RecordingStopped, and records every call in Calls. Nothing is recorded or shown.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Everyplay
{
	public static readonly Everyplay SharedInstance = new Everyplay();
	public static readonly List<string> Calls = new List<string>();

	public static event Action RecordingStarted;
	public static event Action RecordingStopped;

	// Recording is always ready here, so each new handler is told so at once and none need be kept.
	public static event Action<bool> ReadyForRecording
	{
		add { value(true); }
		remove { }
	}

	// Runs the callback a frame later; kept across scene loads.
	static MonoBehaviour caller;

	bool recording;
	bool paused;

	public bool IsRecording()
	{
		return recording;
	}

	public bool IsPaused()
	{
		return paused;
	}

	public static bool IsRecordingSupported()
	{
		return true;
	}

	public static void StartRecording()
	{
		Record("StartRecording");
		SharedInstance.recording = true;
		SharedInstance.paused = false;
		if(caller == null)
		{
			GameObject go = new GameObject("Everyplay");
			UnityEngine.Object.DontDestroyOnLoad(go);
			caller = go.AddComponent<EveryplayCaller>();
		}
		caller.StartCoroutine(RaiseRecordingStarted());
	}

	static IEnumerator RaiseRecordingStarted()
	{
		yield return null;
		if(RecordingStarted != null)
			RecordingStarted();
	}

	public static void StopRecording()
	{
		Record("StopRecording");
		SharedInstance.recording = false;
		SharedInstance.paused = false;
		if(RecordingStopped != null)
			RecordingStopped();
	}

	public static void PauseRecording()
	{
		Record("PauseRecording");
		if(SharedInstance.recording)
			SharedInstance.paused = true;
	}

	public static void ResumeRecording()
	{
		Record("ResumeRecording");
		SharedInstance.paused = false;
	}

	public static void Show()
	{
		Record("Show");
	}

	public static void SetMetadata(string key, object value)
	{
		Record("SetMetadata " + key + "=" + value);
	}

	public static void PlayLastRecording()
	{
		Record("PlayLastRecording");
	}

	static void Record(string call)
	{
		Calls.Add(call);
		Debug.Log("Everyplay: " + call);
	}
}

internal class EveryplayCaller : MonoBehaviour
{
}
