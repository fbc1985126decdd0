/*
 * Starts an Android share post through the Java SNS class and reports the outcome to a UniRx
 * observer, through one hidden GameObject kept across scene loads. success sends true, cancel
 * sends false and error sends an exception. Each of them then calls close, which destroys the
 * object so a new post can start. A post already running, or a start that fails, is reported to
 * the observer with OnError and a false return.
 */
using UnityEngine;
using System;
using UniRx;

public class AppCoreInfoSNS : MonoBehaviour {
	public static bool postSNS(string msg, string hashTag, string img, UniRx.IObserver<bool> obs) {
		if(null != instance_g) {
			Debug.LogError("SNSへの投稿多重起動禁止");
			Debug.Break();
			if(null != obs) {
				obs.OnError(new System.Exception("SNSへの投稿多重起動禁止"));
			}
			return false;
		}

		instance_g = new GameObject(typeof(AppCoreInfoSNS).Name).AddComponent<AppCoreInfoSNS>();
		if(null == instance_g) {
			if(null != obs) {
				obs.OnError(new System.Exception("SNSへの投稿多重起動禁止"));
			}
			return false;
		}
		instance_g.observer_ = obs;

		// Calls the private three-argument overload, which makes the Java call.
		if(!postSNS(msg, hashTag, img)) {
			if(null != obs) {
				obs.OnError(new System.Exception("error"));
			}
			Destroy(instance_g.gameObject);
			instance_g = null;
			return false;
		}
		if(null != instance_g) {
			DontDestroyOnLoad(instance_g);
		}
		return true;
	}
	//---
	static AppCoreInfoSNS instance_g = null;
	UniRx.IObserver<bool> observer_;
	//---
	void success(string param) {
		// OnNext is followed by OnCompleted, so subscribers that wait for completion will
		// finish.
		if(null != observer_) {
			observer_.OnNext(true);
			observer_.OnCompleted();
		}
		close();
	}
	void cancel(string param) {
		if(null != observer_) {
			observer_.OnNext(false);
			observer_.OnCompleted();
		}
		close();
	}
	void error(string param) {
		if(null != observer_) {
			observer_.OnError(new System.Exception("error"));
		}
		close();
	}
	void close() {
		if(null == this.gameObject) {
			return;
		}
		Destroy(this.gameObject);
		instance_g = null;
	}
	void OnDestroy() {
		instance_g = null;
	}

	static bool postSNS(string msg, string hashTag, string img) {
		try {
			using(AndroidJavaClass jc = new AndroidJavaClass("net.inc.pyramid.appinfo.SNS")) {
				jc.CallStatic("postSNS", msg, hashTag, img);
			}
			return true;
		} catch(System.Exception e) {
			// Any exception from the Java call is logged and turned into false, so the caller's
			// observer gets OnError instead.
			Debug.LogException(e);
		}
		return false;
	}
}
