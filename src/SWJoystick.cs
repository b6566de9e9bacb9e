/*
 * Turns one touch inside a screen-space rectangle into a joystick reading, `position`, whose
 * components run from -1 to 1, and moves a knob sprite and a base sprite to follow it. Start uses
 * the render camera to work out how many world units one screen pixel spans. Every later placement
 * uses that scale as pixel * unitsPerPixel + leftUpperCorner. Update lets one finger claim each
 * instance and re-centres the base where that finger lands. It then drives the knob each frame
 * until the finger lifts or all touches end, when ResetJoystick returns both sprites to `center`.
 * Touches that begin over listed buttons are skipped.
 */
using UnityEngine;

public class SWJoystick : MonoBehaviour {
	public enum JoystickPosition {
		USER,
		BOTTOM_LEFT,
		BOTTOM_RIGHT
	}
	
	// editor variables
	public Camera renderCamera;
	public SimpleSprite joystickGraphic;
	public SimpleSprite baseGraphic;
	public Vector2 joystickSizeInPixel;
	public Vector2 joystickBaseSizeInPixel;
	public Vector2 center = Vector2.zero;
	/// <summary>
	/// Overwritten in Start by CalculateSizes with half the base graphic's pixel width, so the
	/// inspector value only matters before Start.
	/// </summary>
	public float radius = 100.0f;
	/// <summary>
	/// In screen pixels with the origin at the bottom left, the same space as Touch.position; for
	/// the two bottom presets PlaceTouchZone overwrites its x and y.
	/// </summary>
	public Rect touchRect = new Rect(0.0f, 0.0f, 100.0f, 100.0f);
	// private variables
	private float unitsPerPixel = 0.1f;
	/// <summary>
	/// -1 means no finger owns this joystick; otherwise it holds the fingerId that claimed it.
	/// </summary>
	private int lastFingerId = -1;
	private Vector3 leftUpperCorner;
	private Vector3 rightLowerCorner;
	public Vector2 position = Vector2.zero;
	public JoystickPosition joystickPosition = JoystickPosition.BOTTOM_LEFT;
	private Vector2 startPosition = Vector2.zero;
	private Vector2 lastPosition;
	private bool touchedBefore = false;
	/// <summary>
	/// Pixel point the knob is measured from: the touch-down point while a finger is held,
	/// otherwise center.
	/// </summary>
	private Vector2 currentCenter;
	
	// visibility variables
	public bool useAlpha = true;
	public float alphaJoystick = 0.2f;
	public float alphaBase = 0.2f;
	public bool invisible = false;
	private Color standartColorJoystick;
	private Color standartColorBase;
	private Color alphaColorJoystick;
	private Color alphaColorBase;
	
	//ignore button list
	public UIButton[] ignoreTouchOnButtons;
	private Rect[] ignoreButtonRects;
	
	public bool Invisible {
		get {
			return invisible;
		}
		set {
			invisible = value;
			// Hiding makes both sprites fully transparent; showing again restores the faded alpha
			// colors, not the full ones, until a finger touches.
			if(invisible) {
				joystickGraphic.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
				baseGraphic.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
			} else {
				joystickGraphic.SetColor(alphaColorJoystick);
				baseGraphic.SetColor(alphaColorBase);
			}
		}
	}

	/// <summary>
	/// Shared by all instances: the first Update after load, or after any instance is destroyed,
	/// refreshes the joysticks list.
	/// </summary>
	public static bool enumeratedJoysticks = false;
	public static SWJoystick[] joysticks = null;
	
	// common
	void Start() {
		// Colors must be captured before ResetJoystick applies the faded ones, and unitsPerPixel
		// must exist before sizes, reset positions and ignore rectangles are derived from it.
		standartColorJoystick = joystickGraphic.color;
		standartColorBase = baseGraphic.color;
		alphaColorJoystick = new Color(standartColorJoystick.r, standartColorJoystick.g, standartColorJoystick.b, alphaJoystick);
		alphaColorBase = new Color(standartColorBase.r, standartColorBase.g, standartColorBase.b, alphaBase);
		CalculateUnitsPerPixel();
		CalculateSizes();
		PlaceTouchZone();
		ResetJoystick();
		CalculateIgnoreButtonRects();
	}
	
