/*
 * Opens the native date picker through AppCoreInfo.showDatePicker and delivers its outcome to one
 * callback held on a single hidden GameObject kept across scene loads. decide and cancel both
 * route to resv, which calls the callback once with the entered text and destroys the object.
 * close forces that same path from C# and then closes the native picker.
 */
using UnityEngine;

/// <summary>
/// 日付選択補助
/// </summary>
public class AppCoreInfoDatePicker : MonoBehaviour {
	/// <summary>
	/// 日付入力起動
	/// [callback] 決定されたか否かと入力結果を受け取ります
	/// </summary>
	public static bool show(string title, string decide, string cancel, System.Action<bool, string> callback) {
		if(null != instance_g) {
			Debug.LogError("日付入力の多重起動禁止");
			Debug.Break();
			return false;
		}

		instance_g = new GameObject(typeof(AppCoreInfoDatePicker).Name).AddComponent<AppCoreInfoDatePicker>();
		if(null == instance_g) {
			return false;
		}
		instance_g.callback_ = callback;

		// If the picker cannot open, the object is removed and the callback is never called.
		if(!Almetix.AppCoreInfo.showDatePicker(title, decide, cancel)) {
			Destroy(instance_g.gameObject);
			instance_g = null;
			return false;
		}
		if(null != instance_g) {
			DontDestroyOnLoad(instance_g);
		}
		return true;
	}
	/// <summary>
	/// 強制終了
	/// </summary>
	public static void close(bool flag, string str) {
		if(null != instance_g) {
			instance_g.resv(flag, str);
			Almetix.AppCoreInfo.closeDatePicker();
		}
	}
	//---
	System.Action<bool, string> callback_;
	static AppCoreInfoDatePicker instance_g = null;
	//---
	void decide(string param) {
		resv(true, param);
	}
	void cancel(string param) {
		resv(false, param);
	}
	void resv(bool decide, string param) {
		// Unity's overloaded null check is also true for a destroyed object, so a message arriving
		// after teardown does nothing.
		if(null == this.gameObject) {
			return;
		}
		if(null != callback_) {
			callback_(decide, param);
			callback_ = null;
		}
		Destroy(this.gameObject);
		instance_g = null;
	}
	//---
	void OnDestroy() {
		Almetix.AppCoreInfo.closeDatePicker();
		instance_g = null;
	}
}
