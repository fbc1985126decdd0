/*
 * Shows one native alert at a time and runs a callback when it goes away. show creates a
 * GameObject carrying this component as the single instance, stores the callback, then asks
 * AppCoreInfo.showAlert to display the alert, destroying the object if that fails. close goes
 * through resv, which runs the callback once, destroys the object and clears the instance so
 * another alert can be shown.
 */
using UnityEngine;
using System;
using Almetix;

/// <summary>
/// 表示/非表示を通知するアラート
/// </summary>
public class AppCoreInfoAlert : MonoBehaviour
{
	/// <summary>
	/// インスタンス
	/// </summary>
	static AppCoreInfoAlert instance_g = null;

	
	/// <summary>
	/// ボタン押下時に呼ばれるコールバック 
	/// </summary>
	private Action callback_;
	
	
	/// <summary>
	/// アラートを表示する 
	/// </summary>
	/// <param name="title">タイトル領域のテキスト</param>
	/// <param name="msg">メッセージボディ領域のテキスト</param>
	/// <param name="button">ボタン領域のテキスト</param>
	/// <param name="callback">ボタン押下時に呼ばれるコールバック</param>
	/// <returns>成功したらtrue。失敗したらfalse。</returns>
	public static bool show(string title, string msg, string button, Action callback)
	{
		// A second show while one alert is open is refused, and Debug.Break pauses the editor.
		if (null != instance_g)
		{
			Debug.LogError ("Alertの多重起動禁止");
			Debug.Break ();
			
			return false;
		}
		
		instance_g = new GameObject(typeof(AppCoreInfoAlert).Name).AddComponent<AppCoreInfoAlert> ();
		
		if (null == instance_g)
		{
			return false;
		}
		
		instance_g.callback_ = callback;

		if (!AppCoreInfo.showAlert (title, msg, button))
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
	/// アラートを消す
	/// </summary>
	public static void close()
	{
		if (null != instance_g)
		{
			AppCoreInfo.closeAlert ();
			instance_g.resv (null);
		}
	}
	
	
	
	/// <summary>
	/// 受領
	/// </summary>
	private void resv(string param)
	{
		if (null == gameObject)
		{
			return;
		}

		if (callback_ != null)
		{
			callback_();
			callback_ = null;
		}
		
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
