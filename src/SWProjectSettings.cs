/*
 * Holds per-project build and service settings (ad unit ids, analytics keys, store and more-games
 * links, network addresses and ports) in one ScriptableObject asset, read and written only through
 * static properties. Each static property goes through Instance, which on first use loads the
 * asset from Resources and otherwise falls back to a new in-memory object carrying the field
 * initializer values. Each setter writes its backing field and then calls DirtyEditor, directly or
 * through another property. Several combined properties choose between the Google Play and Amazon
 * variant of a value by reading androidVersion, so that setting decides which field they read or
 * write.
 */
using UnityEngine;

/// <summary>
/// All stored values are private serialized fields, so callers reach them only through the static
/// accessors and never need a reference to the asset itself.
/// </summary>
public class SWProjectSettings : ScriptableObject
{
	// the name of the swSettings asset
	const string swSettingsAssetName = "GOFSettings";
	// the name of the path where the settings asset is kept
	const string swSettingsPath = "Prinoro/BuildTools/Resources";
	// the name of the extension of the swSettings asset
	const string swSettingsAssetExtension = ".asset";

	/// <summary>
	/// Cached result of the first Instance lookup; nothing in this class clears it, so later
	/// accesses reuse the same object.
	/// </summary>
	private static SWProjectSettings instance;

	/// <summary>
	/// SerializeField makes Unity store these private fields in the asset; without it the values
	/// entered for the asset would not be kept.
	/// </summary>
	[SerializeField]
	private bool _showDebugLog;
	[SerializeField]
	private AndroidVersion _androidVersion;
	[SerializeField]
	private bool _iosIapIsSandbox;
	[SerializeField]
	private string _appodeal_appKey = string.Empty;
	[SerializeField]
	private string _appodeal_appKeyIOS = string.Empty;
	[SerializeField]
	private string _pathIOSCopyDirectory;
	[SerializeField]
	private string _pathWP8CopyDirectory;
	[SerializeField]
	private string _wp8ApplicationId;
	[SerializeField]
	private bool _appodealTestModeEnabled;
	[SerializeField]
	private string _wp8WindowsPhoneAdsMainBanner;
	[SerializeField]
	private string _wp8WindowsPhoneAdsPauseBanner;

	[SerializeField]
	private string _flurryApiKey_AndroidGooglePlay;
	[SerializeField]
	private string _flurryApiKey_AndroidAmazon;
	[SerializeField]
	private string _flurryApiKey_iOS;
	[SerializeField]
	private string _flurryApiKey_wp8;
	[SerializeField]
	private string _storeURL_AndroidGooglePlay;
	[SerializeField]
	private string _storeURL_AndroidAmazon;
	[SerializeField]
	private string _storeURL_iOS;
	[SerializeField]
	private string _storeURL_wp8;
	[SerializeField]
	private string _shareDownloadURL;

	[SerializeField]
	private string _moreGamesURL_Google;
	[SerializeField]
	private string _moreGamesURL_Amazon;
	[SerializeField]
	private string _moreGamesURL_Apple;
	[SerializeField]
	private string _moreGamesURL_WindowPhone;

	[SerializeField]
	private bool _androidManifestNeedsUpdate;

	[SerializeField]
	private string _admob_AndroidBannerId = string.Empty;
	[SerializeField]
	private string _admob_AndroidInterstitialId = string.Empty;
	[SerializeField]
	private string _admob_iOSBannerId = string.Empty;
	[SerializeField]
	private string _admob_iOSInterstitialId = string.Empty;
	[SerializeField]
	private string _admob_wp8BannerId = string.Empty;
	[SerializeField]
	private string _admob_wp8InterstitialId = string.Empty;
	[SerializeField]
	private bool _admob_wp8TestMode;
	[SerializeField]
	private string _admob_iOSMoreGamesBannerId = string.Empty;
	[SerializeField]
	private string _admob_AndroidMoreGamesBannerId = string.Empty;
	[SerializeField]
	private string _admob_wp8MoreGamesBannerId = string.Empty;
	[SerializeField]
	private string _admob_iOSPauseScreenBannerId = string.Empty;
	[SerializeField]
	private string _admob_AndroidPauseScreenBannerId = string.Empty;
	[SerializeField]
	private string _admob_wp8PauseScreenBannerId = string.Empty;
	[SerializeField]
	private string _admob_iOSPromotionScreenBannerId = string.Empty;
	[SerializeField]
	private string _admob_AndroidPromotionScreenBannerId = string.Empty;
	[SerializeField]
	private string _admob_wp8PromotionScreenBannerId = string.Empty;

