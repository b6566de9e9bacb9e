/*
 * Holds static game-wide settings and platform callbacks. Look-rotation speeds and the remove-ads
 * flag are saved through SWPlayerPrefs, and the speed setters also push the new value to the live
 * character controller when one exists. nextLevelToLoad tells the loading scene which scene to
 * open next. The banner, store-loaded and purchase callbacks check which scene singleton is
 * present, StartScreenScript or MazeBuilder, and whether the maze is paused, to decide what UI to
 * change.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	//standart 90,90
	public static float standartRotationSpeedX = 90;
	public static float standartRotationSpeedY = 90;
	public static float minRotationSpeedX = 40;
	public static float maxRotationSpeedX = 130;
	public static float minRotationSpeedY = 40;
	public static float maxRotationSpeedY = 130;
	
	public static bool AdsRemoved
	{
		// Read from prefs on every access and false when the key is missing; HasAdsRemovedSave
		// tells a missing key apart from a saved false.
		get { return SWPlayerPrefs.GetBool("removed",false);}
		set {SWPlayerPrefs.SetBool("removed",value);}
	}
	/// <summary>
	/// Starts as "Maze" and is overwritten before the loading scene loads, for example with
	/// "StartScene" from the end screen.
	/// </summary>
	public static string nextLevelToLoad = "Maze";
	public static bool forcePause = false;
	public static bool storeLoaded = false;
	
	public static void SetQualityLevelByDevice()
	{
		//quality = 0 -> very low; 1-> low; 2 -> middle; 3 -> high; 4-> very high
		QualitySettings.SetQualityLevel(0);
	}
	
	public static bool HasAdsRemovedSave()
	{
		return SWPlayerPrefs.HasKey("removed");
	}
	
	public static bool HasPlayedTheGameBefore()
	{
		// Having a saved maze time counts as having played before.
		return SWPlayerPrefs.HasKey("TimeInMaze");
	}
	
	public static float CurrentRotationSpeedX
	{
		get
		{
			// Falls back to standartRotationSpeedX, 90, when nothing has been saved.
			return SWPlayerPrefs.GetFloat("rotationSpeedX", standartRotationSpeedX);
		}
		
		set
		{
			SWPlayerPrefs.SetFloat("rotationSpeedX",value);
			// The value is saved even with no character present; the check just keeps a running
			// controller in sync.
			if(CharacterScript.instance != null)
			{
				CharacterScript.instance.firstPersonController.rotationSpeed.x = value;
			}
		}
	}
	
	public static float CurrentRotationSpeedY
	{
		get
		{
			return SWPlayerPrefs.GetFloat("rotationSpeedY", standartRotationSpeedY);
		}
		
		set
		{
			SWPlayerPrefs.SetFloat("rotationSpeedY",value);
			if(CharacterScript.instance != null)
			{
				CharacterScript.instance.firstPersonController.rotationSpeed.y = value;
			}
		}
	}
	
	//notifications 
	public static void ApplicationDidEnterBackground()
	{
		Debug.Log("Unity ApplicationDidEnterBackground");
		
		if(Everyplay.SharedInstance.IsRecording() && Everyplay.SharedInstance.IsPaused())
		{
			// Set only when recording is active and paused; nothing here clears it.
			forcePause = true;
			Debug.Log("Force Pause");
		}
	}
	
	public static void ApplicationDidBecameActive()
	{
		Debug.Log("Unity ApplicationDidBecameActive");
		
	}
	
	public static void FlurryLogRotationSpeedSetup()
	{
	}
	
	public static void BannerAdReceived()
	{
		// Top banner is allowed in menus (no maze) or while the maze is paused.
		if(MazeBuilder.instance == null || (MazeBuilder.instance != null && MazeBuilder.instance.pause))
		{
			Debug.Log("Unity - Display Banner");
		}
		else
		{
			Debug.Log("Unity - Don't display Banner in Game - Game is not paused");
		}
	}
	
	public static void BannerBottomAdReceived()
	{
		// Bottom banner is the opposite case: only during unpaused maze play.
		if(MazeBuilder.instance != null && !MazeBuilder.instance.pause)
		{
			Debug.Log("Unity - Display Banner Bottom");
		}	
		else
		{
			Debug.Log("Unity - Don't display Banner Bottom - Game is paused");
		}
	}
	
	public static ProductContainer removeAdsProduct;
	public static void StoreLoaded()
	{
		storeLoaded = true;
		PurchasableItem pItem = Unibiller.GetPurchasableItemById("gof.removeads");
		if(pItem != null)
		{
			// If the item is not found, removeAdsProduct stays null and the remove-ads option is
			// never offered below.
			removeAdsProduct = new ProductContainer(pItem.localizedTitle,pItem.localizedDescription,
			pItem.localizedPriceString, pItem.Id);
		}
		
		
		// Offer only on the start screen, with product data loaded and ads not already removed.
		if(StartScreenScript.instance != null && removeAdsProduct != null && !AdsRemoved)
		{
			StartScreenScript.instance.DisplayRemoveAds();
		}
	}
	
	public static void ProductPurchased()
	{
		Debug.Log("Ads Removed");
		if(StartScreenScript.instance != null)
		{
			StartScreenScript.instance.HideRemoveAdsButton();
			
			SWWrapper.HideBanner();
		}
		else if(MazeBuilder.instance != null && MazeBuilder.instance.pause)
		{
			SWWrapper.HideBanner();
		}
		// Saved in every case, so banners stay hidden on later launches even when none was hidden
		// right now.
		AdsRemoved = true;
		
	}
}