	public void CalculateIgnoreButtonRects()
	{
		// Rectangles are computed once from the buttons' current positions and scales; call again
		// if buttons move or the screen changes. Example: width 2 at 0.01 units per pixel and
		// scale 1 gives a 200-pixel-wide rect centred on the button's screen point.
		ignoreButtonRects = new Rect[ignoreTouchOnButtons.Length];
			for(int i=0; i<ignoreTouchOnButtons.Length; i++){
				UIButton foundButton = ignoreTouchOnButtons[i];
				Vector2 center = renderCamera.WorldToScreenPoint(foundButton.transform.position);
				float w = (foundButton.width / unitsPerPixel) * foundButton.transform.localScale.x;
				float h = (foundButton.height / unitsPerPixel) * foundButton.transform.localScale.y;
				Rect pB = new Rect(center.x - w/2f, center.y - h/2f, w, h);
				ignoreButtonRects[i] = pB;
			}
	}
	
	public void PlaceTouchZone(bool replaceCenter = true)
	{
		// USER leaves touchRect and center as set. Example for BOTTOM_RIGHT on a 1920-pixel-wide
		// screen with a 200-pixel rect: x becomes 1720 and center becomes (1820, height/2).
		if(joystickPosition == JoystickPosition.BOTTOM_LEFT)
		{	
			touchRect.x = 0;
			touchRect.y = 0;
			
			if(replaceCenter)
			{
				center = new Vector2((touchRect.width/2), (touchRect.height/2));
			}
		}
		else if(joystickPosition == JoystickPosition.BOTTOM_RIGHT)
		{
			touchRect.x = Screen.width - touchRect.width;
			touchRect.y = 0;
			
			if(replaceCenter)
			{
				center = new Vector2((Screen.width - touchRect.width) + (touchRect.width/2), (touchRect.height/2));
			}
		}
	}
	
	void OnDestroy() {
		enumeratedJoysticks = false;
	}
	
    public bool IsFingerDown() { 
        return (lastFingerId != -1);
    } 
		
