/*
 * Persists the player's choice among four layouts, each making the left and right joysticks a
 * visible stick or an invisible touch area, and applies it to the menu buttons and the in-game
 * sticks. Start gives each of the four buttons this component and a method name, then calls Load.
 * Load reads the stored choice and runs the matching ChangeTo_ method. That method stores the
 * choice, updates all four buttons and ends in ChangeInGame. ChangeInGame is static, so other code
 * can also call it to re-apply the stored layout to whichever character's sticks exist.
 */
using UnityEngine;

public class ControllSettings : MonoBehaviour {

		/// <summary>
		/// The numeric values 0 to 3 of these members are what gets written to and read from
		/// SWPlayerPrefs, so reordering them changes what a saved setting means.
		/// </summary>
		public enum ControllSettingOptions{
			JOY_JOY,
			JOY_AREA,
			AREA_JOY,
			AREA_AREA
		};
	
		public UIStateToggleBtn joy_joy;
		public UIStateToggleBtn joy_area;
		public UIStateToggleBtn area_joy;
		public UIStateToggleBtn area_area;
	
		/// <summary>
		/// Only a cache: the getter overwrites it from SWPlayerPrefs on every read, so the stored
		/// preference is the real source of truth.
		/// </summary>
		private static ControllSettingOptions setting = ControllSettingOptions.JOY_JOY;   
        public static ControllSettingOptions Setting
		{
   			get
   			{
				// The stored int is cast to the enum without a range check; a value outside 0 to 3
				// matches no case in Load or ChangeInGame, so neither changes anything.
				setting = (ControllSettingOptions) SWPlayerPrefs.GetInt("ControllSetting",(int)ControllSettingOptions.JOY_JOY);
				
				return setting;
			}
				
			
    		set
    		{
       			setting = value;
				SWPlayerPrefs.SetInt("ControllSetting", (int)setting );
			}
		}
		
		// Use this for initialization
		void Start () {
			joy_joy.scriptWithMethodToInvoke = this;
			joy_area.scriptWithMethodToInvoke = this;
			area_joy.scriptWithMethodToInvoke = this;
			area_area.scriptWithMethodToInvoke = this;
				
			// Each string names one of the ChangeTo_ methods below; renaming a method without
			// changing its string here would disconnect that button.
			joy_joy.methodToInvoke = "ChangeTo_Joy_Joy";
			joy_area.methodToInvoke = "ChangeTo_Joy_Area";
			area_joy.methodToInvoke = "ChangeTo_Area_Joy";
			area_area.methodToInvoke = "ChangeTo_Area_Area";
			
			Load();
		}
		
		/// <summary>
		/// Marks the selected button as "Disabled" with input off and its renderer shown, and
		/// resets the other three to "On" with input on and renderers hidden. The other ChangeTo_
		/// methods follow the same pattern for their own button.
		/// </summary>
		void ChangeTo_Joy_Joy()
		{
			Setting = ControllSettingOptions.JOY_JOY;
			
			joy_joy.SetToggleState("Disabled");
			joy_joy.controlIsEnabled = false;
			joy_joy.GetComponent<Renderer>().enabled = true;
			
			joy_area.SetToggleState("On");
			joy_area.controlIsEnabled = true;
			joy_area.GetComponent<Renderer>().enabled = false;
			
			area_joy.SetToggleState("On");
			area_joy.controlIsEnabled = true;
			area_joy.GetComponent<Renderer>().enabled = false;
						
			area_area.SetToggleState("On");
			area_area.controlIsEnabled = true;
			area_area.GetComponent<Renderer>().enabled = false;
			
			ChangeInGame();
		}
		
		void ChangeTo_Joy_Area()
		{
			Setting = ControllSettingOptions.JOY_AREA;
						
			joy_area.SetToggleState("Disabled");
			joy_area.controlIsEnabled = false;
			joy_area.GetComponent<Renderer>().enabled = true;
			
			joy_joy.SetToggleState("On");
			joy_joy.controlIsEnabled = true;
			joy_joy.GetComponent<Renderer>().enabled = false;
			
			area_joy.SetToggleState("On");
			area_joy.controlIsEnabled = true;
			area_joy.GetComponent<Renderer>().enabled = false;
						
			area_area.SetToggleState("On");
			area_area.controlIsEnabled = true;
			area_area.GetComponent<Renderer>().enabled = false;
			
			ChangeInGame();
		}
		
		void ChangeTo_Area_Joy()
		{		
			Setting = ControllSettingOptions.AREA_JOY;
			
			area_joy.SetToggleState("Disabled");
			area_joy.controlIsEnabled = false;
			area_joy.GetComponent<Renderer>().enabled = true;
			
			joy_area.SetToggleState("On");
			joy_area.controlIsEnabled = true;
			joy_area.GetComponent<Renderer>().enabled = false;
			
			joy_joy.SetToggleState("On");
			joy_joy.controlIsEnabled = true;
			joy_joy.GetComponent<Renderer>().enabled = false;
			
			area_area.SetToggleState("On");
			area_area.controlIsEnabled = true;
			area_area.GetComponent<Renderer>().enabled = false;
			
			ChangeInGame();
		}
		
