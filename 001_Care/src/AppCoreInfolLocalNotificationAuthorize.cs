/*
 * Requests notification permission through AppCoreInfo.authorizeNotification and reports the
 * answer to one callback held on a single hidden GameObject. decide reports true and cancel
 * reports false, both through close. close can also be called directly to force an answer, and it
 * frees the slot for another request.
 */
using UnityEngine;

/// <summary>
/// 通知許可評議
/// </summary>
public class AppCoreInfolLocalNotificationAuthorize : MonoBehaviour {
	/// <summary>
	/// 通知許可リクエスト
	/// </summary>
	public static bool authorize(System.Action<bool> callback) {
		if(null != instance_g) {
			Debug.LogError("LocalNotificationAuthorizeの多重起動禁止");
			Debug.Break();
			return false;
		}

		instance_g = new GameObject(typeof(AppCoreInfolLocalNotificationAuthorize).Name).AddComponent<AppCoreInfolLocalNotificationAuthorize>();
		if(null == instance_g) {
			return false;
		}
		instance_g.callback_ = callback;

		// Returning true means only that the request was issued. The answer comes later through
		// decide or cancel.
		Almetix.AppCoreInfo.authorizeNotification();
		return true;
	}
	/// <summary>
	/// 強制終了
	/// true:自動的に通知は許可される
	/// </summary>
	public static void close(bool flag = true) {
		if(null != instance_g) {
			if(null != instance_g.callback_) {
				instance_g.callback_(flag);
				instance_g.callback_ = null;
			}
			Destroy(instance_g.gameObject);
			instance_g = null;
		}
	}
	//---
	System.Action<bool> callback_;
	static AppCoreInfolLocalNotificationAuthorize instance_g = null;
	//---
	void decide(string param) {
		close();
	}
	void cancel(string param) {
		close(false);
	}
	//---
	void OnDestroy() {
		instance_g = null;
	}
}
