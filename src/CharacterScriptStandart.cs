/*
 * Drives a player's footstep sounds, start and end fades, and the move to the end scene. Awake
 * caches the music volumes, builds a 1x1 white texture and scales both joysticks; Start fetches
 * the move curve. Update paces footsteps from the first joystick and advances the timers that
 * OnGUI reads to draw overlays. The flags run in order: start clears after 3.5 seconds, fin is set
 * by entering a trigger tagged "End", and end follows 3.5 seconds after fin.
 */
using UnityEngine;

public class CharacterScriptStandart : MonoBehaviour
{
	public static CharacterScriptStandart instance; 	
	
	//Footstep sound effect stuff
	public AudioSource audiFootsteps;
	public SWJoystick joystick;
	public SWJoystick joyStick2;
	public AudioClip footstep1;
	public AudioClip footstep2;
	public float footstepVolumeMod = 1f;
	private int lastFootstep = 1;
	private float timeBetweenFootsteps = 0.2f;
	private float footstepVolume = 1f;
	/// <summary>
	/// These are the footstep intervals at about zero deflection (1.2 seconds) and full deflection
	/// (0.4 seconds) in Update's formula.
	/// </summary>
	private float minFootstepTime = 1.2f;
	private float maxFootstepTime = 0.4f;
	private Vector2 joystickPositionLastFrame = Vector2.zero;
	private float elapsedTimeSinceLastStep = 0.0f;
	
	//Play zone elements
	private float elapsedEndTime = 0.0f;
	private bool fin = false;
	private bool end = false;
	private bool start = true;
	private float elapsedStartTime = 0.0f;
	
	//Music 
	public AudioSource audio01;
	public AudioSource audio02;
	private float startVolume01;
	private float startVolume02;
	private float elapsedEndFadeoutTime = 0;
	private Texture2D tex;
	
	[HideInInspector]
	public MyFirstPersonController firstPersonController;
	

	public ScreenOverlay scanlinesEffect;

	public AnimationCurve moveCurve;

	void Awake(){
		instance = this;
		startVolume01 = audio01.volume;
		startVolume02 = audio02.volume;
		firstPersonController = gameObject.GetComponent<MyFirstPersonController>();
		firstPersonController.rotationSpeed = new Vector2(GameManager.CurrentRotationSpeedX, GameManager.CurrentRotationSpeedY);
		
		// One white pixel, stretched over the screen and tinted by GUI.color, draws every fade.
		tex = new Texture2D(1, 1);
		tex.SetPixel(0, 0, Color.white);
		tex.Apply();
		
		// Touch zones scale against a 320-pixel reference height, so a 640-pixel screen gives 2;
		// iPad or 4:3 screens use a 768 reference instead.
		float joystickScale = Screen.height/320f;
		if(SystemInfo.deviceModel == "iPad" || Camera.main.aspect == 4/3f){
			joystickScale = Screen.height/768f;
			joystick.touchRect.width = 400f;
			joystick.touchRect.height = 300f;
			joyStick2.touchRect.width = 400f;
			joyStick2.touchRect.height = 300f;
			joystick.ScaleGraphics(0.7f);
			joyStick2.ScaleGraphics(0.7f);
		}
		joystick.ScaleTouchZone(joystickScale);
		joyStick2.ScaleTouchZone(joystickScale);

		

	}
	
	// Use this for initialization
	void Start () {
		
		GetMoveCurve();
		EveryplayListener.instance.scanlinesEffect = scanlinesEffect; 
		EveryplayListener.DeActivateScanlines(EveryplayListener.isRecording() && !EveryplayListener.isPaused());

		ControllSettings.ChangeInGame();
	}

	public void GetMoveCurve()
	{
		GameObject go = GameObject.Find("Curves");
		moveCurve = go.GetComponent<MyCurves>().GetMoveCurve();
	}
	
