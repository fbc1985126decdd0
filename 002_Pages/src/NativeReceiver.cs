using UnityEngine;
using System;
using UniRx;

/// <summary>
/// 端末（ネイティブプラグイン）からのコールバックを受け取る
/// </summary>
public class NativeReceiver : MonoBehaviour
{
	/// <summary>
	/// 購入完了（レシート, 署名）
	/// </summary>
	public static Action<string, string> OnCompletePurchaseAction;

	/// <summary>
	/// 購入復元完了（レシート, 署名）
	/// </summary>
	public static Action<string, string> OnCompleteRestoredPurchaseAction;

	static Subject<bool> onHeadsetPlug_g = new Subject<bool>();

	/// <summary>
	/// ヘッドセットの抜き差し（true: 接続）
	/// </summary>
	public static UniRx.IObservable<bool> OnHeadsetPlugAsObservable()
	{
		return onHeadsetPlug_g;
	}

	/// <summary>
	/// 端末からのメッセージ: "1" で接続、それ以外は切断
	/// </summary>
	void onHeadsetPlug(string status)
	{
		onHeadsetPlug_g.OnNext("1" == status);
	}
}
