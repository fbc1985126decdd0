/*
 * Wraps Android platform queries and Java plugin calls behind static methods, and keeps a small
 * encrypted key/value store in a file under external storage. Most plugin calls open an
 * AndroidJavaClass and call one static Java method; on an exception they log it and return a
 * default. The static constructor derives a key suffix and the store directory from the bundle
 * identifier, then writes one entry, so the file is loaded before any caller uses the store. Every
 * save and load first loads the whole dictionary lazily and changes it in memory. A save then
 * serializes the dictionary to JSON, encrypts it with the shared BlowFish instance and rewrites
 * the file after keeping a backup copy.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using b = BlowFishCS;

namespace Almetix
{
	/// <summary>
	/// アプリケーション共通情報 for android
	/// </summary>
	public static class AppCoreInfo
	{
		/// 電池容量
		static uint batteryStatus_g = 0;
		
		/// 電池容量の更新日時
		static int batteryLastTime_g = 0;
		
		/// ディスクストレージパスキャッシュ
		static string diskPathCache_g = null;
		
		/// メガバイト
		const long kMegabyte = 1048576;
		
		/// 物理端末のメモリサイズ
		static long systemMemorySize_g = 0;
		
		/// 端末情報のキャッシュ
		static Dictionary<string, object> devInfoCache_g = null;
		
		/// 暗号鍵加算情報キャッシュ
		static string keyAddition_g = string.Empty;
		
		/// プロダクト固有ディレクトリ
		static string productsPath_g = string.Empty;
		
		/// データ保存ディレクトリ（外部ストレージのルート）
		static string externalStorageDirectory_g = string.Empty;
		
		/// 環境設定
		static Dictionary<string, object> preference_g = null;
		
		/// 保存が必要か
		static bool isDirtyPreference_g = false;
		
		/// BlowFish
		static b.BlowFish blowFish_g = new b.BlowFish(AppCoreInfo.calcUID(40720));

		/// 環境設定ファイル名
		private const string PREFERENCE_FILE_NAME = "cfg.dat";
		
		/// Sペンサポート状態
		private static bool? isSPenSupported_g = null;


		/// DLL名
		private const string DLL_NAME = "appplugin";
		
		/// UID計算 1
		[DllImport(DLL_NAME)]
		private static extern uint uidCalc1(int id);

		/// UID計算 2
		[DllImport(DLL_NAME)]
		private static extern uint uidCalc2(int id);

		/// UID計算 3
		[DllImport(DLL_NAME)]
		private static extern uint uidCalc3(int id);

		/// UID計算 4
		[DllImport(DLL_NAME)]
		private static extern uint uidCalc4(int id);
		
		
		/// <summary>
		/// 静的初期化
		/// </summary>
		static AppCoreInfo()
		{
			// アプリに必要な固有情報を設定する
			setup(AppCoreInfo.BundleIdentifier);
		}
		
		
		/// <summary>
		/// パッケージ情報を取得する
		/// </summary>
		/// <returns>パッケージ情報</returns>
		private static AndroidJavaObject getPackageInfo()
		{
			AndroidJavaObject packageInfo = null;
			
			// Only the UnityPlayer class handle is scoped by using; it is released when the block
			// ends, after the package info has been fetched through it.
			using (AndroidJavaClass unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				AndroidJavaObject activity = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");// 現在のアクティビティ取得
				AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");//コンテキスト作成
				AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");// パッケージマネージャー作成
				
				// Flags 0 asks the PackageManager for the basic PackageInfo, looked up by this
				// app's own package name from the same application context.
				packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", new object[]{context.Call<string>("getPackageName"), 0});// パッケージ情報取得
			}
			
			return packageInfo;	
		}
		
		
		/// <summary>
		/// アプリバージョンを取得する
		/// </summary>
		/// <returns>アプリバージョン</returns>
		public static string getAppVersion()
		{
			AndroidJavaObject packageInfo = getPackageInfo();
			// versionName is the user-facing version string, not the integer versionCode.
			return packageInfo.Get<string>("versionName");// バージョンネームを取得
		}

		
		/// <summary>
		/// OSのバージョンを取得する
		/// </summary>
		/// <returns>OSのバージョン</returns>
		public static float getOSVersion()
		{
			float osVersion = 999.0f;

			using (AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION")) {
				// The result is the integer API level, not the release name: a device on API level
				// 30 yields 30.0f, so callers must compare against API levels.
				osVersion = version.GetStatic<int>("SDK_INT");// SDKバージョンを取得
			}
			
			return osVersion;
		}
		
		
		/// <summary>
		/// 空きディスク容量を取得する
		/// </summary>
		/// <returns>空きディスク容量(byte)</returns>
		public static long getFreeDiskSpace()
		{
			long blockCount = 0;
			long blockSize = 0;
			long blockAvailable = 0;
			long blockFree = 0;
			
			// StatFs reports sizes in blocks; free bytes are block size times the blocks available
			// to the app (not all free blocks), e.g. 4096 × 1,000,000 = 4,096,000,000 bytes.
			AndroidPath.getAndroidStatFs(getDiskPath(), out blockSize, out blockCount, out blockAvailable, out blockFree);
			
			return (blockSize * blockAvailable);
		}
		
		
		/// <summary>
		/// ディスクストレージパスを取得する
		/// </summary>
		/// <returns>ディスクストレージパス(ユーザー領域)</returns>
		public static string getDiskPath()
		{
			// The first non-null path is cached; a null result from getDir is not stored, so the
			// lookup repeats on the next call.
			return diskPathCache_g = diskPathCache_g ?? AndroidPath.getDir(AndroidPath.Dir.ActivityExternalFiles);
		}


		/// <summary>
		/// バッテリー状態を取得する
		/// </summary>
		/// <returns>バッテリー容量(下位1byte=バッテリー容量、上位1byte=バッテリー状態)</returns>
		public static uint getBatteryStatus()
		{
			// The fallback uses the same packed layout as the Java result: 868 is 0x0364, so when
			// the plugin call fails getBatteryLevel reports 100 and getBatteryState reports 3.
			uint status = 868;

			try
			{
				using (AndroidJavaClass battery = new AndroidJavaClass("net.inc.pyramid.appinfo.DeviceInformation"))
				{
					// The Java int is cast to uint; bits 0-7 hold the level and bits 8-15 the
					// state, which getBatteryLevel and getBatteryState split apart again.
					status = (uint)battery.CallStatic<int> ("getBatteryStatus");
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogException (ex);
			}

			return status;
		}

		
		/// <summary>
		/// 現在のメモリサイズを取得する
		/// </summary>
		/// <returns>現在のメモリサイズ(byte)</returns>
		public static long getUsedMemorySize()
		{
			long memorySize = 0;

			try
			{
				using (AndroidJavaClass system = new AndroidJavaClass("net.inc.pyramid.appinfo.DeviceInformation"))
				{
					// The Java value is scaled by 1024, e.g. 2048 becomes 2,097,152; if the call
					// throws, the result stays 0.
					memorySize = system.CallStatic<long>("getUsedMemorySize") * 1024;
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogException (ex);
			}

			return memorySize;
		}
		
		
		/// <summary>
		/// URLキャッシュを削除する
		/// </summary>
		public static void releaseURLCache()
		{
			//	無
		}


		/// <summary>
		/// メモリ情報オブジェクトを作成する
		/// </summary>
		/// <returns>メモリ情報オブジェクト</returns>
		private static AndroidJavaObject getMemoryInfo()
		{
			// The returned MemoryInfo is owned by the caller, which disposes it through its using
			// block.
			AndroidJavaClass unityActivity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityActivity.GetStatic<AndroidJavaObject> ("currentActivity");
			// "activity" is the Context.ACTIVITY_SERVICE name, so this returns the
			// ActivityManager.
			AndroidJavaObject activityManager = activity.Call<AndroidJavaObject>("getSystemService", "activity");
			AndroidJavaObject memoryInfo = new AndroidJavaObject ("android.app.ActivityManager$MemoryInfo");
			
			// getMemoryInfo fills the passed MemoryInfo in place instead of returning a new
			// object, which is why the object is created first.
			activityManager.Call ("getMemoryInfo", new object[] { memoryInfo });
			
			return memoryInfo;
		}


		/// <summary>
		/// 物理端末のメモリサイズを取得する
		/// </summary>
		/// <returns>メモリサイズ(Mbyteの桁揃)</returns>
		public static long getSystemMemorySize()
		{
			// Zero marks "not yet measured", so a measured size of 0 MB would be queried again on
			// every call.
			if (systemMemorySize_g != 0)
			{
				return systemMemorySize_g;
			}

			try
			{
				using (AndroidJavaObject memory = getMemoryInfo())
				{
					// totalMem is in bytes; dividing by kMegabyte truncates to whole megabytes,
					// e.g. 3,221,225,472 bytes gives 3072.
					systemMemorySize_g = memory.Get<long> ("totalMem") / kMegabyte;
					return systemMemorySize_g;
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogException (ex);
			}
			
			// 失敗したらUnityの端末情報を返す
			systemMemorySize_g = SystemInfo.systemMemorySize;
			// Unity reports systemMemorySize in megabytes, so the fallback has the same unit as
			// the native path and is cached the same way.
			return systemMemorySize_g;
		}
		
		
		/// <summary>
		/// 画面の実サイズを取得する
		/// </summary>
		/// <returns>画面のサイズ</returns>
		public static Vector2 getRealScreenSize()
		{
			// Screen.width and Screen.height are the current Unity screen resolution in pixels.
			return (new Vector2(Screen.width, Screen.height));
		}


		/// <summary>
		/// バッテリー残量を取得する
		/// </summary>
		/// <returns>0~100</returns>
		public static int getBatteryLevel()
		{
			// Keeps only the low byte of the packed status, e.g. 0x0232 gives 0x32 = 50.
			return (int)AppCoreInfo.getBatteryStatus () & 0xff;
		}


		/// <summary>
		/// バッテリー状態を取得する
		/// </summary>
		/// <returns>バッテリー状態(Android 仕様)</returns>
		public static int getBatteryState()
		{
			// [ステータス定数]
			//	0: 原因不明
			//	1: 充電器に非接続
			//	2: 充電器接続により充電中
			//	3: 充電未使用で放電中
			//	4: 充電が完了
			
			return (int)(AppCoreInfo.getBatteryStatus () >> 8) & 0xff;
		}


		/// <summary>
		/// アラートを表示する
		/// </summary>
		/// <param name="title">タイトル領域のテキスト</param>
		/// <param name="msg">メッセージボディ領域のテキスト</param>
		/// <param name="button">ボタン領域のテキスト</param>
		/// <returns>成功したらtrue。失敗したらfalse。</returns>
		public static bool showAlert(string title, string msg, string button)
		{
			bool ret = false;
			
			try {
				using (AndroidJavaClass alert = new AndroidJavaClass("net.inc.pyramid.appinfo.Alert")) {
					// A false from the Java side and an exception both yield false;
					// AppCoreInfoAlert uses that result to destroy its receiver object.
					ret = alert.CallStatic<bool>("show", title, msg, button);
				}
			} catch (System.Exception ex) {
				ret = false;
				Debug.LogException(ex);
			}
			
			return ret;
		}


		/// <summary>
		/// アラートを消す
		/// </summary>
		public static void closeAlert()
		{
			try {
				using (AndroidJavaClass alert = new AndroidJavaClass("net.inc.pyramid.appinfo.Alert")) {
					alert.CallStatic("close");
				}
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
		}


		/// <summary>
		/// レビュー誘導ダイアログを初期化する
		/// </summary>
		public static void initializeReviewDialog()
		{
			try {
				using (AndroidJavaClass appReview = new AndroidJavaClass("net.inc.pyramid.appinfo.AppReview")) {
					appReview.CallStatic("initialize");
				}
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
		}


		/// <summary>
		/// レビュー誘導ダイアログの状態をリセットする
		/// </summary>
		public static void resetAgreeState()
		{
			try {
				using (AndroidJavaClass appReview = new AndroidJavaClass("net.inc.pyramid.appinfo.AppReview")) {
					appReview.CallStatic("resetAgreeState");
				}
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
		}


		/// <summary>
		/// レビュー誘導ダイアログを表示する
		/// </summary>
		/// <param name="installDays">起動に必要なインストール日数</param>
		/// <param name="launchTimes">起動に必要なアプリ起動回数</param>
		/// <param name="remindIntervalDays">「あとで」を選んだときに何日後に再表示するか</param>
		/// <param name="appId">レビューのリンク先になるアプリのID</param>
		/// <param name="title">タイトルテキスト</param>
		/// <param name="message">メッセージテキスト</param>
		/// <param name="acceptBtn">承諾ボタンのテキスト</param>
		/// <param name="denialBtn">拒否ボタンのテキスト</param>
		/// <param name="laterBtn">あとでボタンのテキスト</param>
		/// <param name="ignoreCondition">起動に必要なインストール日数、アプリ起動回数を満たしているか判定しないかどうか</param>
		/// <returns>成功したらtrueを、失敗したらfalseを返す。表示しない場合もtrueを返す。</returns>
		public static bool showReviewDialog(
			int installDays, int launchTimes, int remindIntervalDays,
			string appId, string title, string message, string acceptBtn, string denialBtn, string laterBtn,
			bool ignoreCondition)
		{
			bool ret = false;
			
			try {
				using (AndroidJavaClass appReview = new AndroidJavaClass("net.inc.pyramid.appinfo.AppReview")) {
					if (ignoreCondition) {
						// With ignoreCondition the install-day, launch-count and remind-interval
						// arguments are not passed at all; otherwise the Java side decides whether
						// to show, and by the contract above it returns true even when nothing is
						// shown.
						ret = appReview.CallStatic<bool>("openReviewDialog", appId, title, message, acceptBtn, denialBtn, laterBtn);
					} else {
						ret = appReview.CallStatic<bool>("openReviewDialogIfMeetsConditions", installDays, launchTimes, remindIntervalDays, appId, title, message, acceptBtn, denialBtn, laterBtn);
					}
				}
			} catch (System.Exception ex) {
				ret = false;
				Debug.LogException(ex);
			}
			
			return ret;
		}


		/// <summary>
		/// 指定されたURLのページにジャンプし、自動でアプリをダウンロードを完了させてインストールしようとする
		/// </summary>
		/// <param name="url">自動でダウンロードに進めるURL</param>
		/// <returns>成功したらtrueを、失敗したらfalseを返す。</returns>
		public static bool installApp(string url)
		{
			bool ret = false;
			
			try {
				using (AndroidJavaClass installer = new AndroidJavaClass("net.inc.pyramid.appinfo.AutoAppInstaller")) {
					// ret keeps its initial false when the Java call throws, so the result is
					// false both on reported failure and on an exception.
					ret = installer.CallStatic<bool>("run", url);
				}
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
			
			return ret;
		}
		
		
		/// <summary>
		/// クリップボードを扱うSetter/Getter
		/// </summary>
		public static string Clipboard
		{
			get
			{
				// Returns an empty string, not null, when the plugin call fails; a null from Java
				// is passed through unchanged.
				string text = string.Empty;
				
				try {
					using (AndroidJavaClass clipboard = new AndroidJavaClass("net.inc.pyramid.appinfo.Clipboard")) {
						text = clipboard.CallStatic<string>("get");
					}
				} catch (System.Exception ex) {
					Debug.LogException(ex);
				}
				
				return text;
			}
			
			set
			{
				try {
					using (AndroidJavaClass clipboard = new AndroidJavaClass("net.inc.pyramid.appinfo.Clipboard")) {
						// Failures are only logged; the caller gets no indication that the
						// clipboard was left unchanged.
						clipboard.CallStatic("set", value);
					}
				} catch (System.Exception ex) {
					Debug.LogException(ex);
				}
			}
		}


		/// <summary>
		/// 日付ピッカーダイアログを表示する
		/// </summary>
		/// <param name="title">ダイアログのタイトル</param>
		/// <param name="decide">決定ボタンに表示するテキスト</param>
		/// <param name="cancel">キャンセルボタンに表示するテキスト</param>
		/// <returns>表示するならtrue、失敗するならfalseを返す</returns>
		public static bool showDatePicker(string title, string decide, string cancel)
		{
			bool ret = false;
			
			try {
				using (AndroidJavaClass alert = new AndroidJavaClass("net.inc.pyramid.appinfo.DatePicker")) {
					// Only reports whether the dialog was shown; the picked date is not returned
					// by this call.
					ret = alert.CallStatic<bool>("show", title, decide, cancel);
				}
			} catch (System.Exception ex) {
				ret = false;
				Debug.LogException(ex);
			}
			
			return ret;
		}
		
		
		/// <summary>
		/// 日付ピッカーダイアログを閉じる
		/// </summary>
		public static void closeDatePicker()
		{
			try {
				using (AndroidJavaClass alert = new AndroidJavaClass("net.inc.pyramid.appinfo.DatePicker")) {
					alert.CallStatic("close");
				}
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
		}


		/// <summary>
		/// 端末情報を取得する
		/// </summary>
		/// <returns>端末情報</returns>
		public static Dictionary<string, object> getDeviceInfo()
		{
			// Built once and cached; later calls return the same dictionary instance, so a caller
			// that modifies it changes what every later caller sees.
			if (devInfoCache_g != null)
			{
				return devInfoCache_g;
			}
			
			devInfoCache_g = new Dictionary<string, object>();
			devInfoCache_g.Add("operatingSystem", SystemInfo.operatingSystem);
			devInfoCache_g.Add("deviceModel", SystemInfo.deviceModel);
			devInfoCache_g.Add("deviceName", SystemInfo.deviceName);
			devInfoCache_g.Add("graphicsDeviceName", SystemInfo.graphicsDeviceName);
			devInfoCache_g.Add("graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor);
			devInfoCache_g.Add("processorType", SystemInfo.processorType);
			devInfoCache_g.Add("graphicsMemorySize", SystemInfo.graphicsMemorySize);
			// Takes the cached megabyte value from getSystemMemorySize, so this entry may come
			// from either the native path or the Unity fallback.
			devInfoCache_g.Add("systemMemorySize", getSystemMemorySize());
			
			return devInfoCache_g;
		}


		/// <summary>
		/// 端末情報を取得する
		/// </summary>
		/// <returns>端末情報</returns>
		public static string getDeviceInfoString()
		{
			string info = string.Empty;
			Dictionary<string, object> infoDic = getDeviceInfo();
			
			foreach (string key in infoDic.Keys)
			{
				// Each entry becomes one "key = value" line ending in a newline, in the
				// dictionary's enumeration order.
				info += key + " = " + infoDic [key].ToString() + "\n";
			}
			
			return info;
		}


		/// <summary>
		/// 物理端末がメモリ容量不足かどうか判定する
		/// </summary>
		/// <returns>メモリ容量が1000MB未満ならtrue、そうでなければfalse</returns>
		public static bool isLowCapacitySystemMemory()
		{
			// メモリ容量1,000Mbyteを基準
			return (getSystemMemorySize() < 1000);
		}


		/// <summary>
		/// 表示部のリフレッシュレートを取得する
		/// </summary>
		/// <returns>1fpsより小さい場合は1fpsを返す</returns>
		public static float getDisplayRefreshRate()
		{
			// 60 is kept when the plugin call throws; the final Max clamps a reported 0 or
			// negative rate to 1, so callers can divide by the result.
			float refreshRate = 60.0f;

			try
			{
				using (AndroidJavaClass device = new AndroidJavaClass("net.inc.pyramid.appinfo.DeviceInformation"))
				{
					refreshRate = device.CallStatic<float> ("getDisplayRefreshRate");
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogException (ex);
			}
			
			return Mathf.Max(refreshRate, 1.0f);
		}


		/// <summary>
		/// ローカル通知の表示を認可する
		/// </summary>
		public static void authorizeNotification()
		{
			try
			{
				using (AndroidJavaClass notify = new AndroidJavaClass("net.inc.pyramid.appinfo.LocalNotification"))
				{
					notify.CallStatic ("setup");
				}
				// Success is reported only after setup returns; any exception, including one
				// thrown by close(true) itself, leads to close(false).
				global::AppCoreInfolLocalNotificationAuthorize.close (true);
			}
			catch (System.Exception ex)
			{
				Debug.LogException (ex);
				global::AppCoreInfolLocalNotificationAuthorize.close (false);
			}
		}


		/// <summary>
		/// ローカル通知を登録する
		/// </summary>
		/// <param name="msg">通知メッセージ</param>
		/// <param name="date">通知するUNIX時間</param>
		/// <param name="category">カテゴリ</param>
		/// <param name="ticker">ティッカーに表示するテキスト（nullならmsgを使う）</param>
		public static void notify(string msg, long date, int category, string ticker)
		{
			try
			{
				using (AndroidJavaClass notify = new AndroidJavaClass("net.inc.pyramid.appinfo.LocalNotification"))
				{
					// A null ticker falls back to the message text.
					notify.CallStatic ("notify", msg, date, category, ticker == null ? msg : ticker);
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogException (ex);
			}
		}


		/// <summary>
		/// 通知を消す
		/// </summary>
		public static void cancelNotifications()
		{
			try
			{
				using (AndroidJavaClass notify = new AndroidJavaClass("net.inc.pyramid.appinfo.LocalNotification"))
				{
					notify.CallStatic ("cancel");
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogException(ex);
			}
		}


		/// <summary>
		/// 通知を全て消す
		/// </summary>
		public static void cancelAllNotifications()
		{
			try
			{
				using (AndroidJavaClass notify = new AndroidJavaClass("net.inc.pyramid.appinfo.LocalNotification"))
				{
					notify.CallStatic ("cancelAll");
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogException(ex);
			}
		}


		/// <summary>
		/// アプリストアを開く
		/// </summary>
		/// <param name="appId">appid文字列</param>
		/// <returns>成功したらtrue。失敗したらfalse。</returns>
		public static bool openStoreApp(string appId)
		{
			try
			{
				using (AndroidJavaClass store = new AndroidJavaClass("net.inc.pyramid.appinfo.OpenStore"))
				{
					store.CallStatic ("openApp", appId);
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogException (ex);
			} 
			
			// The result is true on every path, including after a logged exception.
			return (true);
		}


		/// <summary>
		/// 環境設定ファイルのロードに失敗しているかどうか
		/// </summary>
		public static bool IsError { get; private set; }


		/// <summary>
		/// 必要な固有情報を設定する
		/// </summary>
		/// <param name="bundleIdentifier">バンドルID</param>
		private static void setup(string bundleIdentifier)
		{
			// The three fields below are set before the closing saveString call because that call
			// loads and writes the file through getProductDirectory and the key suffix; with an
			// empty bundle ID all three stay empty and nothing is written.
			if (string.IsNullOrEmpty (bundleIdentifier))
			{
				return;
			}
			
			// バンドルIDを"."で区切った最後の文字列を利用する
			string[] idArray = bundleIdentifier.Split (new char[]{ '.' });
			// The last dot-separated segment becomes the suffix mixed into every stored key, e.g.
			// "a.b.c" gives "c", so saveString("k", v) stores under "kc:str".
			keyAddition_g = idArray [idArray.Length - 1];
			
			// プロダクト固有ディレクトリのパスを作成する（","を"."に置き換えたバンドルID）
			productsPath_g = "/" + bundleIdentifier.Replace (",", ".");
			
			// データ保存ディレクトリのルートを設定する
			externalStorageDirectory_g = AndroidPath.getDir(AndroidPath.Dir.EnvExternalStorage);


			// ロードの成功判定に使う
			saveString ("exists", "0");
		}


		/// <summary>
		/// 文字列を利用者領域に保存する
		/// </summary>
		/// <param name="key">保存するデータのキー文字列</param>
		/// <param name="val">保存する文字列</param>
		/// <returns>成功したらtrue。失敗したらfalse。</returns>
		public static bool saveString(string key, string val)
		{
			// Ensures preference_g is non-null before the dictionary is used; a failed load leaves
			// an empty dictionary rather than null.
			loadPreference ();

			try 
			{
				// ディクショナリに保存
				string uniqueKey = key + keyAddition_g + ":str";

				// Keys carry a type suffix, so "k" saved as a string and as an integer are
				// separate entries ("kc:str" and "kc:int" with suffix "c").
				if (!preference_g.ContainsKey(uniqueKey))
				{
					// 存在しない（保存する値をディクショナリに追加する）
					preference_g.Add(uniqueKey, val);
					isDirtyPreference_g = true;
				}
				else if (preference_g[uniqueKey].ToString() == val)
				{
					// すでに値が存在し、かつ同じ値が保存されている（保存する必要なし）
					isDirtyPreference_g = false;
				}
				else
				{
					// すでに値が存在し、かつ異なる値（保存する値をディクショナリにセットする）
					preference_g[uniqueKey] = val;
					isDirtyPreference_g = true;
				}
				
				// ディスクに保存
				return savePreference();
			} 
			catch (System.Exception ex)
			{
				Debug.LogException(ex);
			}
			
			// Reached only after a logged exception; the in-memory dictionary may already hold the
			// new value.
			return false;
		}


		/// <summary>
		/// 文字列を利用者領域から読み込む
		/// </summary>
		/// <param name="key">保存したキー文字列</param>
		/// <returns>取得したデータ</returns>
		public static string loadString(string key)
		{
			// Missing keys read as an empty string, so a stored empty string and an absent key
			// look the same.
			loadPreference ();
			
			string uniqueKey = key + keyAddition_g + ":str";
			object val = null;
			
			if (!preference_g.TryGetValue(uniqueKey, out val))
			{
				return string.Empty;
			}
			
			return val.ToString();
		}


		/// <summary>
		/// 整数を利用者領域に保存する
		/// </summary>
		/// <param name="key">保存するデータのキー文字列</param>
		/// <param name="val">保存する整数</param>
		/// <returns>成功したらtrue。失敗したらfalse。</returns>
		public static bool saveInteger(string key, int val)
		{
			loadPreference ();
			
			string uniqueKey = key + keyAddition_g + ":int";

			try 
			{
				// Values are boxed as long on every write path because the unboxing casts in this
				// method and in loadInteger require exactly long.
				if (!preference_g.ContainsKey(uniqueKey))
				{
					// 存在しない（保存する値をディクショナリに追加する）
					preference_g.Add(uniqueKey, (long)val);
					isDirtyPreference_g = true;
				}
				else if ((int)((long)preference_g[uniqueKey]) == val)
				{
					// すでに値が存在し、かつ同じ値が保存されている（保存する必要なし）
					isDirtyPreference_g = false;
				}
				else
				{
					// すでに値が存在し、かつ異なる値（保存する値をディクショナリにセットする）
					preference_g[uniqueKey] = (long)val;
					isDirtyPreference_g = true;
				}

				// Returns true without writing when the value was unchanged, because
				// savePreference skips data that is not dirty.
				return savePreference ();
			} 
			catch (System.Exception ex)
			{
				Debug.LogException(ex);
			}
			
			return false;
		}


		/// <summary>
		/// 整数を利用者領域から読み込む
		/// </summary>
		/// <param name="key">保存したキー文字列</param>
		/// <returns>取得した整数</returns>
		public static int loadInteger(string key)
		{
			loadPreference ();
			
			string uniqueKey = key + keyAddition_g + ":int";
			object val = null;
			
			if (!preference_g.TryGetValue(uniqueKey, out val))
			{
				// Absent keys read as 0, the same as a stored 0.
				return 0;
			}
			
			// Unboxing requires the stored object to be a long; any other type throws
			// InvalidCastException here, and this method does not catch it.
			return (int)((long)val);
		}


		/// <summary>
		/// 全てのデータを消去する
		/// </summary>
		public static void clearAllPrefs ()
		{
			// ファイルを削除
			deleteFile ();
			// Dropping the cache makes the next load or save reread the now-deleted file and start
			// from an empty dictionary; the entry written by setup is not written again.
			preference_g = null;
			isDirtyPreference_g = false;
		}
		
		
		/// <summary>
		/// 環境設定を読み込む
		/// </summary>
		private static void loadPreference()
		{
			
			// Loaded once, and again only after clearAllPrefs; later calls reuse the in-memory
			// dictionary.
			if (preference_g != null)
			{
				return;
			}
			
			try
			{
				// 環境設定ファイルから読み込む
				string data = readFile ();
				
				// A missing, empty or unreadable file arrives here as an empty string and starts a
				// new dictionary.
				if (!string.IsNullOrEmpty(data))
				{
					// 登録されている
					string rawData = blowFish_g.Decrypt_CTR (data);				
					// The stored text is encrypted JSON: it is decrypted with the shared key
					// first, then parsed; the cast requires the top level to be a JSON object.
					preference_g = (Dictionary<string, object>)MiniJSON.Json.Deserialize(rawData);
				}
				else
				{
					// 新規である
					preference_g = new Dictionary<string, object>();
				}
				
			}
			catch (System.Exception ex)
			{
				// A decryption, parse or cast failure leaves an empty dictionary, so the next save
				// replaces the unreadable file after copying it to the .old backup.
				preference_g = new Dictionary<string, object>();
				Debug.LogException(ex);
			}
		}


		/// <summary>
		/// 環境設定を保存する
		/// </summary>
		/// <returns>成功ならtrue、失敗ならfalseを返す</returns>
		private static bool savePreference()
		{
			// Nothing to write, so this counts as success.
			if (preference_g == null || !isDirtyPreference_g)
			{
				// 保存する必要がないので抜ける
				return true;
			}
			
			bool ret = false;
			
			try 
			{
				// 環境設定ファイルに保存
				string data = MiniJSON.Json.Serialize(preference_g);
				// The reverse of loadPreference: serialize to JSON first, then encrypt with the
				// same BlowFish instance.
				string encryptedData = blowFish_g.Encrypt_CTR (data);
				ret = writeFile(encryptedData);
				
				// The dirty flag is cleared only when the write succeeded, so a failed write
				// leaves the data marked for saving.
				if (ret)
				{
					// 保存したのでもう保存する必要はない
					isDirtyPreference_g = false;
				}
			} 
			catch (System.Exception ex)
			{
				ret = false;
				Debug.LogException(ex);
			}
			
			return ret;
		}


		/// <summary>
		/// 環境設定ファイルを削除する
		/// </summary>
		private static void deleteFile()
		{
			string resourceDir = getProductDirectory();
			string path = resourceDir + "/" + PREFERENCE_FILE_NAME;
			string oldPath = resourceDir + "/" + PREFERENCE_FILE_NAME + ".old";
			
			try {
				// IsError reflects only the latest delete or write attempt.
				IsError = false;
				
				if (System.IO.File.Exists(path))
				{
					System.IO.File.Delete(path);
				}
				
				if (System.IO.File.Exists(oldPath))
				{
					System.IO.File.Delete(oldPath);
				}
			} catch {
				IsError = true;
			}
		}


		/// <summary>
		/// 環境設定データを環境設定ファイルに書く 
		/// </summary>
		/// <param name="data">環境設定データ</param>
		/// <returns>成功ならtrue、失敗ならfalseを返す</returns>
		private static bool writeFile(string data)
		{
			string resourceDir = getProductDirectory();
			string path = resourceDir + "/" + PREFERENCE_FILE_NAME;
			string oldPath = resourceDir + "/" + PREFERENCE_FILE_NAME + ".old";
			
			try {
				IsError = false;
				
				// The product directory is created on the first write; readFile treats a missing
				// directory as no data.
				if (!System.IO.Directory.Exists(resourceDir))
				{
					System.IO.Directory.CreateDirectory(resourceDir);
				}
				
				if (System.IO.File.Exists(path))
				{
					// The current file is copied to cfg.dat.old and removed before writing, so if
					// the write fails readFile falls back to the previous contents.
					System.IO.File.Copy(path, oldPath, true);
					System.IO.File.Delete(path);
				}
				
				string rawData = data;
				
				using (System.IO.StreamWriter w = new System.IO.StreamWriter(path, false, System.Text.Encoding.GetEncoding("utf-8"))) {
					w.WriteLine(rawData);
				}
				
			} catch {
				IsError = true;
				return false;
			}
			
			return true;
		}


		/// <summary>
		/// 環境設定データを環境設定ファイルから取り出す
		/// </summary>
		/// <returns>環境設定データ</returns>
		private static string readFile()
		{
			// Uses the same two paths as writeFile and deleteFile, all built from
			// getProductDirectory.
			string resourceDir = getProductDirectory();
			string path = resourceDir + "/" + PREFERENCE_FILE_NAME;
			string oldPath = resourceDir + "/" + PREFERENCE_FILE_NAME + ".old";
			
			bool isOld = false;
			string data = null;
			
			try {
				if (System.IO.Directory.Exists(resourceDir)) {
					string readFilePath = null;

					// cfg.dat is preferred; the backup is read only when the main file is missing,
					// e.g. after a write that deleted it but then failed.
					if (System.IO.File.Exists(path))
					{
						readFilePath = path;
					}
					else if (System.IO.File.Exists(oldPath))
					{
						readFilePath = oldPath;
						isOld = true;
					}

					if (readFilePath != null)
					{
						// アプリケーションレベルのデータ保存ディレクトリが存在する
						using (System.IO.StreamReader r = new System.IO.StreamReader(readFilePath, System.Text.Encoding.GetEncoding("utf-8"))) {
							data = r.ReadToEnd();
						}
					}
				}
			} catch {
				data = null;
			}
			
			if (isOld)
			{
				try {
					// Restores the backup as the main file so the next read finds cfg.dat; a
					// failed copy is ignored because the data has already been read.
					System.IO.File.Copy(oldPath, path, true);
				} catch {
					//	無
				}
			}

			// A null from a read error or a missing file becomes an empty string, the value
			// loadPreference treats as a new store.
			if (string.IsNullOrEmpty(data)) {
				return string.Empty;
			}
			
			return data;
		}


		/// <summary>
		/// プロダクト固有ディレクトリのパスを作成する
		/// </summary>
		/// <returns>プロダクト固有ディレクトリのパス文字列</returns>
		private static string getProductDirectory()
		{
			// With a storage root "/root" and bundle "a.b.c" this gives "/root/a.b.c"; both parts
			// are empty until setup has run.
			return externalStorageDirectory_g + productsPath_g;
		}


		/// <summary>
		/// rootデバイスかどうか
		/// </summary>
		/// <value>rootデバイスならtrue、そうでなければfalse。取得できない場合も含む</value>
		public static bool IsRoot
		{
			get
			{
				try {
					using (AndroidJavaClass crackify = new AndroidJavaClass("net.inc.pyramid.appinfo.Crackify")) {
						return crackify.CallStatic<bool>("isJailbroken");
					}
				} catch (System.Exception ex) {
					Debug.LogException(ex);
				}
				
				// Unlike IsEmulator, IsDebuggerConnected and IsMockLocationAllowed, a failed
				// plugin call reports true here.
				return true;
			}
		}


		/// <summary>
		/// エミュレーターで動作しているかどうか
		/// </summary>
		/// <value>エミュレーターで動作しているならtrue、そうでなければfalse。取得できない場合も含む</value>
		public static bool IsEmulator
		{
			get
			{
				bool ret = false;
				
				try {
					using (AndroidJavaClass crackify = new AndroidJavaClass("net.inc.pyramid.appinfo.Crackify")) {
						ret = crackify.CallStatic<bool>("isEmulator");
					}
				} catch (System.Exception ex) {
					ret = false;
					Debug.LogException(ex);
				}
				
				return ret;
			}
		}


		/// <summary>
		/// デバッガが接続されているかどうか
		/// </summary>
		/// <value>デバッガが接続されているならtrue、そうでなければfalse。取得できない場合も含む</value>
		public static bool IsDebuggerConnected
		{
			get
			{
				bool ret = false;
				
				try {
					using (AndroidJavaClass crackify = new AndroidJavaClass("net.inc.pyramid.appinfo.Crackify")) {
						ret = crackify.CallStatic<bool>("isDebuggerConnected");
					}
				} catch (System.Exception ex) {
					ret = false;
					Debug.LogException(ex);
				}
				
				return ret;
			}
		}


		/// <summary>
		/// モック位置情報が許可されているかどうか
		/// </summary>
		/// <returns>モック位置情報が許可されているならtrue、取得できないかエラーならfalse</returns>
		public static bool IsMockLocationAllowed
		{
			get
			{
				bool ret = false;
				
				try {
					using (AndroidJavaClass crackify = new AndroidJavaClass("net.inc.pyramid.appinfo.Crackify")) {
						ret = crackify.CallStatic<bool>("isMockLocationAllowed");
					}
				} catch (System.Exception ex) {
					ret = false;
					Debug.LogException(ex);
				}
				
				return ret;
			}
		}


		/// <summary>
		/// SNSにメッセージを投稿する
		/// </summary>
		/// <param name="msg">投稿メッセージ</param>
		/// <param name="hashTag">ハッシュタグ（自動で#つける）</param>
		/// <param name="img">画像</param>
		/// <returns>投稿終了通知が行われるObservable</returns>
		public static UniRx.IObservable<bool> postSNS(string msg, string hashTag, string img)
		{
			return UniRx.Observable.Create<bool>((UniRx.IObserver<bool> obs) => {
				// Observable.Create defers the post until subscription, so each subscriber
				// triggers its own post; the observer is passed on to AppCoreInfoSNS.postSNS for
				// it to complete.
				global::AppCoreInfoSNS.postSNS(msg, hashTag, img, obs);
				
				// Disposable.Empty means unsubscribing does not cancel a post that has already
				// started.
				return UniRx.Disposable.Empty;
			});
		}


		/// <summary>
		/// Sペンに対応しているかどうか
		/// </summary>
		/// <returns>Sペンに対応していればtrue、そうでなければfalseを返す</returns>
		public static bool isSPenSupported()
		{
			// The first result, including a failure mapped to false, is cached for the rest of the
			// process.
			if (isSPenSupported_g != null)
			{
				return isSPenSupported_g.Value;
			}
			
			bool ret = false;
			
			try {
				using (AndroidJavaClass spen = new AndroidJavaClass("net.inc.pyramid.appinfo.SPenSupport")) {
					ret = spen.CallStatic<bool>("isSupported");
				}
			} catch (System.Exception ex) {
				ret = false;
				Debug.LogException(ex);
			}
			
			isSPenSupported_g = ret;
			
			return ret;
		}


		/// <summary>
		/// SPenが使用可能かどうか
		/// </summary>
		/// <returns>SPenが使用可能ならtrue、そうでなければfalse</returns>
		public static bool isSPenActive()
		{
			// Depends on isSPenSupported having run first: before that the cache is null and this
			// returns false without asking the plugin.
			if (isSPenSupported_g == null || !isSPenSupported_g.Value)
			{
				return false;
			}

			bool ret = false;
			
			try {
				using (AndroidJavaClass spen = new AndroidJavaClass("net.inc.pyramid.appinfo.SPenSupport")) {
					ret = spen.CallStatic<bool>("isActive");
				}
			} catch (System.Exception ex) {
				ret = false;
				Debug.LogException(ex);
			}
			
			return ret;
		}


		/// <summary>
		/// データをセーブする
		/// </summary>
		/// <param name="googleApiClient">長時間に渡りGoogle APIに接続する Google APIクライアント。</param>
		/// <param name="key">保存するデータのキー文字列</param>
		/// <param name="value">保存する文字列</param>
		/// <param name="callback">保存スナップショット取得成功リスナ。</param>
		/// <returns>成功したらtrue。失敗したらfalse。</returns>
		public static bool saveSaveGame(AndroidJavaObject googleApiClient, string key, string value, System.Action<string> callback)
		{
			bool ret = false;
			GameObject obj = null;
			
			try {
				Debug.Log ("saveSaveGame:start");
				
				using (AndroidJavaClass saveGames = new AndroidJavaClass("tw.sonet.libs.gms.SaveGames")) {
					// The receiver object for the callback is created before the Java call and
					// destroyed only if something throws; on a normal return it is left in place.
					obj = AppCoreInfoSaveGames.create (callback);
					ret = saveGames.CallStatic<bool>("save", googleApiClient, key, value);
				}
			} catch (System.Exception ex) {
				ret = false;
				if (null != obj)
				{
					// DestroyImmediate removes the receiver at once, so a failed call leaves no
					// receiver object behind.
					GameObject.DestroyImmediate(obj);
				}
				Debug.LogException(ex);
			}
			
			return ret;
		}


		/// <summary>
		/// データをロードする
		/// </summary>
		/// <param name="googleApiClient">長時間に渡りGoogle APIに接続する Google APIクライアント。</param>
		/// <param name="key">保存したキー文字列</param>
		/// <param name="callback">保存スナップショット取得成功リスナ。</param>
		/// <returns>成功したらtrue。失敗したらfalse。</returns>
		public static bool loadSaveGame(AndroidJavaObject googleApiClient, string key, System.Action<string> callback)
		{
			bool ret = false;
			GameObject obj = null;
			
			try {
				Debug.Log ("loadSaveGame:start");
				
				using (AndroidJavaClass saveGames = new AndroidJavaClass("tw.sonet.libs.gms.SaveGames")) {
					// Same receiver handling as saveSaveGame: created before the Java call,
					// destroyed only on an exception.
					obj = AppCoreInfoSaveGames.create (callback);
					ret = saveGames.CallStatic<bool>("load", googleApiClient, key);
				}
			} catch (System.Exception ex) {
				ret = false;
				if (null != obj)
				{
					GameObject.DestroyImmediate(obj);
				}
				Debug.LogException(ex);
			}
			
			return ret;
		}


		/// <summary>
		/// バンドル識別子
		/// </summary>
		public static string BundleIdentifier
		{
			get
			{
				return "net.example_studio.alice";
			}
		}


		/// <summary>
		/// UID計算
		/// </summary>
		/// <param name="id">識別ID</param>
		/// <returns>UID文字列</returns>
		public static string calcUID(int id)
		{
			// Each of the four native 32-bit results is written as 8 zero-padded lowercase hex
			// digits (e.g. 0x1A gives "0000001a"), giving a 32-character string; the blowFish_g
			// field initializer uses this result as its key.
			return uidCalc1(id).ToString("x8") + uidCalc2(id).ToString("x8") + uidCalc3(id).ToString("x8") + uidCalc4(id).ToString("x8");
		}


		/// <summary>
		/// Wifi切り替えを行う
		/// </summary>
		/// <param name="isEnable">使用しようか否か</param>
		public static void setWifiEnable(bool isEnable)
		{
			try
			{
				using (AndroidJavaClass wifi = new AndroidJavaClass("net.inc.pyramid.appinfo.WifiSwitch"))
				{
					// Failures are only logged; the caller cannot tell whether the Wi-Fi state
					// changed.
					wifi.CallStatic ("enable", isEnable);
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogException(ex);
			}
		}
	}

}
// End of file
