/*
 * Runs the player character in the maze: sound, flashlight, health, painting, doors, scare effects
 * and the optional bat attack. Awake builds the drone audio source, chooses vertex-lit or deferred
 * rendering, scales the touch controls, binds UI buttons to methods by name and switches the
 * flashlight on silently. Each unpaused frame, Update drives the ambient light, health and blood
 * overlays, drone volume, scare timer, button states, hearability, a once-per-second flashlight
 * energy tick, low-energy flicker and footsteps. The flag flashlightOn links TriggerFlashlight,
 * the energy tick, the drone ramp and the scare effects. After game over, Update only turns the
 * camera toward the enemy's head, unless the game was won.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterScript : PausableBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened character.
    /// </summary>
    public static CharacterScript instance;

    public AudioSource audiFootsteps;
    public AudioSource audioBreath;
    public AudioSource audioHeart;
    public SWJoystick joystick;

    public SWJoystick joyStick2;

    public AudioClip footstep1;
    public AudioClip footstep2;
    public AudioClip breathing;
    public AudioClip heartbeat;
    public AudioClip flashlight_click;
    public AudioClip paintSound;
    public AudioClip flashlightOffDrone;
    public AudioClip screamDie;
    public AudioClip scream;

    float elapsedTimeSinceLastStep = 0;
    bool breath = false;

    public Light flashlight;
    public Light standartLight;
    public UIStateToggleBtn flashlightButton;
    public Healthbar flashlightBar;
    /// <summary>
    /// Adds up frame time until a full second has passed; the flashlight energy step in Update runs
    /// once per second of play.
    /// </summary>
    float elapsedFlashlightUpdateTime = 0;
    /// <summary>
    /// Set when drained energy forced the flashlight off; cleared once recharging lifts energy back
    /// above minFlashlightEnergieToTurnOn.
    /// </summary>
    bool flashlightOffByEnergieLevel = false;

    public SimpleSprite ear;
    public SimpleSprite black;
    public Transform compass;
    public bool inAlcove = false;
    public bool inDoorTrigger = false;
    public Transform cameraTransform;

    public UIButton openButton;
    public UIButton paintButton;
    public Door lastDoor;
    /// <summary>
    /// Set only when CheckForWall hits a collider tagged Wall and kept when later rays miss. Paint
    /// can still run on it only while Update leaves the paint button enabled.
    /// </summary>
    public RaycastHit lastWallHit;
    public LayerMask paintLayerMask;
    public LayerMask lightRangeLayerMask;
    public GameObject cross;

    float elapsedFlickerTime;

    public GameObject shock_zoomout;
    public GameObject shock_noise;
    public GameObject shock_shadow;
    public GameObject shock_bloodywalls;
    public GameObject shock_silhouettes;
    public GameObject[] shockSoundEffects;
    /// <summary>
    /// Holds the spawned scare effect. While it exists the scare timer does not advance. Once the
    /// object is destroyed, Unity's null comparison lets the timer run again.
    /// </summary>
    GameObject currentShockEffect;

    public float elapsedTimeSinceLastShockEffect = 0;
    /// <summary>
    /// Seconds the flashlight has been off, capped by the drone ramp at timeTilMaxDroneVolume; the
    /// scare roll on switching on reads it before it is reset.
    /// </summary>
    float elapsedTime_flashlightOff = 0;

    /// <summary>
    /// Time spent growing the ambient light since the flashlight went off, capped at
    /// timeUntilMaxLightRange.
    /// </summary>
    float elapsedTimeUntilMaxLightRange = 0;

    /// <summary>
    /// Seconds since the last hit; health regenerates only after it reaches noRegenerationTime.
    /// </summary>
    float elapsedNoRegenerationTime = 0;

    public SimpleSprite blood1;
    public SimpleSprite blood2;

    /// <summary>
    /// Room door currently under the crosshair. CheckForDoor keeps it and lastDoor mutually
    /// exclusive, so OpenDoor acts on only one of them.
    /// </summary>
    Door_Room_Script door_room = null;

    public GUITexture flashlightCookie;

    public GameObject OpenDoorSequence;

    public MyScreenPlacement openDoorButtonPlacement;
    public MyScreenPlacement paintButtonPlacement;

    AudioSource droneSource;

    public ScreenOverlay scanlinesEffect;

    [HideInInspector]
    public MyFirstPersonController firstPersonController;

    public AnimationCurve moveCurve;

    #region BugMode

    public UIButton punshButton;

    public GameObject baseballbat;
    public GameObject baseballCam;
    public Light baseballbatLight;
    public AudioClip baseballSwing;
    public AudioClip baseballHitWall;
    public bool isScreaming = false;

    #endregion

    public float footstepVolumeMod = 1f;
    /// <summary>
    /// Alternates between 1 and 0 so footstep1 and footstep2 play in turn.
    /// </summary>
    int lastFootstep = 1;
    float timeBetweenFootsteps = 0.2f;
    float footstepVolume = 1f;
    /// <summary>
    /// Despite the names, minFootstepTime is the longest gap (slow stick) and maxFootstepTime the
    /// shortest gap (full stick).
    /// </summary>
    float minFootstepTime = 1.2f;
    float maxFootstepTime = 0.4f;
    /// <summary>
    /// Raw, uncurved stick position of the previous frame; a zero here makes the first step of a
    /// new movement sound at once.
    /// </summary>
    Vector2 joystickPositionLastFrame = Vector2.zero;

    float energie = 100f;
    float energieLosePerSecond = 15f;
    float energieRegenerationPerSecond = 20f;

    public float flashlightEnergie = 100f;
    /// <summary>
    /// At or below this level the bar turns dark red and the lit flashlight flickers; recharging
    /// must rise strictly above it before the button works again.
    /// </summary>
    float minFlashlightEnergieToTurnOn = 20f;
    float flashlightEnergieLosPerSecond = 1f;
    /// <summary>
    /// Both rates are applied in whole one-second steps, not per frame.
    /// </summary>
    float flashlightEnergieRegenerationPerSecond = 5f;
    public bool flashlightOn = true;
    public bool isHearable = true;
    /// <summary>
    /// Random interval between flicker toggles, re-rolled after each toggle.
    /// </summary>
    float flickerTime = 0.1f;

    /// <summary>
    /// Re-rolled to between 30 and 120 seconds each time a scare effect starts.
    /// </summary>
    public float minTimeUntilNextShockEffect = 30f;
    /// <summary>
    /// Seconds of darkness for the drone to rise from silent to full volume.
    /// </summary>
    float timeTilMaxDroneVolume = 20f;

    public float minLightRange = 1f;
    public float maxLightRange = 7f;
    float currentLightRange = 1f;
    /// <summary>
    /// Seconds for the ambient light to grow from minLightRange to maxLightRange once the
    /// flashlight is off.
    /// </summary>
    public float timeUntilMaxLightRange = 5f;

    public float lifepoints = 100f;
    public float lifepointRegenerationPerSecond = 5f;
    public float noRegenerationTime = 3f;

    bool usePixelLights = true;

    public int startPaintingCount = 20;
    /// <summary>
    /// Reset to startPaintingCount in Awake; decremented by Paint.
    /// </summary>
    public int paintingCount = 20;

    public LayerMask punshLayermask = default(LayerMask);

    /// <summary>
    /// Swings only when the bat animation is in walk or idle, so a swing in progress cannot be
    /// restarted. Random.Range(1, 6) picks clip s1 to s5, and idle is queued after it. A 3-unit ray
    /// from the screen centre hits a Bug for 51 damage, or plays the wall sound on any other hit; a
    /// miss plays only the swing sound.
    /// </summary>
    public void Punsh()
    {
        if (baseballbat.GetComponent<Animation>().IsPlaying("walk") || baseballbat.GetComponent<Animation>().IsPlaying("idle"))
        {
            if (!MazeBuilder.instance.gameOver)
            {				
                audioBreath.PlayOneShot(baseballSwing);
                baseballbat.GetComponent<Animation>().Play("s" + UnityEngine.Random.Range(1, 6));
                baseballbat.GetComponent<Animation>().PlayQueued("idle");				
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit, 3f, punshLayermask))
                {															
                    if (hit.collider.tag.Equals("Bug"))
                    {						
                        hit.collider.GetComponent<Bug>().HitBug(51);
                    }
                    else
                    {
                        audiFootsteps.PlayOneShot(baseballHitWall);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only in bug mode. Between swings the bat light is 0.1 with the flashlight on and 0.05 off,
    /// and the walk or idle blend follows whether the raw stick is centred. During a swing the
    /// light rises to 0.3 with the flashlight on.
    /// </summary>
    public void ControllBaseballbatAnimation()
    {
        if (MazeBuilder.bugMode)
        {
            if (baseballbat.GetComponent<Animation>().IsPlaying("walk") || baseballbat.GetComponent<Animation>().IsPlaying("idle"))
            {
                if (flashlightOn)
                    baseballbatLight.intensity = 0.1f;
                else
                    baseballbatLight.intensity = 0.05f;

                if (joystick.position == Vector2.zero)
                    baseballbat.GetComponent<Animation>().CrossFade("idle");
                else
                    baseballbat.GetComponent<Animation>().CrossFade("walk");
            }
            else
            {
                if (flashlightOn)
                    baseballbatLight.intensity = 0.3f;
                else
                    baseballbatLight.intensity = 0.05f;
            }
        }
    }

    void Awake()
    {
        // Created here rather than assigned, so the drone always starts as a silent looping source
        // that TriggerFlashlight plays or stops.
        droneSource = gameObject.AddComponent<AudioSource>();
        droneSource.clip = flashlightOffDrone;
        droneSource.playOnAwake = false;
        droneSource.loop = true;
        droneSource.volume = 0;
        paintingCount = startPaintingCount;

        instance = this;
        firstPersonController = gameObject.GetComponent<MyFirstPersonController>();
        firstPersonController.rotationSpeed = new Vector2(GameManager.CurrentRotationSpeedX, GameManager.CurrentRotationSpeedY);

        //retina scaling		
        float scale = Screen.height / 320f;
        blood1.SetColor(new Color(1f, 1f, 1f, 0f));
        blood2.SetColor(new Color(1f, 1f, 1f, 0f));

        paintButton.Text = "x" + paintingCount;

        // quality level 0 renders additional point lights as vertex lights but has shadows disabled so we use the cookie as lightmask		
        if ((QualitySettings.GetQualityLevel() == 0) || !SystemInfo.supportsShadows)
        {
            Rect cookieInset = flashlightCookie.pixelInset;
            flashlightCookie.pixelInset = new Rect(cookieInset.x * scale, cookieInset.y * scale, cookieInset.width * scale, cookieInset.height * scale);
            Camera.main.renderingPath = RenderingPath.VertexLit;
            flashlightCookie.gameObject.SetActive(true);
            usePixelLights = false;

            flashlight.type = LightType.Point;
            flashlight.shadows = LightShadows.None;
            flashlight.transform.localPosition = Vector3.zero;
        }
        else
        {
            flashlightCookie.gameObject.SetActive(false);
            Camera.main.renderingPath = RenderingPath.DeferredLighting;
            usePixelLights = true;
            if (MazeBuilder.bugMode)
                baseballbatLight.gameObject.SetActive(false);
        }

        //iPad		
        if ((SystemInfo.deviceModel == "iPad") || (Camera.main.aspect == 4f / 3f))
        {			
            scale = Screen.height / 768f;			
            paintButtonPlacement.x -= 0.02f;
            paintButtonPlacement.y -= 0.12f;
            openDoorButtonPlacement.x += 0.02f;
            openDoorButtonPlacement.y -= 0.12f;
            paintButton.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            openButton.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            MyScreenPlacement placement = punshButton.GetComponent<MyScreenPlacement>();
            placement.y -= 0.12f;
            placement.x += 0.05f;
            punshButton.transform.localScale = new Vector3(0.6f, 0.6f, 1f);

            joystick.touchRect.width = 400f;
            joystick.touchRect.height = 300f;
            joyStick2.touchRect.width = 400f;
            joyStick2.touchRect.height = 300f;

            joystick.ScaleGraphics(0.7f);
            joyStick2.ScaleGraphics(0.7f);
        }

        // Uses whichever scale was set last.
        joystick.ScaleTouchZone(scale);
        joyStick2.ScaleTouchZone(scale);

        // Buttons call methods by name string, so renaming TriggerFlashlight, OpenDoor, Paint or
        // Punsh silently breaks these bindings.
        flashlightButton.scriptWithMethodToInvoke = this;
        flashlightButton.methodToInvoke = "TriggerFlashlight";
        // Starts with the flashlight lit and no click. The scare roll inside cannot fire here
        // because elapsedTime_flashlightOff is still 0.
        TriggerFlashlight(true, false);

        openButton.scriptWithMethodToInvoke = this;
        openButton.methodToInvoke = "OpenDoor";

        paintButton.scriptWithMethodToInvoke = this;
        paintButton.methodToInvoke = "Paint";

        // Outside bug mode the punch button is hidden and the bat camera destroyed, so bat code
        // must only run in bug mode.
        if (MazeBuilder.bugMode)
        {
            punshButton.methodToInvoke = "Punsh";
            punshButton.scriptWithMethodToInvoke = this;
        }
        else
        {
            punshButton.gameObject.SetActive(false);
            Destroy(baseballCam);
        }
    }

    [System.ObsoleteAttribute("quality level aquired by gamemanager setqualitylevel")]
    bool useDeferredLighting()
    {
        return false;
    }

    /// <summary>
    /// Throws if no GameObject named Curves exists. It also hands the scanline effect to the
    /// recording listener and passes it the current recording state.
    /// </summary>
    public void GetMoveCurve()
    {
        GameObject curvesGo = GameObject.Find("Curves");
        moveCurve = curvesGo.GetComponent<MyCurves>().GetMoveCurve();
        EveryplayListener.instance.scanlinesEffect = scanlinesEffect;
        EveryplayListener.DeActivateScanlines(EveryplayListener.isRecording());
    }

    void Start()
    {
        // Loads moveCurve before the first Update, which evaluates it every frame.
        GetMoveCurve();
        ControllSettings.ChangeInGame();
    }


    /// <summary>
    /// Places a mark at the last wall hit, lifted 0.01 along the normal so it sits just off the
    /// surface, faced along that normal and parented to the wall. Enlarged 5-unit mesh bounds widen
    /// its culling box. The count is not checked here; Update disables the button at zero, and the
    /// text turns red when the count reaches 0.
    /// </summary>
    public void Paint()
    {
        if (lastWallHit.collider != null)
        {
            audiFootsteps.PlayOneShot(paintSound, .15f);
            GameObject paintMarker = (GameObject)Instantiate(cross);
            paintMarker.transform.position = lastWallHit.point + lastWallHit.normal * .01f;
            paintMarker.transform.rotation = Quaternion.LookRotation(lastWallHit.normal);
            paintMarker.transform.parent = lastWallHit.collider.gameObject.transform;

            Bounds bounds = new Bounds(Vector3.zero, new Vector3(5, 5, 5));
            paintMarker.GetComponent<MeshFilter>().mesh.bounds = bounds;
            paintingCount--;
            paintButton.Text = "x" + paintingCount;

            if (paintingCount == 0)
            {
                paintButton.spriteText.SetColor(Color.red);
            }
        }
    }

    /// <summary>
    /// Any Door counts toward doorsOpened on every press, while openedDoors holds each door once.
    /// Both door branches pause the maze and spawn the open-door sequence; only a target door also
    /// sets rightDoorFound. A room door is opened directly instead.
    /// </summary>
    public void OpenDoor()
    {
        if (lastDoor != null)
        {
            MazeBuilder.instance.doorsOpened++;
            if (!MazeBuilder.instance.openedDoors.Contains(lastDoor))
                MazeBuilder.instance.openedDoors.Add(lastDoor);

            if (lastDoor.isTargetDoor)
            {
                MazeBuilder.instance.rightDoorFound = true;
                MazeBuilder.instance.Pause();

                GameObject openDoorSequence = (GameObject)Instantiate(OpenDoorSequence);
                openDoorSequence.transform.position = Vector3.zero;
            }
            else
            {
                MazeBuilder.instance.Pause();
                GameObject openDoorSequence = (GameObject)Instantiate(OpenDoorSequence);
                openDoorSequence.transform.position = Vector3.zero;
            }
        }
        else if (door_room != null)
        {
            door_room.OpenClose(true, false);
        }
    }

    /// <summary>
    /// Reads the raw stick: audible with a sideways push of at least 0.9, a backward push of at
    /// least 0.9 or a forward push above 0.5. For example y = 0.6 is heard and y = -0.5 is not.
    /// </summary>
    public bool CheckForAudibility()
    {
        if ((Mathf.Abs(joystick.position.x) >= .9f)
        || (joystick.position.y <= -.9f || joystick.position.y > 0.5f))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Toggle used by the flashlight UI button.
    /// </summary>
    public void TriggerFlashlight()
    {
        TriggerFlashlight(!flashlightOn);
    }

    /// <summary>
    /// The flashlight and the ambient light are always enabled opposite each other. Switching off
    /// shrinks the ambient light to its minimum and starts the silent drone for Update to ramp up.
    /// Switching on stops the drone and rolls for a scare before clearing the off timer; reversed,
    /// the roll's two-second condition could never hold.
    /// </summary>
    public void TriggerFlashlight(bool on, bool playSound = true)
    {
        flashlight.enabled = on;
        standartLight.enabled = !on;

        flashlightOn = on;
        if (on && inAlcove)
        {
            MazeBuilder.instance.enemyScript.CharacterTurnedFlashLightOnInAlcove();
        }

        if (!on)
        {
            currentLightRange = minLightRange;
            standartLight.range = currentLightRange;
            elapsedTimeUntilMaxLightRange = 0;
            droneSource.volume = 0;
            droneSource.Play();
            if (!usePixelLights)
            {
                flashlightCookie.enabled = false;
            }
        }

        if (on)
        {
            droneSource.Stop();
            droneSource.volume = 0;
            Shock_PlayShockEffectAtFlashlightOn();
            elapsedTime_flashlightOff = 0;
            if (!usePixelLights)
            {
                flashlightCookie.enabled = true;
            }
        }

        if (playSound)
        {
            audiFootsteps.PlayOneShot(flashlight_click, .1f);
        }
    }

    /// <summary>
    /// Flags are plain booleans, not counts. Entering a room door trigger has a 5 in 100 chance
    /// (Random.Range(0, 100) below 5) to thump a closed door or swing an open one, each with a
    /// heartbeat.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Alcove"))
        {
            SWDebug.Log("OnTriggerEnter Alcove");
            inAlcove = true;
        }
        else if (other.tag.Equals("Door_Trigger") || other.tag.Equals("Door_Room_Trigger"))
        {
            inDoorTrigger = true;
            SWDebug.Log("OnTriggerEnter Door");

            if (other.tag.Equals("Door_Room_Trigger"))
            {
                Door_Room_Script doorRoom = other.gameObject.transform.parent.gameObject.GetComponent<Door_Room_Script>();

                if (!doorRoom.isOpen)
                {
                    int randomValue = Random.Range(0, 100);
                    if (randomValue < 5)
                    {
                        doorRoom.PunchAgainstDoor();
                        PlayHeartbeatSound();
                    }
                }
                else
                {
                    int randomValue = Random.Range(0, 100);
                    if (randomValue < 5)
                    {
                        doorRoom.OpenClose(true, true);
                        PlayHeartbeatSound();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaving any one alcove or door trigger clears the flag even if another overlapping trigger
    /// is still entered.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Alcove"))
        {
            inAlcove = false;
            SWDebug.Log("OnTriggerExit Alcove");
        }
        else if (other.tag.Equals("Door_Trigger") || other.tag.Equals("Door_Room_Trigger"))
        {
            inDoorTrigger = false;
            SWDebug.Log("OnTriggerExit Door");
        }
    }

    /// <summary>
    /// Casts 3 units along the view through paintLayerMask and records only hits tagged Wall.
    /// </summary>
    public bool CheckForWall()
    {
        RaycastHit hit;
        bool isWallHit = false;
        if (Physics.Raycast(new Ray(cameraTransform.position, cameraTransform.forward), out hit, 3f, paintLayerMask))
        {
            if (hit.collider.tag.Equals("Wall"))
            {
                isWallHit = true;
                lastWallHit = hit;
            }
        }

        return isWallHit;
    }

    /// <summary>
    /// Only casts while inside a door trigger, with no layer mask, so the first collider hit
    /// decides. A Door fills lastDoor, while a room door or frame fills door_room; each clears the
    /// other. A miss leaves both as they were, and Update then disables the open button.
    /// </summary>
    public bool CheckForDoor()
    {
        RaycastHit hit;
        Color color = Color.white;
        bool isDoorHit = false;
        if (inDoorTrigger && Physics.Raycast(new Ray(cameraTransform.position, cameraTransform.forward), out hit, 3f))
        {

            if (hit.collider.tag.Equals("Door"))
            {
                color = Color.green;
                isDoorHit = true;
                lastDoor = hit.collider.gameObject.GetComponent<Door>();
                door_room = null;
            }

            else if (hit.collider.tag.Equals("Door_Room"))
            {
                color = Color.green;
                isDoorHit = true;
                lastDoor = null;
                door_room = hit.collider.gameObject.transform.parent.GetComponent<Door_Room_Script>();
            }
            else if (hit.collider.tag.Equals("Door_Room_Frame"))
            {
                color = Color.green;
                isDoorHit = true;
                lastDoor = null;
                door_room = hit.collider.gameObject.GetComponent<Door_Room_Script>();
            }
        }

        Debug.DrawLine(cameraTransform.position, cameraTransform.position + cameraTransform.forward * 3f, color);

        return isDoorHit;
    }

    /// <summary>
    /// Only while the flashlight is off. The target range grows linearly, e.g. 1 to 7 over 5 s
    /// gives 1 + 6 / 5 × 2.5 = 4 after 2.5 s. A wall nearer than that caps it at hit distance +
    /// 0.5. SmoothStep with t = 0.1 moves the light about 2.8% of the gap per frame.
    /// </summary>
    public void ControllLightRange()
    {
        if (!flashlightOn)
        {
            elapsedTimeUntilMaxLightRange += Time.deltaTime;
            if (elapsedTimeUntilMaxLightRange > timeUntilMaxLightRange)
            {
                elapsedTimeUntilMaxLightRange = timeUntilMaxLightRange;
            }

            currentLightRange = minLightRange + (maxLightRange - minLightRange) / timeUntilMaxLightRange * elapsedTimeUntilMaxLightRange;
            RaycastHit hit;
            if (Physics.Raycast(cameraTransform.position, cameraTransform.forward, out hit, currentLightRange, lightRangeLayerMask))
            {
                float hitRange = hit.distance + .5f;
                if (hitRange > currentLightRange)
                {
                    hitRange = currentLightRange;
                }

                currentLightRange = hitRange;
            }

            standartLight.range = Mathf.SmoothStep(standartLight.range, currentLightRange, 0.1f);
        }
    }

    /// <summary>
    /// Any hit restarts the no-regeneration delay. Reaching 0 clamps health, screams and ends the
    /// game as a loss.
    /// </summary>
    public void HitPlayer(float strength)
    {
        MazeBuilder.instance.damageTaken = true;
        lifepoints -= strength;
        elapsedNoRegenerationTime = 0;
        if (lifepoints <= 0)
        {
            lifepoints = 0;

            audiFootsteps.PlayOneShot(screamDie, 1f);
            MazeBuilder.instance.GameOver(false);
        }
    }

    /// <summary>
    /// isScreaming stays true for the clip's length, waited through MyWaitForSeconds.
    /// </summary>
    public System.Collections.IEnumerator _Scream()
    {
        isScreaming = true;
        audiFootsteps.PlayOneShot(scream, 1f);
        yield return MyWaitForSeconds(scream.length);
        isScreaming = false;
    }

    /// <summary>
    /// Ignores calls while a scream is still playing, so screams never overlap.
    /// </summary>
    public void Scream()
    {
        if (!isScreaming)
        {
            StartCoroutine("_Scream");
        }
    }

    void Update()
    {

        if (!MazeBuilder.instance.pause)
        {
            Vector2 joystickPosition = joystick.position;
            // The curved stick values drive only footstep volume and pace; button, audibility and
            // bat logic read the raw joystick.
            joystickPosition.x = moveCurve.Evaluate(joystickPosition.x);
            joystickPosition.y = moveCurve.Evaluate(joystickPosition.y);

            ControllLightRange();

            Vector3 rot = transform.localEulerAngles;
            // Turns the compass about its z axis by the player's yaw.
            compass.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rot.y));

            if (!MazeBuilder.instance.gameOver)
            {
                
                ControllBaseballbatAnimation();

                // Regeneration begins noRegenerationTime after the last hit, e.g. health 40 waits
                // 3 s and then climbs 5 per second, reaching 100 after 12 s more.
                if (lifepoints < 100)
                {
                    if (elapsedNoRegenerationTime >= noRegenerationTime)
                    {
                        lifepoints += Time.deltaTime * lifepointRegenerationPerSecond;
                        if (lifepoints > 100)
                        {
                            lifepoints = 100;
                        }
                    }
                    else
                    {
                        elapsedNoRegenerationTime += Time.deltaTime;
                    }

                    // Above 50, blood1 alpha is 1 - (hp - 50) / 50, e.g. 75 gives 0.5, and blood2
                    // is hidden. At or below 50, blood1 is opaque and blood2 is 1 - (hp - 10) /
                    // 40, e.g. 30 gives 0.5 and 10 or below gives 1. Reaching 100 clears blood1 in
                    // the same frame.
                    float alpha1 = 0;
                    float alpha2 = 0;
                    if (lifepoints <= 50)
                    {
                        if (blood1.color.a < 1f)
                        {
                            blood1.SetColor(new Color(1f, 1f, 1f, 1f));
                        }

                        alpha2 = lifepoints - 10;
                        if (alpha2 < 0)
                        {
                            alpha2 = 0;
                        }
                        alpha2 = 1 - (1f / 40 * alpha2);
                        blood2.SetColor(new Color(1f, 1f, 1f, alpha2));
                    }
                    else
                    {
                        if (blood2.color.a > 0)
                        {
                            blood2.SetColor(new Color(1f, 1f, 1f, 0));
                        }

                        if (lifepoints >= 100)
                        {
                            if (blood1.color.a > 0)
                            {
                                blood1.SetColor(new Color(1f, 1f, 1f, 0));
                            }
                        }
                        else
                        {
                            alpha1 = lifepoints - 50;
                            alpha1 = 1 - (1f / 50 * alpha1);
                            blood1.SetColor(new Color(1f, 1f, 1f, alpha1));
                        }
                    }
                }

                // Drone volume rises linearly, e.g. 10 s of darkness over a 20 s ramp gives 0.5.
                if (!flashlightOn)
                {
                    if (elapsedTime_flashlightOff < timeTilMaxDroneVolume)
                    {
                        elapsedTime_flashlightOff += Time.deltaTime;
                        droneSource.volume = 1f / timeTilMaxDroneVolume * elapsedTime_flashlightOff;
                    }
                    else
                    {
                        droneSource.volume = 1;
                    }
                }

                CheckEnviromentForShockEffects();

                // Only DISABLED is switched to NORMAL and only NORMAL, OVER or ACTIVE back to
                // DISABLED, so a press in progress is not reset every frame.
                if (CheckForDoor())
                {
                    if (openButton.controlState == UIButton.CONTROL_STATE.DISABLED)
                    {
                        openButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                    }
                }
                else
                {
                    if (openButton.controlState == UIButton.CONTROL_STATE.ACTIVE || openButton.controlState == UIButton.CONTROL_STATE.OVER || openButton.controlState == UIButton.CONTROL_STATE.NORMAL)
                    {
                        openButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                    }
                }

                // Painting also needs at least one mark left.
                if (CheckForWall() && paintingCount > 0)
                {
                    if (paintButton.controlState == UIButton.CONTROL_STATE.DISABLED)
                    {
                        paintButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                    }
                }
                else
                {
                    if (paintButton.controlState == UIButton.CONTROL_STATE.ACTIVE || paintButton.controlState == UIButton.CONTROL_STATE.OVER || paintButton.controlState == UIButton.CONTROL_STATE.NORMAL)
                    {
                        paintButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                    }
                }

                if (CheckForAudibility())
                {
                    if (!isHearable)
                    {
                        isHearable = true;
                    }
                }
                else
                {
                    if (isHearable)
                    {
                        isHearable = false;
                    }
                }

                // Subtracting 1 rather than zeroing keeps the fraction, so ticks stay one second
                // apart on average.
                elapsedFlashlightUpdateTime += Time.deltaTime;
                if (elapsedFlashlightUpdateTime >= 1)
                {
                    elapsedFlashlightUpdateTime -= 1;

                    // Draining 1 per second from 100 reaches the flicker threshold of 20 after 80
                    // s and empty after 100 s; at empty the flashlight is switched off with a
                    // click and its button locked.
                    if (flashlightOn)
                    {
                        flashlightEnergie -= flashlightEnergieLosPerSecond;
                        if (flashlightEnergie <= minFlashlightEnergieToTurnOn)
                        {
                            flashlightBar.color0 = new Color(.5f, 0, 0);
                            flashlightBar.color1 = new Color(.5f, 0, 0);
                        }
                        if (flashlightEnergie <= 0)
                        {
                            flashlightEnergie = 0;
                            TriggerFlashlight(false, true);
                            flashlightOffByEnergieLevel = true;
                            flashlightButton.SetToggleState("Disable");
                            flashlightButton.controlIsEnabled = false;
                        }
                        flashlightBar.Level = flashlightEnergie;
                    }
                    else
                    {
                        // Recharging 5 per second from 0 takes five ticks (25 > 20) to unlock the
                        // button. Every tick above the threshold resets the bar colour and the
                        // toggle state.
                        if (flashlightEnergie < 100)
                        {
                            flashlightEnergie += flashlightEnergieRegenerationPerSecond;
                            if (flashlightEnergie > 100)
                            {
                                flashlightEnergie = 100;
                            }

                            if (flashlightEnergie > minFlashlightEnergieToTurnOn)
                            {
                                flashlightBar.color0 = Color.gray;
                                flashlightBar.color1 = Color.gray;
                                flashlightButton.SetToggleState("Off");
                                flashlightButton.controlIsEnabled = true;
                                flashlightOffByEnergieLevel = false;
                            }
                            flashlightBar.Level = flashlightEnergie;
                        }

                    }
                }

                // Flickering toggles the light component directly and leaves flashlightOn
                // unchanged, at random intervals of 0.01 to 0.1 s.
                if (flashlightOn)
                    if (flashlightEnergie <= minFlashlightEnergieToTurnOn)
                    {
                        if (elapsedFlickerTime >= flickerTime)
                        {
                            flashlight.enabled = !flashlight.enabled;
                            flickerTime = Random.Range(.01f, 0.1f);
                            elapsedFlickerTime = 0;
                        }
                        elapsedFlickerTime += Time.deltaTime;
                    }

                // A centred stick resets the step timer; otherwise the dominant axis sets volume
                // and gap.
                if (joystickPosition == Vector2.zero)
                {
                    elapsedTimeSinceLastStep = 0;
                }
                else
                {
                    if (Mathf.Abs(joystickPosition.y) > Mathf.Abs(joystickPosition.x))
                    {
                        if (joystickPosition.y > 0)
                        {
                            footstepVolume = joystickPosition.y;
                            // Gap = 0.4 + 0.8 × (1 - y) with the defaults, e.g. y = 1 gives 0.4 s
                            // and y = 0.25 gives 1.0 s.
                            timeBetweenFootsteps = maxFootstepTime + (minFootstepTime - maxFootstepTime - (minFootstepTime - maxFootstepTime) / 1f * joystickPosition.y);
                        }
                        else
                        {
                            // Walking backward is quieter (volume scaled by 0.8) and paced as 0.9
                            // of the push, e.g. y = -1 gives volume 0.8 and a gap of 0.48 s.
                            footstepVolume = joystickPosition.y * -1 * 0.8f;
                            timeBetweenFootsteps = maxFootstepTime + (minFootstepTime - maxFootstepTime - (minFootstepTime - maxFootstepTime) / 1f * (joystickPosition.y * -1 * 0.9f));
                        }

                    }
                    else
                    {
                        footstepVolume = Mathf.Abs(joystickPosition.x);
                        timeBetweenFootsteps = maxFootstepTime + (minFootstepTime - maxFootstepTime - (minFootstepTime - maxFootstepTime) / 1f * (Mathf.Abs(joystickPosition.x)));
                    }


                    // The first frame of movement after standing still plays a step at once.
                    if (elapsedTimeSinceLastStep >= timeBetweenFootsteps || joystickPositionLastFrame == Vector2.zero)
                    {
                        if (lastFootstep == 1)
                        {
                            audiFootsteps.PlayOneShot(footstep1, footstepVolume * footstepVolumeMod);
                            lastFootstep = 0;
                        }
                        else
                        {
                            audiFootsteps.PlayOneShot(footstep2, footstepVolume * footstepVolumeMod);
                            lastFootstep = 1;
                        }
                        elapsedTimeSinceLastStep = 0;
                    }

                    elapsedTimeSinceLastStep += Time.deltaTime;
                }

                // Stores the raw position, which the step check above compares with zero.
                joystickPositionLastFrame = joystick.position;

            }
            else
            {
                // On a loss the camera turns toward the enemy's head.
                if (!MazeBuilder.instance.win)
                {
                    cameraLookSmoothAt(MazeBuilder.instance.enemyScript.headTarget.position);
                }
            }
        }
    }

    /// <summary>
    /// Once the interval has passed, it picks uniformly from every sound effect plus the tunnel
    /// (when possible), shadow, bloody walls and noise, so sound effects gain weight as more are
    /// assigned. Silhouettes are never in this list. The timer pauses while an effect object
    /// exists.
    /// </summary>
    public void CheckEnviromentForShockEffects()
    {
        if (elapsedTimeSinceLastShockEffect >= minTimeUntilNextShockEffect)
        {
            List<GameObject> list = new List<GameObject>();
            for (int i = 0; i < shockSoundEffects.Length; i++)
            {
                list.Add(shockSoundEffects[i]);
            }

            if (Shock_TunnelEffect_IsPossible())
            {
                list.Add(shock_zoomout);
            }
            list.Add(shock_shadow);
            list.Add(shock_bloodywalls);
            list.Add(shock_noise);

            int random = Random.Range(0, list.Count);
            PlayShockEffect(list[random]);
        }

        if (currentShockEffect == null)
        {
            elapsedTimeSinceLastShockEffect += Time.deltaTime;
        }
    }

    /// <summary>
    /// Needs the flashlight on, the raw stick pushed forward, energy of at least 10 and something
    /// hit between 7 and 15 units ahead.
    /// </summary>
    public bool Shock_TunnelEffect_IsPossible()
    {
        RaycastHit hit;
        if (Physics.Raycast(new Ray(cameraTransform.position, cameraTransform.forward), out hit, 30f)
        && flashlightOn && joystick.position.y > 0
        && flashlightEnergie >= 10 && hit.distance >= 7f && hit.distance < 15f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each Shock_Play method spawns its prefab as the current effect and restarts the timer with a
    /// new random interval.
    /// </summary>
    public void Shock_PlayTunnelEffect()
    {
        currentShockEffect = Instantiate(shock_zoomout) as GameObject;
        SetNewShockTime();
    }

    public void Shock_PlayRandomSoundEffect()
    {
        // Picks one of the assigned sound effects uniformly; the upper bound of Random.Range is
        // excluded for ints.
        int random = Random.Range(0, shockSoundEffects.Length);
        currentShockEffect = Instantiate(shockSoundEffects[random]) as GameObject;
        SetNewShockTime();
    }

    public void Shock_PlayNoiseEffect()
    {
        currentShockEffect = Instantiate(shock_noise) as GameObject;
        SetNewShockTime();
    }

    public void Shock_PlayShadowEffect()
    {
        currentShockEffect = Instantiate(shock_shadow) as GameObject;
        SetNewShockTime();
    }

    public void Shock_PlayBloodyWallsEffect()
    {
        currentShockEffect = Instantiate(shock_bloodywalls) as GameObject;
        SetNewShockTime();
    }

    public void Shock_PlaySilhouettesEffect()
    {
        currentShockEffect = Instantiate(shock_silhouettes) as GameObject;
        SetNewShockTime();
    }

    public void SetNewShockTime()
    {
        elapsedTimeSinceLastShockEffect = 0;
        // Float Random.Range, so the next interval falls between 30 and 120 seconds inclusive.
        minTimeUntilNextShockEffect = Random.Range(30f, 120f);
    }

    /// <summary>
    /// Switching on after at least 2 s of darkness, with no effect running, gives a 20 in 100
    /// chance of a scare drawn from the same pool as the timed ones.
    /// </summary>
    public void Shock_PlayShockEffectAtFlashlightOn()
    {
        if (elapsedTime_flashlightOff >= 2 && currentShockEffect == null)
        {
            int random = Random.Range(0, 100);

            if (random < 20)
            {
                List<GameObject> list = new List<GameObject>();
                for (int i = 0; i < shockSoundEffects.Length; i++)
                {
                    list.Add(shockSoundEffects[i]);
                }

                if (Shock_TunnelEffect_IsPossible())
                {
                    list.Add(shock_zoomout);
                }

                list.Add(shock_shadow);
                list.Add(shock_bloodywalls);
                list.Add(shock_noise);

                int random2 = Random.Range(0, list.Count);
                PlayShockEffect(list[random2]);
            }
        }
    }

    /// <summary>
    /// Replaces the reference to any earlier effect and resets the scare timer.
    /// </summary>
    public void PlayShockEffect(GameObject shockEffect)
    {
        currentShockEffect = Instantiate(shockEffect) as GameObject;
        SetNewShockTime();
    }

    public void PlayHeartbeatSound()
    {
        // Play restarts the heartbeat from its beginning if it was already playing.
        audioHeart.clip = heartbeat;
        audioHeart.Play();
    }

    /// <summary>
    /// Each frame the camera turns a deltaTime × 12 share of the way toward the target, about 0.2
    /// at 60 frames per second.
    /// </summary>
    void cameraLookSmoothAt(Vector3 targetTransformPosition)
    {
        Vector3 refPosition = cameraTransform.position;
        Quaternion refRotation = Quaternion.LookRotation(targetTransformPosition - refPosition);

        cameraTransform.rotation = Quaternion.Slerp(cameraTransform.rotation, refRotation, Time.deltaTime * 12f);
    }

    /// <summary>
    /// x holds the distance to the left wall and y to the right wall; each stays 0 when nothing is
    /// hit within 100 units.
    /// </summary>
    public Vector2 GetWallDistanceLeftRight()
    {
        Vector2 distance = Vector2.zero;
        RaycastHit hitInfo;
        if (Physics.Raycast(new Ray(cameraTransform.position, cameraTransform.right), out hitInfo, 100))
        {
            distance.y = hitInfo.distance;
        }
        if (Physics.Raycast(new Ray(cameraTransform.position, -cameraTransform.right), out hitInfo, 100))
        {
            distance.x = hitInfo.distance;
        }

        return distance;
    }

    /// <summary>
    /// Moves the black sprite to local z 14 for 0.02 s, then back to z -100, using an unpaused
    /// wait.
    /// </summary>
    public System.Collections.IEnumerator _Blink()
    {
        black.transform.localPosition = new Vector3(black.transform.localPosition.x, black.transform.localPosition.y, 14);
        yield return new WaitForSeconds(0.02f);
        black.transform.localPosition = new Vector3(black.transform.localPosition.x, black.transform.localPosition.y, -100);
    }

    public void Blink()
    {
        StartCoroutine("_Blink");
    }

    [System.ObsoleteAttribute("unused - gets handled by EveryPlayAddition")]
    public void ToggleRecordButton() { }
}
