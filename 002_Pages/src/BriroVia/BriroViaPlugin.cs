/*
 * Reports app analytics to the Adjust SDK through static calls. Init configures tracking in the
 * production environment and starts the SDK with the app token, so it belongs before the Send
 * calls. Each Send method builds one event from a fixed event token, attaches the user id as the
 * "buid" callback parameter and submits it.
 */
using com.adjust.sdk;

namespace BriroVia
{
    public class BriroViaPlugin
    {
        private const string AppToken          = "REMOVED_AppToken";
        
        private const string EventIdAgreement   = "REMOVED_EventIdAgreement";            // アグリーメントの承認（同意など）
        private const string EventIdBilling = "REMOVED_EventIdBilling";                  // 課金
        private const string EventIdDataTransfer = "REMOVED_EventIdDataTransfer";        // 引き継ぎ登録
        
        private const AdjustEnvironment Environment = AdjustEnvironment.Production;

        // Production環境にテスト情報は出さない
        private const AdjustLogLevel LogLevel = AdjustLogLevel.Info;

        public static void Init()
        {
            var adjustConfig = new AdjustConfig(AppToken, Environment, true);
            adjustConfig.setLogLevel(LogLevel);
            // Deferred deep links received on install are not opened automatically by the SDK.
            adjustConfig.setLaunchDeferredDeeplink(false);
            Adjust.start(adjustConfig);
        }

        public static void SendEventUserCreate(string userId)
        {
            // User creation is reported under the agreement event token rather than one of its
            // own.
            AdjustEvent adjustEvent = new AdjustEvent(EventIdAgreement);
            adjustEvent.addCallbackParameter("buid",userId);
            Adjust.trackEvent(adjustEvent);
        }
        
        public static void SendEventPurchase(string userId, int yen, int quantity, string productId = "")
        {
            AdjustEvent adjustEvent = new AdjustEvent(EventIdBilling);
            // Revenue is the whole yen amount converted to a double and tagged JPY, so 480 yen is
            // sent as 480.0 JPY.
            adjustEvent.setRevenue(System.Convert.ToDouble(yen), "JPY");
            adjustEvent.addCallbackParameter("buid",userId);
            Adjust.trackEvent(adjustEvent);
        }

        public static void SendEventMigrationUserData(string userId)
        {
            // Data transfer registration has its own event token but carries the same "buid"
            // parameter as the other events.
            AdjustEvent adjustEvent = new AdjustEvent(EventIdDataTransfer);
            adjustEvent.addCallbackParameter("buid",userId);
            Adjust.trackEvent(adjustEvent);
        }
    }
}
