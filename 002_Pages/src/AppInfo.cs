using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using System.Text.RegularExpressions;
using BlowFishCS;


/// <summary>
/// アプリケーション情報
/// </summary>
public static class AppInfo {

	/// <summary>
	/// 開発タイプ
	/// </summary>
	public enum DevelopmentType {
		Invalid,	// 無効
		Pub,		// 商用
		Dev,		// 開発用
		QA,			// QA向け
		Presentation,	// プレゼン向け
		Stg,		// ステージング
	}

	/// <summary>
	/// バージョン情報
	/// </summary>
	static DevelopmentType devType_g;
	static string version_g;
	static string versionNumber_g;

	static int genuine_g = -1;
	static string bundleId_g = string.Empty;

	const string DECRYPT_KEY_DEFAULT = "BLOWFISH_KEY_PLACEHOLDER";
	static BlowFish blowFish_g;

	static AppInfo() {
		var bundleId = BundleIdentifier;
		blowFish_g = new BlowFish(DECRYPT_KEY_DEFAULT);
	}

	/// <summary>
	/// アプリケーションバージョン
	/// </summary>
	public static string Version {
		get {
			if (string.IsNullOrEmpty(version_g)) {
				version_g = getAppVersion();
			}
			return version_g;
		}
	}

	/// <summary>
	/// アプリケーションバージョンから数値部分だけ取り出したもの
	/// </summary>
	public static string VersionNumber {
		get {
			if (string.IsNullOrEmpty(versionNumber_g)) {
				MatchCollection matches = Regex.Matches(Version, @"([0-9]+\.[0-9]+\.[0-9]+).*");
				versionNumber_g = (0==matches.Count) ? Version : matches[0].Groups[matches[0].Groups.Count-1].Value;
			}
			return versionNumber_g;
		}
	}

	static float osVersion_g = 0.0f;

	/// <summary>
	/// OSのバージョン
	/// </summary>
	public static float OSVersion {
		get {
			if (0.0f == osVersion_g) {
				osVersion_g = Almetix.AppCoreInfo.getOSVersion ();
			}
			return osVersion_g;
		}
	}

	/// <summary>
	/// 開発タイプ
	/// </summary>
	public static DevelopmentType DevType {
		get {
			if (devType_g==DevelopmentType.Invalid) {
				devType_g = getDevelopmentType();
			}
			return devType_g;
		}
	}

	/// <summary>
	/// リリース
	/// </summary>
	public static bool IsRelease {
		get { return true; }
	}

	/// <summary>
	/// OS
	/// </summary>
	public static string OS {
		get {
			return UnityEngine.SystemInfo.operatingSystem;
		}
	}

	/// <summary>
	/// 空きディスク容量を取得
	/// </summary>
	public static long FreeDiskSpace {
		get {
			return Almetix.AppCoreInfo.getFreeDiskSpace();
		}
	}

	public static string DiskPath {
		get {
			return Configs.PersistentDataPath;
		}
	}

    /// <summary>
    /// バッテリー状態
    /// </summary>
    public enum BatteryStat {
		Unknown,	// 取得失敗
		Unplugged,	// バッテリー駆動中
		Charging,	// 充電中
		Full,		// 充電完了
	}

	/// <summary>
	/// バッテリー状態を取得
	/// </summary>
	public static BatteryStat BatteryStatus {
		get {
			return (BatteryStat)Almetix.AppCoreInfo.getBatteryState();
		}
	}

	/// <summary>
	/// バッテリー残量
	/// </summary>
	public static int BatteryLevel {
		get {
			return Almetix.AppCoreInfo.getBatteryLevel();
		}
	}

	/// <summary>
	/// ウェブビューのキャッシュを解放
	/// </summary>
	public static void releseURLCache() {
		#if (UNITY_IOS || UNITY_ANDROID) && !UNITY_EDITOR
		Almetix.AppCoreInfo.releaseURLCache();
		#endif
	}

	/// <summary>
	/// 使用中メモリサイズ（アプリケーションが使用中のメモリ量を取ってくるので、全体のメモリ量を取りたければ SystemMemorySize を使ってください）
	/// </summary>
	public static long UsedMemorySize {
		get {
			return Almetix.AppCoreInfo.getUsedMemorySize();
		}
	}

	/// <summary>
	/// システムメモリサイズ
	/// </summary>
	public static long SystemMemorySize {
		get {
			return Almetix.AppCoreInfo.getSystemMemorySize();
		}
	}

	static bool? isRoot_g = null;

	/// <summary>
	/// Rootされているか
	/// </summary>
	public static bool IsRoot {
		get {
			if (null==isRoot_g) {
				isRoot_g = Almetix.AppCoreInfo.IsRoot;
			}
			return (bool)isRoot_g;
		}
	}

