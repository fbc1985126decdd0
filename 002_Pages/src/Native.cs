/*
 * Puts Android Java helper classes behind static methods for purchasing, the screen wake lock,
 * quitting, store and browser launch, the install referrer, local notifications, device checks and
 * orientation. A bridged call creates an AndroidJavaClass, invokes one static Java method and
 * catches any exception. A failed or missing bridge therefore yields a fixed fallback (false,
 * null, -1, true or no effect) instead of throwing. Several methods have empty bodies or return
 * constants, and GetPurchaseType caches its first successful result in m_purchaseType.
 */
using UnityEngine;
using System;

public static class Native
{
	/// <summary>
	/// These are store-kind codes; GetPurchaseType yields -1 rather than any of them while the Java
	/// lookup has not succeeded.
	/// </summary>
	public const int	PURCHASE_TYPE_GOOGLE = 0;
	public const string	BundleIdentifier = "tw.telbetix.aga";
	public const int	PURCHASE_TYPE_AMAZON = 1;
	public const int	PURCHASE_TYPE_AU = 2;

	/**
 	* 端末障害の種別.
 	*/
	[Flags]
	public	enum	InjusticeKind : uint
	{
		/// <summary>
		/// The flags combine with bitwise OR: the three top bits mark device states and the low
		/// bits mark detected tools. For example, 0x80000002 sets MASK_ROOTED and
		/// MASK_HAS_DEVICEFAKER.
		/// </summary>
		MASK_NONE				= 0x00000000,
		MASK_ROOTED				= 0x80000000,
		MASK_JAILBROKEN			= 0x40000000,
		MASK_ON_BLUESTACKS		= 0x20000000,
		MASK_HAS_SUPERUSER		= 0x00000001,
		MASK_HAS_DEVICEFAKER	= 0x00000002,
		MASK_HAS_MEMSPECTOR		= 0x00000004,
		MASK_HAS_GAMECIH		= 0x00000008,
	}

	public	enum	LocalNotification
	{
		TownBuildingComplete = 1,
		GachaTicketRemain = 2,
	}

	public static int GetPurchaseType()
	{
		// -1 means "not yet known". A failed Java call leaves it at -1, so the next call tries
		// again; any other result is served from the cache without calling Java again.
		if (m_purchaseType != -1)
		{
			return m_purchaseType;
		}

		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass("tw.telbetix.aga.AppHelper");
			m_purchaseType = appHelper.CallStatic<int>("getPurchaseType");
		}
		catch(Exception)
		{

		}

