/*
 * Holds one caller callback on a hidden GameObject kept across scene loads until a save or load
 * message hands it a string. create returns that GameObject, or null when an instance already
 * exists. save and load behave alike: each calls the callback once with its text and then destroys
 * the object, so that create can run again.
 */
using UnityEngine;
using System;

public class AppCoreInfoSaveGames : MonoBehaviour {
	/// <summary>
	/// loadSaveGame呼び出し
	/// </summary>
	/// <param name="callback">loadSaveGameの返却値からData1を引数に取る関数</param>
    public static GameObject create(System.Action<string> callback) {
        if (null != instance_g) {
            Debug.LogError("AppCoreInfoSaveGamesの多重起動禁止");
            Debug.Break();
            return null;
        }

        instance_g = new GameObject(typeof(AppCoreInfoSaveGames).Name).AddComponent<AppCoreInfoSaveGames>();
        if (null == instance_g) {
            return null;
        }
        instance_g.callback_ = callback;

        if (null != instance_g) {
            DontDestroyOnLoad(instance_g);
        }

		return instance_g.gameObject;
    }
	
    Action<string> callback_;
    static AppCoreInfoSaveGames instance_g = null;

	void save(string param)
	{
        if (null == this.gameObject)
        {
            return;
        }

		Debug.Log("saveSaveGame:end");
        if (null != callback_) {
            callback_(param);
        }
        // Cleared before Destroy, which only takes effect at the end of the frame, so a second
        // message in the same frame cannot fire the callback again.
        callback_ = null;

        Destroy(this.gameObject);
        instance_g = null;
	}

	void load(string param)
	{
        if (null == this.gameObject)
        {
            return;
        }

		Debug.Log("loadSaveGame:end");
        if (null != callback_) {
            callback_(param);
        }
        callback_ = null;

		Destroy(this.gameObject);
		instance_g = null;
	}

	void OnDestroy() {
		instance_g = null;
	}
}