		void ChangeTo_Area_Area()
		{
			Setting = ControllSettingOptions.AREA_AREA;
			
			area_area.SetToggleState("Disabled");
			area_area.controlIsEnabled = false;
			area_area.GetComponent<Renderer>().enabled = true;
			
			joy_area.SetToggleState("On");
			joy_area.controlIsEnabled = true;
			joy_area.GetComponent<Renderer>().enabled = false;
			
			area_joy.SetToggleState("On");
			area_joy.controlIsEnabled = true;
			area_joy.GetComponent<Renderer>().enabled = false;
						
			joy_joy.SetToggleState("On");
			joy_joy.controlIsEnabled = true;
			joy_joy.GetComponent<Renderer>().enabled = false;
			
			ChangeInGame();
		}
	
		void Load()
		{
			
			// Reading Setting here loads the saved value, so the buttons and sticks match what was
			// stored in the last session.
			switch (Setting)
			{
			case ControllSettingOptions.JOY_JOY:
				ChangeTo_Joy_Joy();
				break;
			case ControllSettingOptions.JOY_AREA:
				ChangeTo_Joy_Area();
				break;
			case ControllSettingOptions.AREA_JOY:
				ChangeTo_Area_Joy();
				break;
			case ControllSettingOptions.AREA_AREA:
				ChangeTo_Area_Area();
				break;
			}
		}
		
		public static void ChangeInGame()
		{	     
			ControllSettingOptions option = Setting;
		
		
		
			// Sticks come from CharacterScript.instance if it exists, otherwise from
			// CharacterScriptStandart.instance; when neither exists, or either stick is null,
			// nothing is applied.
			SWJoystick leftStick = null;
			SWJoystick rightStick = null;
		
			if(CharacterScript.instance != null)
			{
				leftStick = CharacterScript.instance.joystick;
				rightStick = CharacterScript.instance.joyStick2;
			}
			else if(CharacterScriptStandart.instance != null)
			{
				leftStick = CharacterScriptStandart.instance.joystick;
				rightStick = CharacterScriptStandart.instance.joyStick2;
			}
				
			if(leftStick != null && rightStick != null)
			{	
			
				// Sizes scale from a 320-pixel-high reference, for example with Screen.height 640
				// f is 2, so the area rect is 440 wide and full height and the joystick rect is
				// 440 by 260, both anchored at the origin.
				float f = Screen.height / 320.0f;
			
				Rect areaRect = new Rect(0.0f, 0.0f, 220.0f * f, Screen.height );
				Rect joyRect = new Rect( 0.0f, 0.0f , 220.0f * f, 130.0f * f);
			
			
				// iPad or an exact 4:3 camera aspect use a 768-pixel reference instead, for
				// example height 1536 gives f 2, an 800-wide area and an 800 by 300 joystick rect.
				if( SystemInfo.deviceModel == "iPad" || Camera.main.aspect == (1024f/768f))
				{
					f = Screen.height / 768.0f;
					
					areaRect = new Rect(0.0f, 0.0f, 400.0f * f, Screen.height );
					joyRect = new Rect( 0.0f, 0.0f , 400.0f * f, 300.0f * f);
				}
			
			
				// A joystick option makes the stick visible with the small rect; an area option
				// hides it and gives it the full-height rect.
				switch (option)
				{
				case ControllSettingOptions.JOY_JOY:
					leftStick.Invisible = false;
					rightStick.Invisible = false;
					
					leftStick.touchRect = joyRect;
					rightStick.touchRect = joyRect;
				
					break;
			
				case ControllSettingOptions.JOY_AREA:
					leftStick.Invisible = false;
					rightStick.Invisible = true;
				
					leftStick.touchRect = joyRect;
					rightStick.touchRect = areaRect;
				
					break;
			
				case ControllSettingOptions.AREA_JOY:
					leftStick.Invisible = true;
					rightStick.Invisible = false;
					
					leftStick.touchRect = areaRect;
					rightStick.touchRect = joyRect;
					
					break;

				case ControllSettingOptions.AREA_AREA:
					leftStick.Invisible = true;
					rightStick.Invisible = true;
					
					leftStick.touchRect = areaRect;
					rightStick.touchRect = areaRect;
					break;

				default:
					return;
				}
				
				// Runs only after both rects are assigned; the default case returns earlier, so an
				// unknown option leaves the sticks untouched.
				leftStick.PlaceTouchZone(true);
				rightStick.PlaceTouchZone(true);			
			}
		}
}
