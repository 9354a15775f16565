/*
 * Forwards game requests to an Android Java class through Unity's AndroidJavaClass: alerts,
 * sharing, several ad networks, a native text field, leaderboards and achievements, local
 * notifications and quitting. Each bridge call loads a fresh AndroidJavaClass from _getClassPath
 * and calls one of three static dispatchers, callVoid, callBoolean or callString, with a command
 * name and exactly four string arguments. Unused slots are filled with String.Empty so every call
 * keeps that fixed shape, and numbers are turned into text first. No state is kept between calls.
 * For asynchronous actions, the target and callback names are handed to the Java side as plain
 * strings.
 */
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Has no fields, so every static method is independent of the others on the C# side.
/// </summary>
public class CallJava
{
    /// <summary>
    /// Fully qualified Java class name loaded by every bridge call, so changing it redirects all
    /// methods at once. It must name the Java class exactly as packaged, with dots between the
    /// package parts.
    /// </summary>
    private static String _getClassPath()
    {
        return "jp.galbenor.unitybridge.UnityBridge";
    }

    /// <summary>
    /// ダイアログ
    /// </summary>
    /// <param name="message">メッセージ</param>
    /// <param name="buttons">ボタン数(1か2)</param>
    /// <param name="button1">ボタン名1</param>
    /// <param name="button2">ボタン名2</param>
    public static void Alert(String message, int buttons, String button1, String button2, String target, String callbackFunc)
    {
        // Packs the button count and both labels into one comma-separated string so that alert
        // still fits the four-argument shape. For example, 1, "O K" and an empty second label give
        // "1,O K,".
        String buttonsStr = buttons + "," + button1 + "," + button2;
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        // target and callbackFunc fill the last two slots, and SimpleAlert sends both of them
        // empty.
        bridge.CallStatic("callVoid", "alert", message, buttonsStr, target, callbackFunc);
    }
    
    public static void SimpleAlertWithCallback(String message, String target, String callbackFunc)
    {
        // A one-button alert whose dismissal is reported through target and callbackFunc.
        Alert(message, 1, "O K", String.Empty, target, callbackFunc);
    }

    public static void SimpleAlert(String message)
    {
        // A one-button alert with no callback, because both callback names are empty strings.
        Alert(message, 1, "O K", String.Empty, String.Empty, String.Empty);
    }