	/// <summary>
	/// エミュレータ起動しているか
	/// </summary>
	public static bool IsEmulator {
		get {
			return Almetix.AppCoreInfo.IsEmulator;
		}
	}

	/// <summary>
	/// デバッガ接続済みかどうか
	/// </summary>
	public static bool IsDebuggerConnected {
		get {
			return Almetix.AppCoreInfo.IsDebuggerConnected;
		}
	}

	/// <summary>
	/// モック位置情報が許可されているか
	/// </summary>
	public static bool IsMockLocationAllowed {
		get {
			return Almetix.AppCoreInfo.IsMockLocationAllowed;
		}
	}

	/// <summary>
	/// アプリのバンドルID
	/// </summary>
	public static string BundleIdentifier {
		get {
			if (string.IsNullOrEmpty(bundleId_g)) {
				bundleId_g = getBundleIdentifier();
			}
			return bundleId_g;
		}
	}

	/// <summary>
	/// アプリがインストール由来で導入されたかどうか
	/// </summary>
	public static bool IsGenuine {
		get {
			if (0>genuine_g) {
				genuine_g = Application.genuine ? 1 : 0;
			}
			return (0==genuine_g) ? false : true;
		}
	}

	/// <summary>
	/// デバイス情報文字列
	/// </summary>
	public static string DeviceInfoString {
		get {
			return Almetix.AppCoreInfo.getDeviceInfoString();
		}
	}

	/// <summary>
	/// デバイス情報
	/// </summary>
	public static Dictionary<string, object> DeviceInfo {
		get {
			return Almetix.AppCoreInfo.getDeviceInfo();
		}
	}

	/// <summary>
	/// アプリバージョンを取得
	/// </summary>
	static string getAppVersion() {
		return Almetix.AppCoreInfo.getAppVersion();
	}

	//---------------------------------------------------------------------------
	/* 文字列を暗号化. */
	public static string encryptString( string val ) {
		return blowFish_g.Encrypt_CTR( val );
	}

	//---------------------------------------------------------------------------
	/* 文字列を複合化. */
	public static string decryptString( string val ) {
		string str = val;

		if ( ! String.IsNullOrEmpty( val ) ) {
			str = blowFish_g.Decrypt_CTR( val );
		}

		return str;
	}

	//---------------------------------------------------------------------------
	/* キー名のチェック. */
	public static bool hasKey( string key ) {
		return PlayerPrefs.HasKey( key );
	}
	
	//---------------------------------------------------------------------------
	/* 文字列キー値の保存. */
	public static bool saveString( string key, string val ) {
		PlayerPrefs.SetString( key, val );
		return true;
	}

	//---------------------------------------------------------------------------
	/* 文字列キー値の読み出し. */
	public static string loadString( string key ) {
		return PlayerPrefs.GetString( key, String.Empty );
	}

	//---------------------------------------------------------------------------
	/* 数値キー値の保存. */
	public static bool saveInteger( string key, int val ) {
		PlayerPrefs.SetInt( key  , val );
		return true;
	}
	/* 数値キー値の読み出し. */
	public static int loadInteger( string key, int defVal = 0 ) {
		return PlayerPrefs.GetInt( key, defVal );
	}

	/* 保存データ全削除 */
	public static void clearAllPrefs() {
		PlayerPrefs.DeleteAll();
		Almetix.AppCoreInfo.clearAllPrefs();
	}

	/// <summary>
	/// アラート
	/// </summary>
	public static bool alart(string title, string msg, string button, Action callback=null) {
		return AppCoreInfoAlert.show(title, msg, button, callback);
	}

	public static void closeAlart() {
		AppCoreInfoAlert.close();
	}

	/// <summary>
	/// 日付入力ピッカー
	/// </summary>
	public static bool datePicker(string title, string decide, string cancel, Action<bool, string> callback=null) {		
		return AppCoreInfoDatePicker.show(title, decide, cancel, callback);
	}

	public static void closeDatePicker() {
		AppCoreInfoDatePicker.close(false, string.Empty);
	}

	/// <summary>
	/// ローカル通知を使用する権限の取得
	/// </summary>
	public static void authorizeNotification (Action<bool> callback) {
		AppCoreInfolLocalNotificationAuthorize.authorize(callback);
	}

	/// <summary>
	/// ローカルプッシュを登録
	/// </summary>
	public static void notify(string msg, long date, int category=0, string ticker=null) {
		#if UNITY_IOS && !UNITY_EDITOR
		Almetix.AppCoreInfo.notify(msg, date, category, ticker);
		#elif UNITY_ANDROID && !UNITY_EDITOR
		Almetix.AppCoreInfo.notify(msg, date, category, ticker);
		#endif
	}