	void Update() {
		if(!enumeratedJoysticks)
		{
			joysticks = (SWJoystick[])GameObject.FindObjectsOfType(typeof(SWJoystick));
			enumeratedJoysticks = true;
		}
		
		int count = Input.touchCount;
		// With no touches the joystick resets every frame, which also releases a finger whose end
		// phase was never seen.
		if(count == 0) {
			ResetJoystick();
		} else {
			for(int i=0; i<count; i++) {
				Touch touch = Input.GetTouch(i);
				// Only a new touch can claim the joystick, and only while it is free, outside the
				// ignore rectangles and inside touchRect; the claiming touch then passes the next
				// check in the same frame.
				if(touch.phase == TouchPhase.Began && lastFingerId == -1 && !IsOnIgnoreButton(touch.position) && touchRect.Contains(touch.position)) {
					lastFingerId = touch.fingerId;
					SetJoystickToPosition(touch.position);
					if (!invisible) {
						joystickGraphic.SetColor(standartColorJoystick);
						baseGraphic.SetColor(standartColorBase);
					}
				}
				if(lastFingerId == touch.fingerId) {
					SetButtonToPosition(touch.position);
					if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						ResetJoystick();
					}
				}
			}
		}
	}
	
	public void SetButtonToPosition(Vector2 pos) {
		float dist = Vector2.Distance(currentCenter, pos);
		// Clamp the knob to the radius circle. Example with radius 100: a touch 150 pixels right
		// of currentCenter is pulled back to 100, giving position.x = 1; a touch 50 pixels right
		// gives 0.5.
		if(dist > radius) {
			dist = radius;
			Vector2 vec = (pos - currentCenter);
			vec.Normalize();
			vec *= dist;
			pos = currentCenter+vec;
		}
		Vector2 direction = pos - currentCenter;
		this.position.x = (1.0f / radius) * direction.x;
		this.position.y = (1.0f / radius) * direction.y;
		
		// Convert pixels to world units relative to the world point of screen (0,0), keeping the
		// sprite's depth.
		joystickGraphic.transform.position = new Vector3(pos.x*unitsPerPixel+leftUpperCorner.x, pos.y*unitsPerPixel+leftUpperCorner.y, joystickGraphic.transform.position.z);
	}
	
	public void SetJoystickToPosition(Vector2 pos) {
		currentCenter = pos;
		joystickGraphic.transform.position = new Vector3(pos.x*unitsPerPixel+leftUpperCorner.x, pos.y*unitsPerPixel+leftUpperCorner.y, joystickGraphic.transform.position.z);
		baseGraphic.transform.position = new Vector3(pos.x*unitsPerPixel+leftUpperCorner.x, pos.y*unitsPerPixel+leftUpperCorner.y, baseGraphic.transform.position.z);
	}
	
	public void ResetJoystick() {
		lastFingerId = -1;
		// Same pixel-to-world mapping as SetJoystickToPosition, applied to the resting center.
		joystickGraphic.transform.position = new Vector3(center.x*unitsPerPixel+leftUpperCorner.x, center.y*unitsPerPixel+leftUpperCorner.y, joystickGraphic.transform.position.z);
		baseGraphic.transform.position = new Vector3(center.x*unitsPerPixel+leftUpperCorner.x, center.y*unitsPerPixel+leftUpperCorner.y, baseGraphic.transform.position.z);
		currentCenter = center;
		position = Vector2.zero;
		if(!invisible && useAlpha) {
			joystickGraphic.SetColor(alphaColorJoystick);
			baseGraphic.SetColor(alphaColorBase);
		}
	}
	
	public void CalculateSizes() {
		joystickSizeInPixel.x = joystickGraphic.width / unitsPerPixel;
		joystickSizeInPixel.y = joystickGraphic.height / unitsPerPixel;
		joystickBaseSizeInPixel.x = baseGraphic.width / unitsPerPixel;
		joystickBaseSizeInPixel.y = baseGraphic.height / unitsPerPixel;
		// radius is in pixels, so a full reading of 1 is reached at the base graphic's edge.
		radius = joystickBaseSizeInPixel.x / 2.0f;
	}
	
	public void CalculateUnitsPerPixel() {
		// World points of the screen's (0,0) and (width,height) corners; their x span divided by
		// the pixel width gives the scale, e.g. 19.2 units over 1920 pixels gives 0.01.
		leftUpperCorner = renderCamera.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
		rightLowerCorner = renderCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0.0f));
		// calculate unitsPerPixel
		float width = rightLowerCorner.x - leftUpperCorner.x;
		unitsPerPixel = width / Screen.width;
	}
	
	public void ScaleGraphics(float scaleV)
	{
		// Changes the sprites only; joystickSizeInPixel and radius keep their old values until
		// CalculateSizes runs again.
		joystickGraphic.SetSize(joystickGraphic.width * scaleV, joystickGraphic.height * scaleV);
		baseGraphic.SetSize(baseGraphic.width * scaleV, baseGraphic.height * scaleV);
	}
	
	public void ScaleTouchZone(float scaleV)
	{
		touchRect.width = touchRect.width * scaleV;
		touchRect.height = touchRect.height * scaleV;
		
		// Re-anchors the scaled rect to its corner and recomputes center for the bottom presets.
		PlaceTouchZone();
	}
	
	public bool IsOnIgnoreButton(Vector2 pos)
	{
		// Null before Start runs, in which case no touch is ignored.
		if(ignoreButtonRects != null && ignoreButtonRects.Length > 0)
			for(int i=0; i < ignoreButtonRects.Length; i++)
				if(ignoreButtonRects[i].Contains(pos))
					return true;
		return false;
	}
}