	/// <summary>
	/// シェア
	/// テキストやスクショの共有が可能
	/// </summary>
	/// <param name="shareType">シェアの種類(twitter,devmode,other)</param>
	/// <param name="message">メッセージ</param>
	/// <param name="target">コールバックのターゲット名</param>
	/// <param name="callbackFunc">コールバック関数名</param>
	public static void ShareText(String shareType, String message,String target, String callbackFunc)
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		// shareType picks the share route on the Java side, and the text and callback names are
		// passed on unchanged.
		bridge.CallStatic("callVoid", "shareText", shareType, message, target, callbackFunc);
	}
	
	/// <summary>
	/// 広告の表示
	/// </summary>
	/// <param name="adType">広告の種類(nend,appli,admob)</param>
	/// <param name="mediaID">NENDのAPIKey or Appliのアプリケーションkey or ADMOBのアドユニットID</param>
	/// <param name="spotID">NENDの場合のスポットID or uuid用の文字列(他はNone)</param>
	public static void ShowAd(String adType, String mediaID, String spotID)
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		// spotID is forwarded as is, and the fourth slot is only padding.
		bridge.CallStatic("callVoid", "showAd" , adType, mediaID,spotID,String.Empty);
	}
	
	/// <summary>
	/// 広告の非表示
	/// </summary>
	public static void HideAd()
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		// hideAd and removeAd take no data, so all four of their arguments are padding.
		bridge.CallStatic("callVoid", "hideAd" , String.Empty, String.Empty,String.Empty, String.Empty);
	}

	/// <summary>
	/// 広告の削除
	/// </summary>
	public static void RemoveAd()
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		bridge.CallStatic("callVoid", "removeAd" , String.Empty, String.Empty,String.Empty, String.Empty);
	}
	
	/// <summary>
	/// 広告いちのセット
	/// </summary>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	/// <param name="addHalf">Add half.</param>
	public static void SetAdPosition(float x, float y, int addHalf)
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		// Numbers are sent as text in the invariant culture, so 1.5f is "1.5" and -2 is "-2" in
		// every locale.
		bridge.CallStatic("callVoid", "setAdPosition" , x.ToString(CultureInfo.InvariantCulture), y.ToString(CultureInfo.InvariantCulture), addHalf.ToString(CultureInfo.InvariantCulture), String.Empty);
	}

    /// <summary>
    /// NENDの広告初期化
    /// </summary>
    /// <param name="apiKey">API Key.</param>
    /// <param name="spotID">Spot I.</param>
    public static void SetupNendInterstitial(string apiKey, int spotID)
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        // spotID is sent as its decimal text, so 12345 becomes "12345".
        bridge.CallStatic("callVoid", "setupNendInterstitial", apiKey, spotID + "", String.Empty, String.Empty);
    }

    /// <summary>
    /// Shows the nend interstitial ad.
    /// </summary>
    public static void ShowNendInterstitial()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "showNendInterstitial", String.Empty, String.Empty, String.Empty, String.Empty);
    }

    /// <summary>
    /// Shows the ad mo b320x100 ad.
    /// </summary>
    /// <param name="adUnitID">Ad unit I.</param>
    /// <param name="y">The y coordinate.</param>
    public static void ShowAdMob320x100Ad(string adUnitID, float y)
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        // The y position is sent as a float string, in the same invariant format as setAdPosition.
        bridge.CallStatic("callVoid", "showAdMob320x100Ad", adUnitID, y.ToString(CultureInfo.InvariantCulture), String.Empty, String.Empty);
    }

    /// <summary>
    /// Removes the ad mo b320x100 ad.
    /// </summary>
    public static void RemoveAdMob320x100Ad()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "removeAdMob320x100Ad", String.Empty, String.Empty, String.Empty, String.Empty);
    }

    /// <summary>
    /// Sets up the Appli promotion.
    /// </summary>
    public static void SetupAppliPromotion()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "setupAppliPromotion", String.Empty, String.Empty, String.Empty, String.Empty);
    }

	public static void ShowAppliPromotion(string appKey)
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		bridge.CallStatic("callVoid", "showAppliPromotion", appKey, String.Empty,String.Empty,String.Empty);
	}
	
	public static bool IsFirstTimeAppliPromotion()
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		// CallStatic<bool> returns whatever boolean the Java callBoolean dispatcher yields for
		// this command.
		return bridge.CallStatic<bool>("callBoolean", "isFirstTimeAppliPromotion",String.Empty,String.Empty,String.Empty,String.Empty);
	}
	
	public static void ShowAdMobInterstitial(string adUnitID ,String target, String callbackFunc)
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		// Unlike Alert and ShareText, the callback names sit in the second and third slots here,
		// so the Java command has to read them from those positions.
		bridge.CallStatic("callVoid", "showAdMobInterstitial", adUnitID, target, callbackFunc,String.Empty);
	}

	//////////////////////////////////////////////////
	// Adcrops
	//////////////////////////////////////////////////
	public static void ShowAdcropsTelopAd(float posY)
	{
		
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		// posY goes in the first slot in invariant format, so 0.25f becomes "0.25".
		bridge.CallStatic("callVoid", "showAdcropsTelopAd" , posY.ToString(CultureInfo.InvariantCulture), String.Empty, String.Empty,String.Empty);
	}
	
	public static void RemoveAdcropsTelopAd()
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		bridge.CallStatic("callVoid", "removeAdcropsTelopAd" ,String.Empty, String.Empty,String.Empty,String.Empty);
	}
    public static void ShowIndicator()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "showIndicator" , String.Empty, String.Empty, String.Empty, String.Empty);
    }
    public static void HideIndicator()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "hideIndicator", String.Empty, String.Empty, String.Empty, String.Empty);
    }

	public static void ShowAdcropsIcon(string icons, float iconSize)
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		// icons is passed through untouched, and iconSize becomes invariant text in the second
		// slot.
		bridge.CallStatic("callVoid", "showAdcropsIcon", icons,iconSize.ToString(CultureInfo.InvariantCulture),String.Empty,String.Empty);
	}
	
	public static void HideAdcropsIcon()
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		bridge.CallStatic("callVoid", "hideAdcropsIcon",String.Empty ,String.Empty,String.Empty,String.Empty);
	}
	
	public static void RemoveAdcropsIcon()
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		bridge.CallStatic("callVoid", "removeAdcropsIcon",String.Empty ,String.Empty,String.Empty,String.Empty);
	}

    ////////////////////////////////////////////////
    // TextField
    ////////////////////////////////////////////////
    public static void ShowTextField(float posX, float posY, float width, float height, String text, String placeHolder)
    {
        // Packs the rectangle as "x,y,width,height", e.g. 10,20,300,40 becomes "10,20,300,40". The
        // order must match what the Java side splits; decimals are invariant, so none holds a comma.
        String t = String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", posX, posY, width, height);
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        // The packed rectangle, the initial text and the placeholder fill three slots, and the
        // fourth is padding.
        bridge.CallStatic("callVoid", "showTextField", t, text, placeHolder, String.Empty);
    }

    public static void HideTextField()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "hideTextField", String.Empty, String.Empty, String.Empty, String.Empty);
    }

    public static void SetTextFieldText(String text)
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "setTextFieldText", text, String.Empty, String.Empty, String.Empty);
    }

    public static string GetTextFieldText()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        // The only method that uses callString. It reads the field's current text back and returns
        // whatever string the Java call gives.
        return bridge.CallStatic<string>("callString", "getTextFieldText", String.Empty, String.Empty, String.Empty, String.Empty);
    }

    ////////////////////////////////////////////////
    // GameCenter
    ////////////////////////////////////////////////
	public static void ShowRanking()
	{
		// This parameterless overload forwards an empty leaderboard ID to the string overload.
		ShowRanking(String.Empty);
	}
    public static void ShowRanking(string leaderboardID)
    {
		
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "showRanking",leaderboardID,String.Empty,String.Empty,String.Empty);
    }

    public static void SetupGameCenter()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        // The setup and login commands send no data, so all four of their arguments are padding.
        bridge.CallStatic("callVoid", "setupGameCenter", String.Empty, String.Empty, String.Empty, String.Empty);
    }

    public static void GameCenterLogin()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "gameCenterLogin", String.Empty, String.Empty, String.Empty, String.Empty);
    }

    public static bool IsGameCenterLogin()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        // Login state is read through callBoolean, the same way IsFirstTimeAppliPromotion reads
        // its flag.
        return bridge.CallStatic<bool>("callBoolean", "isGameCenterLogin", String.Empty, String.Empty, String.Empty, String.Empty);
    }

    public static void SendIntScore(string leaderBoardID, int score)
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        // score is turned into text by concatenation, so 1500 becomes "1500".
        bridge.CallStatic("callVoid", "sendIntScore",leaderBoardID, score + "", String.Empty, String.Empty);
    }

    public static void SendAchievement(string achievementID, float per)
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        // per is sent as invariant text, so 50.5f becomes "50.5".
        bridge.CallStatic("callVoid", "sendAchievement",achievementID, per.ToString(CultureInfo.InvariantCulture), String.Empty, String.Empty);
    }

	///////////////////////////////////////////////
	// AMoAd
	///////////////////////////////////////////////
		
	public static void SetupAMoAdRewardAdTrigger(String appID)
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		bridge.CallStatic("callVoid", "setupAMoAdRewardAdTrigger",appID,String.Empty,String.Empty,String.Empty);
	}
	
	public static void LoadAMoAdRewardAdTrigger(String triggerKey, String target, String callbackFunc)
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		// The callback names go in the second and third slots, the same as for
		// ShowAdMobInterstitial.
		bridge.CallStatic("callVoid", "loadAMoAdRewardAdTrigger",triggerKey, target, callbackFunc,String.Empty);
	}
	
	public static void TappedAMoAdRewardAdTrigger(String inAppUserId, String secretKey, String target, String callbackFunc)
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		// All four slots are used: the user ID and key come first, then the target and the
		// callback name.
		bridge.CallStatic("callVoid", "tappedAMoAdRewardAdTrigger",inAppUserId,secretKey, target,callbackFunc);
	}
	
    
	///////////////////////////////////////////////
	// LocalNotification
	///////////////////////////////////////////////
	
    public static void SetupLocalNotificationRegisterDevice()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "setupLocalNotificationRegisterDevice",String.Empty,String.Empty,String.Empty,String.Empty);
    }

    public static void SetLocalNotification(string notificationID, string body, string action, int time)
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        // time is sent as its decimal text in the last slot, so 3600 becomes "3600".
        bridge.CallStatic("callVoid", "setLocalNotification",notificationID,body,action,time + "");
    }

    public static void SetLocalNotificationNextDate(string notificationID, string body, string action, int day, int hour, int minute)
    {
        // Joins the three parts with slashes, so day 1, hour 9 and minute 30 give "1/9/30". The
        // values are not range-checked on this side.
        String time = day + "/" + hour + "/" + minute;
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "setLocalNotificationNextDate",notificationID,body,action,time);
    }

    public static void StopLocalNotification()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "stopLocalNotification",String.Empty,String.Empty,String.Empty,String.Empty);
    }

    public static void CancelAllLocalNotifications()
    {
        AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        bridge.CallStatic("callVoid", "cancelAllLocalNotifications",String.Empty,String.Empty,String.Empty,String.Empty);
    }
	
	///////////////////////////////////
	// Nend Icon
	///////////////////////////////////
	public static void ShowNendIcon(string nendID, string spotID, string icons, float iconSize)
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		// All four slots carry data: the two IDs, the icon list and the icon size in invariant
		// format.
		bridge.CallStatic("callVoid", "showNendIcon",nendID,spotID, icons,iconSize.ToString(CultureInfo.InvariantCulture));
	}

	public static void HideNendIcon()
	{
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
		bridge.CallStatic("callVoid", "hideNendIcon",String.Empty,String.Empty, String.Empty,String.Empty);
	}

    public static void quit()
    {
		AndroidJavaClass bridge = new AndroidJavaClass(_getClassPath());
        // Sends the quit command to the Java side. Nothing is returned here.
        bridge.CallStatic("callVoid", "quit",String.Empty, String.Empty, String.Empty,String.Empty);
    }
}