	/// <summary>
	/// ローカルプッシュをキャンセル
	/// </summary>
	public static void cancelNotifications() {
		#if UNITY_IOS && !UNITY_EDITOR
		Almetix.AppCoreInfo.cancelNotifications();
		#elif UNITY_ANDROID && !UNITY_EDITOR
		Almetix.AppCoreInfo.cancelNotifications();
		#endif
	}

	/// <summary>
	/// ローカルプッシュをキャンセル
	/// </summary>
	public static void cancelAllNotifications() {
		#if UNITY_IOS && !UNITY_EDITOR
		Almetix.AppCoreInfo.cancelAllNotifications();
		#elif UNITY_ANDROID && !UNITY_EDITOR
		Almetix.AppCoreInfo.cancelAllNotifications();
		#endif
	}

	/// <summary>
	/// ペンデバイスがサポートされているか
	/// </summary>
	public static bool IsPenDeviceSupported { get {
			return Almetix.AppCoreInfo.isSPenSupported();
		} }

	/// <summary>
	/// ペンデバイスがアクティブになっているかどうか
	/// </summary>
	public static bool IsPenDeviceActive { get {
			return AppCoreInfoSPenSupport.IsPenActive;
		} }

	/// <summary>
	/// WIFI接続かどうか
	/// </summary>
	public static bool IsWifiConnection
	{
		get { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }
		set { Almetix.AppCoreInfo.setWifiEnable(value); }
	}

	/* ディスプレイのリフレッシュレートを取得 */
	public static float DisplayRefreshRate { get {
			return Almetix.AppCoreInfo.getDisplayRefreshRate();
		} }

	/* システムメモリの大きさの段階 */
	public enum MemorySizeType {
		VeryLow,// 1.5GBまで
		Low,	// 2.1GBまで
		Middle,	// 3.1GBまで
		Hi,		// 4.1GBまで
		Amazing,// それ以上
	}

	/* MemorySizeType を取得 */
	public static MemorySizeType SystemMemorySizeType { get {
			var memSize = SystemMemorySize;
			if (memSize<=1500L) {
				return MemorySizeType.VeryLow;
			} else if (memSize<=2100L) {
				return MemorySizeType.Low;
			} else if (memSize<=3100L) {
				return MemorySizeType.Middle;
			} else if (memSize<=4100L) {
				return MemorySizeType.Hi;
			} else {
				return MemorySizeType.Amazing;
			}
		} }

	/* 低メモリ状態か */
	public static bool IsLowCapacitySystemMemory { get {
			return Almetix.AppCoreInfo.isLowCapacitySystemMemory();
		} }

	/// <summary>
	/// ClipBoardの取得
	/// </summary>
	public static string Clipboard {
		get {
			return Almetix.AppCoreInfo.Clipboard; 
		}
		set {
			Almetix.AppCoreInfo.Clipboard = value;
		}
	}

	/// <summary>
	/// UUIDを取得
	/// </summary>
	public static string getUID(int id) {
		return Almetix.AppCoreInfo.calcUID(id);
	}
	
	/// <summary>
	/// アプリを外部ストアで開く
	/// </summary>
	public static bool openStoreApp(string appId) {
		return Almetix.AppCoreInfo.openStoreApp(appId);
	}

	/// <summary>
	/// アプリをインストールする
	/// </summary>
	public static bool installApp(string url, System.Action<long> progress, Action<bool> complete)
	{
		return Almetix.AppCoreInfoAutoAppInstaller.run(url, progress, complete);
	}

	/// <summary>
	/// バージョン情報から開発タイプを取得
	/// </summary>
	static DevelopmentType getDevelopmentType() {
		DevelopmentType dtype = DevelopmentType.Pub;

		// バージョンを取得し、4つ目にパラメータがあるか調べる
		string ver = Version;
		string[] arr = ver.Split('.');
		if (4 <= arr.Length) {
			string param = arr[3].ToLower();
			if (param.StartsWith("dev")) {
				dtype = DevelopmentType.Dev;
			} else if (param.StartsWith("qa")) {
				dtype = DevelopmentType.QA;
			} else if (param.StartsWith("presentation")) {
				dtype = DevelopmentType.Presentation;
			} else if (param.StartsWith("stg")) {
				dtype = DevelopmentType.Stg;
			}
		}

		// 開発用がなければ公開用
		return dtype;
	}

	/// <summary>
	/// バンドルID取得（直接呼べないため無理やり呼びます & キャッシュする）
	/// </summary>
	static string getBundleIdentifier() {
		try {
			var plugin = typeof(Almetix.AppCoreInfo);
			var propInfo = plugin.GetProperty("BundleIdentifier", BindingFlags.Static | BindingFlags.Public);
			return propInfo.GetGetMethod().Invoke(null, null).ToString();
		}
		catch (System.Exception) {}
		return string.Empty;
	}
}