	[SerializeField]
	private string _TNet_serverAddress = string.Empty;
	/// <summary>
	/// Connect and lobby ports both default to 5129 and stay equal until one of them is set on its
	/// own.
	/// </summary>
	[SerializeField]
	private int _TNet_serverConnectPort = 5129;
	[SerializeField]
	private int _TNet_serverLobbyPort = 5129;

	/// <summary>
	/// Exposed under the name LocalLobbyPort, not under a Wifi name.
	/// </summary>
	[SerializeField]
	private int _Wifi_Port = 25001;
	[SerializeField]
	private int _Bluetooth_Port = 28000;
	[SerializeField]
	private string _network_GameName = "swBattleshipNetworkGame";

	[SerializeField]
	private string _gps_ApplicationId = string.Empty;

	[SerializeField]
	private string _amazonAds_AppKey = string.Empty;
	[SerializeField]
	private bool _amazonAds_TestEnabled;

	/// <summary>
	/// The app id and security token fields come in pairs per store; the combined sponsorPay
	/// properties choose one of each pair through androidVersion.
	/// </summary>
	[SerializeField]
	private string _sponsorPay_appleAppId;
	[SerializeField]
	private string _sponsorPay_googleAppId;
	[SerializeField]
	private string _sponsorPay_amazonAppId;
	[SerializeField]
	private string _sponsorPay_appleSecurityToken;
	[SerializeField]
	private string _sponsorPay_googleSecurityToken;
	[SerializeField]
	private string _sponsorPay_amazonSecurityToken;

	#region Singleton Implementation
	public static SWProjectSettings Instance
	{
		get
		{
			// ReferenceEquals tests the raw reference and bypasses Unity's overloaded == operator,
			// so only a reference that was never assigned starts a new lookup.
			if(object.ReferenceEquals(instance, null))
			{
				// The as cast yields null when no asset has this name or when the asset found is
				// of another type, and both cases lead to the fallback below.
				instance = Resources.Load(swSettingsAssetName) as SWProjectSettings;
				if(object.ReferenceEquals(instance, null)) 
				{
					// The fallback object is not loaded from any asset, so every value starts from
					// its field initializer, for example TNet ports 5129, Bluetooth port 28000 and
					// empty strings for the AdMob ids.
					instance = SWProjectSettings.CreateInstance<SWProjectSettings>();
				}
			}
			
			return instance;
		}
	}
	#endregion

	#region Settings Properties
	public static bool showDebugLog
	{
		get{ return Instance._showDebugLog; }
		set{ Instance._showDebugLog = value;DirtyEditor(); }
	}

	public static AndroidVersion androidVersion
	{
		get{ return Instance._androidVersion; }
		set{ 
			Instance._androidVersion = value;
			DirtyEditor();
		}
	}

	public static bool iosIapIsSandbox
	{
		get{ return Instance._iosIapIsSandbox; }
		set{
			Instance._iosIapIsSandbox = value;
			DirtyEditor();
		}
	}

	public static string pathIOSCopyDirectory
	{
		get{ return Instance._pathIOSCopyDirectory; }
		set{ 
			Instance._pathIOSCopyDirectory = value;
			DirtyEditor();
		}
	}

	public static string pathWP8CopyDirectory
	{
		get{ return Instance._pathWP8CopyDirectory; }
		set{ 
			Instance._pathWP8CopyDirectory = value;
			DirtyEditor();
		}
	}

	public static string wp8ApplicationId
	{
		get{ return Instance._wp8ApplicationId; }
		set{
			Instance._wp8ApplicationId = value;
			DirtyEditor();
		}
	}

	public static string appodealAppKey
	{
		get{ return Instance._appodeal_appKey; }
		set{
			Instance._appodeal_appKey = value;
			DirtyEditor();
		}
	}

	public static bool appodealTestMode
	{
		get{ return Instance._appodealTestModeEnabled; }
		set{
			Instance._appodealTestModeEnabled = value;
			DirtyEditor();
		}
	}

	public static string wp8WindowsPhoneAdsMainBanner
	{
		get{ return Instance._wp8WindowsPhoneAdsMainBanner; }
        set
        {
            Instance._wp8WindowsPhoneAdsMainBanner = value;
            DirtyEditor();
        }
	}