		return m_purchaseType;
	}
	
	private static int m_purchaseType = -1;

	private static bool isNativeTimeReceived = false;
	
	/// <summary>
	/// This has an empty body, as do HideIndicator, initPurchase, setReprocceingPurchasing,
	/// reproccesingPurchase and deleteDeferredTransaction, so calling them has no effect.
	/// </summary>
	public static void ShowIndicator()
	{
	}
	
	public static void HideIndicator()
	{
	}

	public static void initPurchase(string host, string token)
	{
	}
	
	public static void setReprocceingPurchasing(bool isReprocessing)
	{
	}
	
	/// <summary>
	/// Always reports that purchasing is possible.
	/// </summary>
	public static bool checkCanPurchase()
	{
		bool ret = true;
		return ret;
	}

	/// <summary>
	/// Always reports that no deferred purchase exists.
	/// </summary>
	public static bool isExistDeffered()
	{
		bool ret = false;
		return ret;
	}
	
	public static void reproccesingPurchase()
	{
	}

	/// <summary>
	/// If the Java call throws, at most one callback runs, with both arguments null: the purchase
	/// callback if it is set, otherwise the restore callback. Handlers must therefore accept nulls.
	/// </summary>
	public static void RequestPurchase(string productId, string userIdHash)
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass("tw.telbetix.aga.InAppBillingHelper");
			appHelper.CallStatic("requestMarket", productId, userIdHash);
		}
		catch (Exception)
		{
			//通知失敗の疑似成功コールバック
			if(NativeReceiver.OnCompletePurchaseAction != null)
				NativeReceiver.OnCompletePurchaseAction( null, null );	
			else if(NativeReceiver.OnCompleteRestoredPurchaseAction != null)
				NativeReceiver.OnCompleteRestoredPurchaseAction(null,null);
		}
	}
	
	public static void TrackPageView(string page)
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass("tw.telbetix.aga.AnalyticsHelper");
			appHelper.CallStatic("trackPageView", page);
		}
		catch(Exception)
		{
			
		}
	}

	public static void goGooglePlayGamesSignIn(){
		try{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass appHelper = new AndroidJavaClass("tw.telbetix.aga.GooglePlayGamesPlugin");
			appHelper.CallStatic("signin", activity);
		}catch(Exception){}
	}

	public static	bool	getScreenLockMode()
	{
		// Defaults to true, so a failed call or a null result (its Equals throws and is caught)
		// reports lock mode on. Any string other than exactly "true", compared case-sensitively,
		// gives false.
		bool	isDesideScreenLockMode=true;
		
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass("tw.telbetix.aga.AppHelper");
			string res = appHelper.CallStatic<string>("getScreenLockMode");
			isDesideScreenLockMode = res.Equals("true");
		}
		catch(Exception)
		{
		}

		return	isDesideScreenLockMode;
	}

	public static bool isLockScreen() {
		bool ret = false;

		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			// Reports the Java wake-lock state, or false when the call fails.
			ret = appHelper.CallStatic<bool>("isWakeLock");
		}
		catch(Exception)
		{

		}

		return ret;
	}

	public static	bool lockScreen()
	{
		bool locked = false;
		
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass("tw.telbetix.aga.AppHelper");
			// lockScreen and unlockScreen both return false when the call fails, the same as a
			// refused request.
			locked = appHelper.CallStatic<bool>("AcquireWakeLock");
		}
		catch(Exception)
		{
		}

		return locked;
	}
	
	public static	bool unlockScreen()
	{
		bool unlocked = false;

		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass("tw.telbetix.aga.AppHelper");
			unlocked = appHelper.CallStatic<bool>("ReleaseWakeLock");
		}
		catch(Exception)
		{
		}
		
		return unlocked;
	}
	
	public static bool IsAdsRemoved()
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass("tw.telbetix.aga.AppHelper");
			// Only an int of exactly 1 counts as removed; 0, any other value or a failed call
			// gives false.
			int res = appHelper.CallStatic<int>("isAdsRemoved");
			return (res == 1);
		}
		catch(Exception)
		{
		}

		return false;
	}
	
	public static void SetShopMenuButton(bool flag)
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass("tw.telbetix.aga.AppHelper");
			appHelper.CallStatic("setShopMode",flag);
		}
		catch(Exception)
		{
		}
	}
	
	public static bool IsNativeTimeReceived ()
	{
		return isNativeTimeReceived;
	}

	public static	void applicationQuit()
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			appHelper.CallStatic("quit");
		}
		catch(Exception)
		{

		}
	}	


	public static	void applicationQuitForce()
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			appHelper.CallStatic("quitForce");
		}
		catch(Exception)
		{
			
		}
	}	
	

	public static	void applicationQuitChange()
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			appHelper.CallStatic("quitChange");
		}
		catch(Exception)
		{
			
		}
	}	

	public static void launchMyselfMarket()
	{
		// The static call is tried first. Only if it throws is a second attempt made, by
		// constructing an instance of the same Java class and calling the same static method;
		// errors from that attempt are swallowed too.
		bool	is_gp_advanced = false;
		
		try
		{
			AndroidJavaClass	jc_advGP = new AndroidJavaClass("tw.telbetix.aga.KumaApiHelper");
			
			if(jc_advGP != null)
			{
				jc_advGP.CallStatic("GoGooglePlayMyself");
				is_gp_advanced = true;
			}
		}
		catch(Exception)
		{
			
		}
		
		if(is_gp_advanced)
			return;
		
		try
		{
			AndroidJavaObject	jo_normalGP = new AndroidJavaObject("tw.telbetix.aga.KumaApiHelper");
			
			jo_normalGP.CallStatic("GoGooglePlayMyself");
		}
		catch(Exception)
		{
			
		}
		
	}
	
	public static void ProcessKillCommit()
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			appHelper.CallStatic("ProcessKillCommit");
		}
		catch(Exception)
		{

		}
	}

	/// <summary>
	/// Reads the referrer as &amp;-separated key=value pairs and keeps keys a, p and c; for
	/// example, "a=x&amp;p=y&amp;c=z" sets fromAffiliate x, fromParam y and fromCode z. A string
	/// with no '&amp;', even "a=x", yields an object with none of the three assigned. A null
	/// referrer throws and returns null.
	/// </summary>
	public static UserFromAttributeData GetInstallReferrer()
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");

			UserFromAttributeData userFrom = new UserFromAttributeData();

			string installReferrer = appHelper.CallStatic<string>("GetInstallReferrerAtInstall");
			
			if( installReferrer.Contains("&") )
			{
				string[] tmp = installReferrer.Split('&');

				foreach( string a in tmp )
				{
					if( a.Contains("=") )
					{
						string[] tmp2 = a.Split('=');
						
						// Pieces with more than one '=' are skipped. "a=" splits into "a" and an
						// empty string, so it assigns an empty value. A key that appears twice
						// keeps its last value.
						if( tmp2.Length == 2)
						{
							
							if( tmp2[0] == "a" )
							{
								userFrom.fromAffiliate = tmp2[1];
							}
							
							if( tmp2[0] == "p" )
							{
								userFrom.fromParam = tmp2[1];
							}
							
							if( tmp2[0] == "c" )
							{
								userFrom.fromCode = tmp2[1];
							}
						}
						
					}
				}
			}

			return userFrom;
		}
		catch(Exception)
		{
		}

		return null;
	}

	public static bool CheckReferrerSendToAppBrowser()
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");

			return appHelper.CallStatic<bool>("CheckReferrerSendToAppBrowser");
		}
		catch(Exception)
		{
		}

		return false;
	}

	public static void BootBrowser(string url)
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			appHelper.CallStatic("BootBrowserIntent", url);
		}
		catch(Exception)
		{
		}
	}

	public static void RestorePurchasedItem(bool showErrorDialog)
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.InAppBillingHelper");
			appHelper.CallStatic ("restorePurchasedItem", showErrorDialog);
		}
		catch(Exception)
		{
		}
	}

	public static void OpenURL(string url)
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.KumaApiHelper");
			appHelper.CallStatic ("OpenURL", url);
		}
		catch(Exception)
		{
		}
	}

	/// <summary>
	/// Returns true only when the helper returns 1; a failed call leaves res at 0 and gives false.
	/// </summary>
	public static bool CheckInstallPackage(string pacakg_name)
	{
		int res = 0;
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			res = appHelper.CallStatic <int>( "checkInstallPackage" , pacakg_name );
		}
		catch(Exception)
		{
		}
		
		return (res == 1);
		
	}

	public static InjusticeKind checkRootedDevice()
	{
		InjusticeKind res = InjusticeKind.MASK_NONE;
		try
		{
			AndroidJavaClass	jc = new AndroidJavaClass("tw.telbetix.aga.CheatAppsChecker");
			// The int is cast to the uint-based enum in the default unchecked context, keeping its
			// bit pattern. A negative int with the top bit set therefore reads as MASK_ROOTED. A
			// failure leaves MASK_NONE.
			res = (InjusticeKind)jc.CallStatic<int>("checkRooted");
		}
		catch (Exception)	// UnityEngine.AndroidJavaException
		{
		}

		return res;
	}

	public static void PostLine( string message, Action action=null )
	{
		// LINEアプリがデバイスにインストールされていれば投稿
		string pacakg_name = "jp.naver.line.android";
		if (CheckInstallPackage (pacakg_name))
		{
			string url = "line://msg/text/{0}";
			// Escaping keeps spaces, & and other reserved characters in the message from breaking
			// the URL.
			string apiLink = string.Format(url, WWW.EscapeURL (message));
			OpenURL(apiLink);
		}

		// Runs whether or not anything was posted, so it is no sign that the post succeeded.
		if (action != null)
			action();
	}

	public static void SetupLocalNotification()
	{
		try
		{
			AndroidJavaClass	jc = new AndroidJavaClass("tw.telbetix.unity.LocalNotificationAlarmReceiver");
			if(jc != null)
			{
				jc.CallStatic("setup");
			}
		}
		catch (Exception)
		{
		}
	}

	public static void RegisterLocalNotification(int notificationId, string title, string body, int afterSeconds)
	{
		// A delay of 0 or less registers nothing and never reaches Java.
		if(afterSeconds <= 0)
			return;
		try
		{
			AndroidJavaClass	jc = new AndroidJavaClass("tw.telbetix.unity.LocalNotificationPlugin");
			if(jc != null)
			{
				jc.CallStatic("Register", notificationId, title, body, afterSeconds);
			}
		}
		catch (Exception)
		{
		}
	}

	public static bool CancelLocalNotification(int notificationId)
	{
		try
		{
			AndroidJavaClass	jc = new AndroidJavaClass("tw.telbetix.unity.LocalNotificationPlugin");
			if(jc != null)
			{
				jc.CallStatic("Cancel", notificationId);
			}
		}
		catch (Exception)
		{
		}
		// Returns true even when the Java call failed.
		return true;
	}

	public static void CancelAllLocalNotification()
	{
		try
		{
			AndroidJavaClass	jc = new AndroidJavaClass("tw.telbetix.unity.LocalNotificationPlugin");
			if(jc != null)
			{
				jc.CallStatic("CancelAll");
			}
		}
		catch (Exception)
		{
		}
	}

	public static void ClearLocalNotification(int notificationId)
	{
		try
		{
			AndroidJavaClass	jc = new AndroidJavaClass("tw.telbetix.unity.LocalNotificationPlugin");
			if(jc != null)
			{
				jc.CallStatic("clearLocalNotification", notificationId);
			}
		}
		catch (Exception)
		{
		}
	}

	public static bool CheckPermissionOfNotification()
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			return appHelper.CallStatic <bool>( "checkPermissionOfNotification" );
		}
		catch(Exception)
		{
		}

		// A failure is treated as permission granted.
		return true;
	}

	public static	void	getList(string a)
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			int i = appHelper.CallStatic<int>("showList",a);
		}
		catch(Exception)
		{
		
		}
	}

	public static void CopyToClipboard(string copyText)
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			appHelper.CallStatic("copyToClipboard",copyText);
		}
		catch(Exception){
		}
	}

	public static string getGameServicePlayerId(){
		string playerId = null;

		// ネイティブのソースコードでエラーが出てしまうので統一+整理するまではtry-cathc文でくくって保護してしまう

		try{
			// using disposes the Java class reference after the call; the result is null when the
			// call fails or Java returns null.
			using (AndroidJavaClass jc = new AndroidJavaClass("tw.telbetix.aga.AppHelper")) {
				playerId = jc.CallStatic<string> ("getGameServicePlayerId");
			}
		}
		catch( Exception )
		{
		}

		return playerId;
	}

	public static	string	GetDeviceModel()
	{
		// Always returns an empty string without calling into Java.
		string	device_model_name = string.Empty;

		return	device_model_name;
	}

	public static	string	GetStartParam(){
		try{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			return appHelper.CallStatic<string>("GetStartParam");
		}catch(Exception){
			// GetStartParam and GetNotificationStartParam both give null on failure, the same as
			// an absent parameter.
			return null;
		}
	}

	public static	string	GetNotificationStartParam()
	{
		string retParam = null;
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			retParam = appHelper.CallStatic<string>("GetNotificationStartParam");
		}
		catch(Exception)
		{
		}

		return retParam;
	}

	public static	void	ResetStartParams()
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			appHelper.CallStatic("ResetStartParams");
		}
		catch(Exception)
		{
		}
	}

	public static void setEnableBackKey(bool isEnable){
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			appHelper.CallStatic("setEnableBackKey",isEnable);
		}
		catch(Exception)
		{
		}
	}

	public static void deleteDeferredTransaction() {
	}

	public static void setOrientation(bool isPortrait) {
		// Unity's orientation and autorotate flags are set before the Java call, so they take
		// effect even if that call fails. Portrait also permits upside-down, and landscape permits
		// both left and right.
		if (isPortrait)
		{
    		Screen.orientation = ScreenOrientation.Portrait;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortraitUpsideDown = true;
		}
		else
		{
    		Screen.orientation = ScreenOrientation.LandscapeLeft;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortraitUpsideDown = false;
		}
		try
		{
			using (AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper"))
			{
				appHelper.CallStatic("setOrientation", isPortrait);
			}
		}
		catch(Exception)
		{
		}
	}

	public static bool isHeadsetConnected()
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			return appHelper.CallStatic<bool>("isHeadsetConnected");
		}
		catch(Exception)
		{
		}

		// isHeadsetConnected and hasOverlayPermission both report false when the call fails.
		return false;
	}

	public static bool hasOverlayPermission()
	{
		try
		{
			AndroidJavaClass appHelper = new AndroidJavaClass ("tw.telbetix.aga.AppHelper");
			return appHelper.CallStatic<bool>("hasOverlayPermission");
		}
		catch(Exception)
		{
		}

		return false;
	}
}