	// Update is called once per frame
	void Update () {	
		if(!end)
		{		
			Vector2 position = joystick.position;
			// Each axis passes through the curve before it sets footstep pacing and volume.
			position.x = moveCurve.Evaluate(position.x);
			position.y = moveCurve.Evaluate(position.y);
			if(position == Vector2.zero)
				elapsedTimeSinceLastStep = 0f;
			else
			{
				//get time between footsteps
				if(Mathf.Abs(position.y) > Mathf.Abs(position.x))
				{
					if(position.y > 0.0f)
					{
						footstepVolume = position.y;
						// This reduces to 1.2 - 0.8 * y, so y = 1 gives 0.4 seconds and y = 0.5
						// gives 0.8 seconds, with volume equal to y.
						timeBetweenFootsteps = maxFootstepTime +  (minFootstepTime - maxFootstepTime) -
							((minFootstepTime - maxFootstepTime)/ (1.0f))*(position.y);
					}else{
						// Backward steps use 0.8 of the deflection for volume and 0.9 for pacing,
						// so y = -1 gives volume 0.8 and 1.2 - 0.72 = 0.48 seconds.
						footstepVolume = position.y * -1.0f * 0.8f;
						timeBetweenFootsteps = maxFootstepTime +  (minFootstepTime - maxFootstepTime) -
						((minFootstepTime - maxFootstepTime)/ (1.0f))*(position.y * -1.0f * 0.9f);
					}
					
				}else{
					footstepVolume = Mathf.Abs(position.x);
					timeBetweenFootsteps = maxFootstepTime +  (minFootstepTime - maxFootstepTime) -
						((minFootstepTime - maxFootstepTime)/ (1.0f))*(Mathf.Abs(position.x));
				}
				
				// A step sounds at once on the first frame of movement, because the stored raw
				// position was zero the frame before.
				if(elapsedTimeSinceLastStep >= timeBetweenFootsteps || joystickPositionLastFrame == Vector2.zero)
				{
					//play step sound
					if(lastFootstep == 1)
					{
						audiFootsteps.PlayOneShot(footstep1 , footstepVolume * footstepVolumeMod);		
						lastFootstep = 0;											
					}else
					{
						audiFootsteps.PlayOneShot(footstep2 , footstepVolume * footstepVolumeMod);
						lastFootstep = 1;						
					}
					elapsedTimeSinceLastStep = 0.0f;
				}	
				elapsedTimeSinceLastStep += Time.deltaTime;
			}
			//save joystick position for next frame
			joystickPositionLastFrame = joystick.position;
		}
		
		if(fin)
		{
			// The white overlay's alpha is elapsedEndTime / 3, so it is opaque before end is set
			// at 3.5 seconds.
			if (elapsedEndTime >= 3.5f){end = true;}
			elapsedEndTime += Time.deltaTime;
		}
				
		if (start)
		{
			if (elapsedStartTime >= 3.5f)
			{
				start = false;
			}
			elapsedStartTime += Time.deltaTime;
		}
		
		//If end 
		if (end)
		{			
			// After three more seconds, this block runs on each frame until the new level loads.
			if (elapsedEndFadeoutTime >= 3.0f)
			{
				if(EveryplayListener.isRecording() || EveryplayListener.isPaused())
				{
					EveryplayListener.StopRecording();				
				}

				EndScreenLite.winScreen = true;
				GameManager.FlurryLogRotationSpeedSetup();
				if(!GameManager.AdsRemoved)
					SWWrapper.HideBanner();
				Application.LoadLevel("EndSceneLite");
			}	
			
			// Volumes fall linearly to zero over three seconds; a start volume of 0.9 is 0.45 at
			// 1.5 seconds.
			audio01.volume = startVolume01 - ((startVolume01/3f) * elapsedEndFadeoutTime);
			audio02.volume = startVolume02 - ((startVolume02/3f) * elapsedEndFadeoutTime);
			elapsedEndFadeoutTime += Time.deltaTime;		
		}
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		// fin only latches on; nothing here resets it.
		if(other.tag.Equals("End")){
            fin = true;
		}
	}	

	void OnGUI()
	{
		// The screen stays black for 0.5 seconds, then alpha drops by a third each second and
		// reaches zero at 3.5 seconds, when Update clears start.
		if(start && elapsedStartTime >= 0.5f){
			GUI.color = new Color(0, 0, 0, 1-(elapsedStartTime-0.5f)*(1f/3f));
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height ), tex);
		}else if(start){
			GUI.color = new Color(0, 0, 0, 1);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);
		}
		
		if(fin && !end){
			GUI.color = new Color(1, 1, 1, elapsedEndTime*(1f/3f));
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);
		}
		
		if(end){
			GUI.color = new Color(1, 1, 1, 1);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);
		}
	}
}
