using UnityEngine;

/// <summary>
/// iOS用アプリレビューリクエストのコード
/// 公式が提供しているUnityPluginからゴソッと取り出したやつ
/// 
/// これ無いとUnityのビルドが通らないので。
/// 
/// UnityからインポートしてFrameworks/Plugins/StoreKit.frameworkをビルドに組み込めば動くかも知れないけど
///  これだけのために入れたくないので止め
/// </summary>
public class iOSReviewRequest : MonoBehaviour {
	/// <summary>
	/// レビューリクエスト
	/// </summary>
	public static void Request() {
	}
}
