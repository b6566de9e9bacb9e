/*
 * Drives the in-game recording toggle and a shutter animation around it. Awake wires the record
 * button to StartStopRecording by method name and builds a separate audio source and a 1x1 black
 * texture. Start syncs the button with the current Everyplay state. Toggling either runs
 * CameraOFF, which animates closing bars and then pauses recording, or starts or resumes recording
 * and runs CameraON, which animates opening bars. Both coroutines write the shared progress _t and
 * the camerIsAnimated and cameraOn flags, which OnGUI reads on each GUI pass to size the black
 * bars.
 */
using UnityEngine;
using System.Collections;

public class EveryPlayAddition : PausableBehaviour
{
    bool recording = false;
    bool recordingDone = false;
    bool recordingPaused = false;
    public UIStateToggleBtn recButton;
    public static EveryPlayAddition instance;
    public bool camerIsAnimated = false;
    private Texture2D tex;

    public AudioClip camOnSound;
    public AudioClip camOffSound;

    AudioSource camSource;

    private float volume = 0.02f;

    /// <summary>
    /// Shutter progress from 0 to 1, written by the camera coroutines and read by OnGUI to size the
    /// bars; each animation resets it to 0 when it ends.
    /// </summary>
    public float _t = 0;

    public bool cameraOn = false;
		
		void Awake(){
			GameObject camSourceGameObject = new GameObject("CameraAudioSource");
	     		 		camSource = camSourceGameObject.AddComponent<AudioSource>();
				camSource.volume=volume;
				camSource.loop = false;
				camSource.playOnAwake = false;
			tex = new Texture2D(1, 1);
		    tex.SetPixel(0, 0, Color.black);
		    tex.Apply();
			EveryPlayAddition.instance = this;	
			// The button calls back by method name, so renaming StartStopRecording breaks the
			// wiring.
			recButton.scriptWithMethodToInvoke=this;
			recButton.methodToInvoke = "StartStopRecording";
		}
		
	    void Start()
		{
            // Only an active, unpaused recording counts as on; a paused recording shows Off and
            // has scanlines re-enabled.
            if (EveryplayListener.isRecording() && !EveryplayListener.isPaused())
            {
                recButton.SetToggleState("On");
                EveryplayListener.DeActivateScanlines(true);
            }
            else
            {
                recButton.SetToggleState("Off");
                EveryplayListener.DeActivateScanlines(false);
            }

            recButton.gameObject.SetActive(EveryplayListener.IsRecordingSupported());
		}
		
		public void StartStopRecording()
		{

            SWDebug.Log("StartStop");
            // An active, unpaused recording is switched off; every other state goes to the else
            // branch, where a paused recording is resumed rather than started again.
            if (EveryplayListener.isRecording() && !EveryplayListener.isPaused())
            {
                StartCoroutine("CameraOFF");
                
            }
            else if (!EveryplayListener.isRecording() || EveryplayListener.isPaused())
            {
                if (EveryplayListener.isRecording() && EveryplayListener.isPaused())
                {
                    EveryplayListener.ResumeRecording();
                }
                else
                {
                    EveryplayListener.StartRecording();
                }
                StartCoroutine("CameraON");
            }
		}


        public IEnumerator CameraOFF()
        {
            camSource.clip = camOffSound;
            camSource.Play();
            instance.camerIsAnimated = true;
            // Sets the button to state 2 and disables it until the animation has finished.
            recButton.SetToggleState(2);
            recButton.controlIsEnabled = false;
            float t = 0.3f;
            float eT = 0f;
            _t = 0;
            // Progress advances by fixedDeltaTime per fixed step and stands still while the maze
            // is paused; with a 0.02 s step, _t reaches about 1 after 15 steps, and the clamp
            // holds it at 1 once eT overshoots 0.3.
            while (eT <= t)
            {
                if (MazeBuilder.instance == null || !MazeBuilder.instance.pause)
                {
                    eT += Time.fixedDeltaTime;
                    _t = (1f / t) * eT;
                    if (_t > 1)
                    {
                        _t = 1;
                    }
                }

				camerIsAnimated=true;
                yield return new WaitForFixedUpdate();
            }
            // Two end-of-frame waits let the fully closed bars render before recording is paused.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            EveryplayListener.PauseRecording();

            instance.camerIsAnimated = false;
            cameraOn = false;
            _t = 0;
            recButton.controlIsEnabled = true;
            recButton.SetToggleState("Off");
        }

        /// <summary>
        /// Sets cameraOn first so OnGUI draws opening bars; it ends with cameraOn cleared and
        /// camerIsAnimated false, which stops OnGUI drawing anything.
        /// </summary>
        public IEnumerator CameraON()
        {
            camSource.clip = camOnSound;
            camSource.Play();
            cameraOn = true;
            instance.camerIsAnimated = true;
            float t = 0.3f;
            float eT = 0f;
            _t = 0;
            while (eT <= t)
            {
                if (MazeBuilder.instance == null || !MazeBuilder.instance.pause)
                {
                    eT += Time.fixedDeltaTime;
                    _t = (1f / t) * eT;
                    if (_t > 1)
                    {
                        _t = 1;
                    }
                }


                camerIsAnimated = true;
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();


            instance.camerIsAnimated = false;
            cameraOn = false;
            _t = 0;
        }

        void OnGUI()
        {
            if (MazeBuilder.instance == null || !MazeBuilder.instance.pause)
            {
                // Closing: each bar grows toward half the screen as _t rises; on a 1000-pixel-high
                // screen with _t 0.5, the top bar covers 0 to 250 and the bottom bar 750 to 1000.
                if (camerIsAnimated && !cameraOn)
                {
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, (Screen.height / 2f) * (_t)), tex);
                    GUI.DrawTexture(new Rect(0, (Screen.height / 2f) + (Screen.height / 2f) * (1f - _t), Screen.width, (Screen.height / 2f) * (_t)), tex);

                }
                else if (camerIsAnimated && cameraOn)
                {
                    // Opening is the inverse: the bars shrink from half the screen each toward the
                    // edges, so _t 0 is fully black and _t 1 is clear.
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, (Screen.height / 2f) * (1f - _t)), tex);
                    GUI.DrawTexture(new Rect(0, (Screen.height / 2f) + (Screen.height / 2f) * (_t), Screen.width, (Screen.height / 2f) * (1f - _t)), tex);
                }
            }
        }

}
