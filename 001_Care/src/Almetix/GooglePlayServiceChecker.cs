/*
 * Asks the Android Java helper GooglePlayServiceCheck for Google Play services availability and
 * turns its int result into a yes/no answer or a display message. check and checkDetail each make
 * a fresh JNI call, so nothing is cached.
 */
using UnityEngine;

namespace Almetix {
	/// <summary>
	/// GooglePlayServiceチェック
	/// </summary>
	public static class GooglePlayServiceChecker {
		/// <summary>
		/// 使用可能か
		/// </summary>
		public static bool check() {
			// Only 0 means usable, so -1 and every error code give false.
			return (0 == checkDetail());
		}
		/// <summary>
		/// 利用可能状態です
		/// 0	GooglePlayServicesAvailabilityLoader.SUCCESS
		/// エラーです
		///  -1 途中経過（不明な値ということにしておく）
		///  1	GooglePlayServicesAvailabilityLoader.SERVICE_MISSING
		///  2	GooglePlayServicesAvailabilityLoader.SERVICE_VERSION_UPDATE_REQUIRED
		///  3	GooglePlayServicesAvailabilityLoader.SERVICE_DISABLED
		///  4	GooglePlayServicesAvailabilityLoader.SERVICE_INVALID
		///  5	GooglePlayServicesAvailabilityLoader.SERVICE_UPDATING
		/// </summary>
		public static int checkDetail() {
			// The using block frees the Java class reference after the static call returns.
			using (AndroidJavaClass jc = new AndroidJavaClass("net.inc.pyramid.appinfo.GooglePlayServiceCheck")) {
				return jc.CallStatic< int >("check");
			}
		}
		/// <summary>
		/// エラー内容一覧 表示用
		/// </summary>
		/// <param name="errorCode">エラーコード</param>
		/// <returns>エラー文字列</returns>
		public static string getErrorDetail(int errorCode) {
			switch(errorCode) {
				case -1:
					return "チェック中に何らかの例外が発生しました";
				case 0:
					return "正常に利用可能です";
				case 1:
					return "端末にGooglePlayServiceが存在しません";
				case 2:
					return "GooglePlayServiceのアップデートが必要です";
				case 3:
					return "GooglePlayServiceが停止しています";
				case 4:
					return "この端末ではGooglePlayServiceが無効です";
				case 5:
					return "GooglePlayServiceがアップデート中です";
			}
			// Any code outside -1 through 5 falls through to this generic message.
			return "管理外のエラーです";
		}
	}
}