	public static string wp8WindowsPhoneAdsPauseBanner
	{
		get{ return Instance._wp8WindowsPhoneAdsPauseBanner; }
        set
        {
            Instance._wp8WindowsPhoneAdsPauseBanner = value;
            DirtyEditor();
        }
	}

	public static string flurryApiKey_AndroidGooglePlay
	{
		get { return Instance._flurryApiKey_AndroidGooglePlay; }
		set{
			Instance._flurryApiKey_AndroidGooglePlay = value;
            DirtyEditor();
		}
	}

	public static string flurryApiKey_AndroidAmazon
	{
		get { return Instance._flurryApiKey_AndroidAmazon; }
		set{
			Instance._flurryApiKey_AndroidAmazon = value;
            DirtyEditor();
		}
	}

	public static string flurryApiKey_iOS
	{
		get { return Instance._flurryApiKey_iOS; }
		set{
			Instance._flurryApiKey_iOS = value;
            DirtyEditor();
		}
	}

	public static string flurryApiKey_wp8
	{
		get { return Instance._flurryApiKey_wp8; }
		set{
			Instance._flurryApiKey_wp8 = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Read-only combined key with a single test: GooglePlay returns the Google Play key and any
	/// other androidVersion returns the Amazon key. The iOS and wp8 keys are never chosen here.
	/// </summary>
	public static string flurryApiKey
	{
		get {
			if(androidVersion == AndroidVersion.GooglePlay)
				return flurryApiKey_AndroidGooglePlay;
			else
				return flurryApiKey_AndroidAmazon;
		}
	}

	public static string storeURL_AndroidGooglePlay
	{
		get { return Instance._storeURL_AndroidGooglePlay; }
		set{
			Instance._storeURL_AndroidGooglePlay = value;
            DirtyEditor();
		}
	}

	public static string storeURL_AndroidAmazon
	{
		get { return Instance._storeURL_AndroidAmazon; }
		set{
			Instance._storeURL_AndroidAmazon = value;
            DirtyEditor();
		}
	}

	public static string storeURL_iOS
	{
		get { return Instance._storeURL_iOS; }
		set{
			Instance._storeURL_iOS = value;
            DirtyEditor();
		}
	}

	public static string storeURL_wp8
	{
		get { return Instance._storeURL_wp8; }
		set{
			Instance._storeURL_wp8 = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Uses the same test as flurryApiKey, so with androidVersion set to Amazon this returns
	/// storeURL_AndroidAmazon, and with GooglePlay it returns storeURL_AndroidGooglePlay.
	/// </summary>
	public static string storeURL
	{
		get {
            if (androidVersion == AndroidVersion.GooglePlay)
				return storeURL_AndroidGooglePlay;
			else
				return storeURL_AndroidAmazon;
		}
	}

	public static string shareDownloadURL
	{
		get{ return Instance._shareDownloadURL; }
		set{ 
            Instance._shareDownloadURL = value;
            DirtyEditor();
		}
	}

	public static string moreGamesURL_Google
	{
		get { return Instance._moreGamesURL_Google; }
		set{
			Instance._moreGamesURL_Google = value;
            DirtyEditor();
		}
	}

	public static string moreGamesURL_Amazon
	{
		get { return Instance._moreGamesURL_Amazon; }
		set{
			Instance._moreGamesURL_Amazon = value;
            DirtyEditor();
		}
	}

	public static string moreGamesURL_Apple
	{
		get { return Instance._moreGamesURL_Apple; }
		set{
            Instance._moreGamesURL_Apple = value;
            DirtyEditor();
		}
	}

	public static string moreGamesURL_WindowPhone
	{
		get { return Instance._moreGamesURL_WindowPhone; }
		set{
			Instance._moreGamesURL_WindowPhone = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Tests for Amazon rather than GooglePlay, so any value other than Amazon selects the Google
	/// field. Getter and setter apply the same test, which means a value assigned here is the one
	/// read back as long as androidVersion stays unchanged.
	/// </summary>
	public static string moreGamesURL
	{
		get
		{
			if(androidVersion == AndroidVersion.Amazon)
				return moreGamesURL_Amazon;
			else
				return moreGamesURL_Google;
		}
		set
		{
			// Assigns through the per-store property, which writes the field and then calls
			// DirtyEditor.
			if(androidVersion == AndroidVersion.Amazon)
				moreGamesURL_Amazon = value;
			else
				moreGamesURL_Google = value;
		}
	}

	/// <summary>
	/// Only stored and returned here; nothing in this class reads it or changes it apart from this
	/// setter.
	/// </summary>
	public static bool androidManifestNeedsUpdate
	{
		get{ return Instance._androidManifestNeedsUpdate; }
		set{
			Instance._androidManifestNeedsUpdate = value;
            DirtyEditor();
		}
	}

	public static string admob_AndroidBannerId
	{
		get{ return Instance._admob_AndroidBannerId; }
		set{
			Instance._admob_AndroidBannerId = value;
            DirtyEditor();
		}
	}

	public static string admob_AndroidInterstitialId
	{
		get{ return Instance._admob_AndroidInterstitialId; }
		set{
			Instance._admob_AndroidInterstitialId = value;
            DirtyEditor();
		}
	}

	public static string admob_iOSBannerId
	{
		get{ return Instance._admob_iOSBannerId; }
		set{
			Instance._admob_iOSBannerId = value;
            DirtyEditor();
		}
	}

	public static string admob_iOSInterstitialId
	{
		get{ return Instance._admob_iOSInterstitialId; }
		set{
			Instance._admob_iOSInterstitialId = value;
            DirtyEditor();
		}
	}

	public static string admob_wp8BannerId
	{
		get{ return Instance._admob_wp8BannerId; }
		set{
			Instance._admob_wp8BannerId = value;
            DirtyEditor();
		}
	}

	public static string admob_wp8InterstitialId
	{
		get { return Instance ._admob_wp8InterstitialId; }
		set{
			Instance._admob_wp8InterstitialId = value;
            DirtyEditor();
		}
	}

	public static string admob_iOSMoreGamesBannerId
	{
		get{ return Instance._admob_iOSMoreGamesBannerId; }
		set{
			Instance._admob_iOSMoreGamesBannerId = value;
            DirtyEditor();
		}
	}

	public static string admob_AndroidMoreGamesBannerId
	{
		get{ return Instance._admob_AndroidMoreGamesBannerId; }
		set{
			Instance._admob_AndroidMoreGamesBannerId = value;
            DirtyEditor();
		}
	}

	public static string admob_wp8MoreGamesBannerId
	{
		get{ return Instance._admob_wp8MoreGamesBannerId; }
		set{
			Instance._admob_wp8MoreGamesBannerId = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Forwards to the Android more-games id no matter what androidVersion holds; assigning here
	/// goes through the Android setter, so DirtyEditor still runs.
	/// </summary>
	public static string admobMoreGamesBannerId
	{
		set{ admob_AndroidMoreGamesBannerId = value; }
		get{ return admob_AndroidMoreGamesBannerId; }
	}

	/// <summary>
	/// Alias for the Android banner id only; iOS and wp8 ids are reached only through their own
	/// properties.
	/// </summary>
	public static string admobBannerId
	{
		set{ admob_AndroidBannerId = value; }
		get{ return admob_AndroidBannerId; }
	}

	/// <summary>
	/// Alias for the Android interstitial id, with the same forwarding as the banner alias above.
	/// </summary>
	public static string admobInterstitialId
	{
		set{ admob_AndroidInterstitialId = value; }
		get{ return admob_AndroidInterstitialId; }
	}

	public static string admob_iOSPauseScreenBannerId
	{
		get{ return Instance._admob_iOSPauseScreenBannerId; }
		set{
			Instance._admob_iOSPauseScreenBannerId = value;
            DirtyEditor();
		}
	}

	public static string admob_AndroidPauseScreenBannerId
	{
		get{ return Instance._admob_AndroidPauseScreenBannerId; }
		set{
			Instance._admob_AndroidPauseScreenBannerId = value;
            DirtyEditor();
		}
	}

	public static string admob_wp8PauseScreenBannerId
	{
		get{ return Instance._admob_wp8PauseScreenBannerId; }
		set{
			Instance._admob_wp8PauseScreenBannerId = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Pause-screen alias that likewise reads and writes only the Android id.
	/// </summary>
	public static string admobPauseScreenBannerId
	{
		set{ admob_AndroidPauseScreenBannerId = value; }
		get{ return admob_AndroidPauseScreenBannerId; }
	}

	public static string admob_iOSPromotionScreenBannerId
	{
		get{ return Instance._admob_iOSPromotionScreenBannerId; }
		set{
			Instance._admob_iOSPromotionScreenBannerId = value;
            DirtyEditor();
		}
	}

	public static string admob_AndroidPromotionScreenBannerId
	{
		get{ return Instance._admob_AndroidPromotionScreenBannerId; }
		set{
			Instance._admob_AndroidPromotionScreenBannerId = value;
            DirtyEditor();
		}
	}

	public static string admob_wp8PromotionScreenBannerId
	{
		get{ return Instance._admob_wp8PromotionScreenBannerId; }
		set{
			Instance._admob_wp8PromotionScreenBannerId = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Promotion-screen alias that likewise reads and writes only the Android id.
	/// </summary>
	public static string admobPromotionScreenBannerId
	{
		set{ admob_AndroidPromotionScreenBannerId = value; }
		get{ return admob_AndroidPromotionScreenBannerId; }
	}

	public static bool admob_wp8TestMode
	{
		get{ return Instance._admob_wp8TestMode; }
		set{
			Instance._admob_wp8TestMode = value;
            DirtyEditor();
		}
	}

	public static string TNet_serverAddress
	{
		get{ return Instance._TNet_serverAddress; }
		set{
			Instance._TNet_serverAddress = value;
            DirtyEditor();
		}
	}

	public static int TNet_serverConnectPort
	{
		get{ return Instance._TNet_serverConnectPort; }
		set{
			Instance._TNet_serverConnectPort = value;
            DirtyEditor();
		}
	}

	public static int TNet_serverLobbyPort
	{
		get{ return Instance._TNet_serverLobbyPort; }
		set{
			Instance._TNet_serverLobbyPort = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Backed by the _Wifi_Port field, so reading it gives 25001 unless the asset or a setter has
	/// changed that field.
	/// </summary>
	public static int LocalLobbyPort
	{
		get{ return Instance._Wifi_Port; }
		set{
			Instance._Wifi_Port = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Default 28000 comes from the field initializer when the fallback instance is used.
	/// </summary>
	public static int Bluetooth_Port
	{
		get{ return Instance._Bluetooth_Port; }
		set{
			Instance._Bluetooth_Port = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Defaults to the initializer string on the field when no stored value replaces it.
	/// </summary>
	public static string Network_GameName
	{
		get{ return Instance._network_GameName; }
		set{
			Instance._network_GameName = value;
            DirtyEditor();
		}
	}

	public static string gps_ApplicationId
	{
		get{ return Instance._gps_ApplicationId; }
		set{
			Instance._gps_ApplicationId = value;
            DirtyEditor();
		}
	}

	public static string amazonAds_AppKey
	{
		get{ return Instance._amazonAds_AppKey; }
		set{
			Instance._amazonAds_AppKey = value;
            DirtyEditor();
		}
	}

	public static bool amazonAds_TestEnabled
	{
		get{ return Instance._amazonAds_TestEnabled; }
		set{
			Instance._amazonAds_TestEnabled = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Reads _androidVersion directly, with the same result as the androidVersion property: with
	/// Amazon it returns and sets the Amazon app id, otherwise the Google one. A set changes only
	/// the selected field and leaves the other store's id as it was.
	/// </summary>
	public static string sponsorPayAppId
	{
		get { return Instance._androidVersion == AndroidVersion.Amazon ? Instance._sponsorPay_amazonAppId : Instance._sponsorPay_googleAppId; }
		set
		{
			// The branch test matches the getter's, so a value written here is the one the getter
			// returns while androidVersion stays the same.
			if(Instance._androidVersion == AndroidVersion.Amazon)
				Instance._sponsorPay_amazonAppId = value;
			else
				Instance._sponsorPay_googleAppId = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Chooses the token in the same way as sponsorPayAppId, so with androidVersion GooglePlay both
	/// return the Google pair and a set leaves the Amazon token untouched.
	/// </summary>
	public static string sponsorPaySecurityToken
	{
		get { return Instance._androidVersion == AndroidVersion.Amazon ? Instance._sponsorPay_amazonSecurityToken : Instance._sponsorPay_googleSecurityToken; }
		set
		{
			if(Instance._androidVersion == AndroidVersion.Amazon)
				Instance._sponsorPay_amazonSecurityToken = value;
			else
				Instance._sponsorPay_googleSecurityToken = value;
            DirtyEditor();
		}
	}

	/// <summary>
	/// Called after every field write, either by the setter itself or through the per-field setter
	/// that an alias or combined property forwards to.
	/// </summary>
	private static void DirtyEditor()
	{
	}
	#endregion
}
