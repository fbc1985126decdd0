using System.Collections.Generic;
using com.adjust.sdk;

/// <summary>
/// TW track game play events.
/// </summary>
public class TWtrack
{
    //Adjust.io 數位行銷(遊戲分析) APP Token
    public const string ADJUST_POINT_CREATEUSER = "4tc09s";		//角色創立		
    public const string ADJUST_TUTORIAL_END = "5xpfb6";		//新手教學結束       

    public const string ADJUST_ACCOUNT_SET = "zck994";      //使用者確認設定後加入
    public const string ADJUST_BUYJEWEL = "xg7zzr";         //任何購物
    public const string ADJUST_GACHA = "hno58v";            //使用轉蛋

    //**********帳號和key值Start*****************
    //android
    public static string app_id = "YOUR_APP_ID";
    public static string app_key = "YOUR_APP_KEY";
    public static string app_salt = "YOUR_APP_SALT";
    //**********帳號和key值End*****************

    //webmiusFox登入代碼
    public static int STATUS_POINT_LOGIN = 11790;
    //webmiusFox新手教學完成代碼
    public static int STATUS_POINT_TUTORIAL_COMPLETE = 11791;
    //webmiusFox購買鑽石代碼
    public static int STATUS_POINT_PURCHASE = 11793;
    //webmiusFox創角色時(點下確認鈕)
    public static int STATUS_POINT_FIRST_INPUT_NAME = 11794;
    
    /// <summary>
    /// Begin the track.
    /// </summary>
    public static void start()
    {
        //adjust啟動
        var adjustConfig = new AdjustConfig("YOUR_ADJUST_APP_TOKEN", AdjustEnvironment.Production);
        adjustConfig.setLogLevel(AdjustLogLevel.Verbose);
        adjustConfig.setLogDelegate(msg => {});
        Adjust.start(adjustConfig);

        var foxConfig = new Galtavex.FoxConfig();
        foxConfig.isDebug = false;
        //webmius啟動
        Galtavex.Fox.trackInstall();
        Galtavex.Fox.trackSession();
    }

    /// <summary>
    /// Track with userCode that end tutorial event.
    /// </summary>
    /// <param name="UserCode">User code.</param>
    public static void sendTutorialEvent( string UserCode )
    {
        // An empty or null user code sends nothing to either service, so events before the player
        // has a code are dropped, not queued.
        if ( string.IsNullOrEmpty( UserCode ) )
            return;

        Galtavex.FoxEvent foxEvent = new Galtavex.FoxEvent(
            "TUTORIAL", STATUS_POINT_TUTORIAL_COMPLETE);
        foxEvent.buid = UserCode;

        Galtavex.Fox.trackEvent( foxEvent );

        var adjustEvent = new AdjustEvent(ADJUST_TUTORIAL_END);
        Adjust.trackEvent(adjustEvent);
    }
    /// <summary>
    /// Send landing avtivated app event.
    /// </summary>
    /// <param name="UserCode">User code.</param>
    public static void sendActivatedAPPEvent(string UserCode)
    {
        if (string.IsNullOrEmpty(UserCode))
            return;

        Galtavex.FoxEvent foxEvent = new Galtavex.FoxEvent(
            "ACTIVATED_APP", STATUS_POINT_LOGIN);
        foxEvent.buid = UserCode;

        // This milestone goes to Fox only; no Adjust token is sent here.
        Galtavex.Fox.trackEvent(foxEvent);
    }
    /// <summary>
    /// Send the input name event.
    /// </summary>
    /// <param name="UserCode">User code.</param>
    public static void sendInputNameEvent( string UserCode )
    {
        if ( string.IsNullOrEmpty( UserCode ) )
            return;

        Galtavex.FoxEvent foxEvent = new Galtavex.FoxEvent(
            "INPUT_NAME", STATUS_POINT_FIRST_INPUT_NAME);
        foxEvent.buid = UserCode;

        Galtavex.Fox.trackEvent( foxEvent );

        var adjustEvent = new AdjustEvent(ADJUST_POINT_CREATEUSER);
        Adjust.trackEvent(adjustEvent);
    }

    /// <summary>
    /// Sends a named event.
    /// </summary>
    /// <param name="event_name">Event name.</param>
    /// <param name="UserCode">User code.</param>
    public static void sendEvent( string event_name, string UserCode )
    {
        // Custom events are reported to Fox only.
        if ( string.IsNullOrEmpty( UserCode ) )
            return;

        Galtavex.FoxEvent foxEvent = new Galtavex.FoxEvent(
            event_name, 0);
        foxEvent.buid = UserCode;

        Galtavex.Fox.trackEvent( foxEvent );
    }
    /// <summary>
    /// Sends the mail event.
    /// </summary>
    /// <param name="UserCode">User code.</param>
    public static void sendmailEvent( string UserCode )
    {
        var adjustEvent = new AdjustEvent(ADJUST_TUTORIAL_END);
        Adjust.trackEvent(adjustEvent);
    }
    /// <summary>
    /// Track payment.
    /// </summary>
    /// <param name="item_name">Item name.</param>
    /// <param name="item_price">Item price.</param>
    /// <param name="UserCode">User code.</param>
    public static void sendPayment(string item_name, double item_price, string UserCode)
    {
        if ( string.IsNullOrEmpty( UserCode ) )
            return;

        // The price goes unchanged to both services in Taiwan dollars; an item_price of 150
        // reports 150 TWD to Fox and 150 TWD revenue to Adjust, so callers must pass the price
        // already in TWD.
        Galtavex.FoxEvent foxEvent = Galtavex.FoxEvent.makePurchase(
            "PURCHASE", STATUS_POINT_PURCHASE, item_price, "TWD");

        // The user code is set after makePurchase so the purchase event is tagged the same way as
        // the other events.
        foxEvent.buid = UserCode;

        //item namee
        foxEvent.itemName = item_name;
        //Count
        foxEvent.quantity = 1;

        Galtavex.Fox.trackEvent(foxEvent);

        var adjustEvent = new AdjustEvent(ADJUST_BUYJEWEL);
        adjustEvent.setRevenue(item_price, "TWD");
        Adjust.trackEvent(adjustEvent);
    }

    /// <summary>
    /// 登入FB
    /// </summary>
    public static void FBlogin()
    {
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
    }

    private void FBlog()
    {
        Dictionary<string, object> postData = new Dictionary<string, object>();
    }
}
