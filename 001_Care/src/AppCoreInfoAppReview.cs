using UnityEngine;
using System;
using Almetix;

/// <summary>
/// レビュー誘導ダイアログ
/// </summary>
public class AppCoreInfoAppReview : MonoBehaviour
{
	/// <summary>
	/// レビュー誘導ダイアログの選択状態
	/// </summary>
	public enum AgreeState
	{
		/// <summary>
		/// Order matters: values are the integers the native side reports, 0 to 3.
		/// </summary>
		None,
		Later, 
		Accept,
		Denial
	}

	
	/// <summary>
	/// インスタンス
	/// </summary>
	static AppCoreInfoAppReview instance_g = null;

	
	/// <summary>
	/// ボタン押下時に呼ばれるコールバック
	/// </summary>
	private Action<int> callback_;

	
	/// <summary>
	/// レビュー誘導ダイアログを初期化する 
	/// </summary>
	public static void initialize()
	{
		AppCoreInfo.initializeReviewDialog ();
	}


	/// <summary>
	/// レビュー誘導ダイアログの状態をリセットする 
	/// </summary>
	public static void resetAgreeState()
	{
		AppCoreInfo.resetAgreeState ();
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
	/// <param name="callback">ボタンを押したときに呼ばれるコールバック</param>
	/// <param name="ignoreCondition">起動に必要なインストール日数、アプリ起動回数を満たしているか判定しないかどうか</param>
	/// <returns>成功したらtrueを、失敗したらfalseを返す。表示しない場合もtrueを返す。</returns>
	public static bool show(
		int installDays, int launchTimes, int remindIntervalDays,
		string appId, string title, string message, string acceptBtn, string denialBtn, string laterBtn, 
		Action<int> callback, bool ignoreCondition = false)
	{
		if (null != instance_g)
		{
			Debug.LogError ("レビュー誘導ダイアログの多重起動禁止");
			Debug.Break ();
			
			return false;
		}
		
		instance_g = new GameObject(typeof(AppCoreInfoAppReview).Name).AddComponent<AppCoreInfoAppReview> ();
		
		if (null == instance_g)
		{
			return false;
		}
		
		instance_g.callback_ = callback;
		
		// A true result may mean the dialog was not shown, and then this receiver waits until a
		// button report arrives.
		if (!AppCoreInfo.showReviewDialog (installDays, launchTimes, remindIntervalDays, appId, title, message, acceptBtn, denialBtn, laterBtn, ignoreCondition))
		{
			Destroy(instance_g.gameObject);
			instance_g = null;
			
			return false;
		}
		
		
		if (null != instance_g)
		{
			DontDestroyOnLoad (instance_g);
		}

		return true;
	}
	
	
	/// <summary>
	/// ダイアログボタン押下
	/// </summary>
	/// <param name="btnType">押下したボタンの識別文字列</param>
	private void onClickDialogButton(string btnType)
	{	
		resv (btnType);
	}

	
	/// <summary>
	/// 受領
	/// </summary>
	/// <param name="param">押下したボタンの識別文字列</param>
	private void resv(string param)
	{
		if (null == gameObject)
		{
			return;
		}

		
		if (callback_ != null)
		{
			int state;
			
			// A non-numeric parameter skips the callback but still destroys the receiver.
			if(Int32.TryParse(param, out state))
			{
				callback_(state);
				callback_ = null;
			}
		}

		// Destroyed whether or not a callback ran, freeing the slot for the next show.
		Destroy (gameObject);
		instance_g = null;
	}


	/// <summary>
	/// GameObjectOnDestroyイベント
	/// </summary>
	private void OnDestroy()
	{
		instance_g = null;
	}
}
