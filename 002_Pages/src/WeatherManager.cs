/*
 * Manages a weather effect made of one GPU particle prefab or, for names starting with prg_, a
 * scripted function such as the flare layer. load routes a name to one of these, and every path
 * ends in startCallback, which marks the manager ready and invokes the pending callback once. A
 * prefab name is hashed, and the current particle is kept when that hash is already loaded;
 * otherwise the old instance and any pending load are discarded. setup activates the particle
 * unless startPause has hidden it, and release or OnDestroy tears everything down.
 */
using System;

using UnityEngine;

using UniRx;

using Common.GPUP;

public sealed class WeatherManager : MonoBehaviour
{
	#region fields

	/// <summary>
	/// Subscription of the prefab load in progress; disposing it drops a load that has been
	/// replaced.
	/// </summary>
	private IDisposable dips_;

	private GPUParticle gpup_;

	private uint currentNameHash_;

	private Action callback_;
	private bool   isReady_;
	private bool   isSetup_;
	private bool   isPause_;

	#endregion

	#region MonoBehaviour

	/// <summary>
	/// 起動.
	/// </summary>
	private void Awake()
	{
		callback_ = null;
		isReady_  = false;
		isSetup_  = false;
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	private void OnDestroy()
	{
		release();
	}

	#endregion

	#region public

	/// <summary>
	/// 解体.
	/// </summary>
	public void release()
	{
		if(dips_ != null)
		{
			dips_.Dispose();
			dips_ = null;
		}

		if(null != gpup_?.gameObject)
		{
			DestroyImmediate(gpup_.gameObject);
			gpup_ = null;
		}

		currentNameHash_ = 0;

		isReady_ = false;
		isSetup_ = false;
	}

	/// <summary>
	/// ロード.
	/// </summary>
	private void loadPrefab(string prefabName, Action callback)
	{
		// A name that hashes to the loaded one, once ready, only calls back; a hash of 0 skips
		// loading and calls back at once.
		uint nameHash = StrId.cnv(prefabName);
		if(isReady_ &&
		   nameHash == currentNameHash_)
		{
			callback?.Invoke();
			return;
		}

		if(dips_ != null)
		{
			dips_.Dispose();
			dips_ = null;
		}

		if(null != gpup_?.gameObject)
		{
			DestroyImmediate(gpup_.gameObject);
			gpup_ = null;
		}

		currentNameHash_ = nameHash;
		callback_        = callback;
		isReady_         = false;

		if(currentNameHash_ == 0)
		{
			startCallback();
		}
		else if(null == gpup_)
		{
			// The prefab is instantiated under Battle.Instance and set up with false; the callback
			// runs even when the prefab has no GPUParticle.
			dips_ = IO.AsyncAssetLoader.loadAssetBundleAssetAsync<GameObject>(Configs.AssetPathConverter.convertAssetBundlePath(prefabName), prefabName).Subscribe(
				prefab=>
				{
					dips_ = null;

					gpup_ = Instantiate(prefab, Battle.Instance.transform)?.GetComponent<GPUParticle>();
					gpup_?.setup(false);
					startCallback();
				});
		}
		else
		{
			startCallback();
		}
	}

	/// <summary>
	/// 機能追加.
	/// </summary>
	private void addFunction(string funcName, Action callback)
	{
		callback_ = callback;

		if(funcName == "prg_addFlareLayer")
		{
			setFlareLayer(true);
		}

		startCallback();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void init()
	{
		setFlareLayer(false);
	}

	/// <summary>
	/// Set flare layer.
	/// </summary>
	/// <param name="status">Status.</param>
	private void setFlareLayer(bool status)
	{
		var cameraCtrl = BattleCameraCtrl.Instance;
		if (null != cameraCtrl)
		{
			var flare = cameraCtrl.Flare;
			if (null != flare)
			{
				flare.enabled = status;
			}
		}

		var liveCameraCtrl = BattleCameraSwitcher.Instance?.getLiveCameraManager()?.LiveCamtrl;
		if (null != liveCameraCtrl)
		{
			var flare = liveCameraCtrl.Flare;
			if (null != flare)
			{
				flare.enabled = status;
			}
		}
	}

	/// <summary>
	/// 読み込み.
	/// </summary>
	public void load(string funcName, Action callback)
	{
		if(Battle.Instance == null)
		{
			callback?.Invoke();
			return;
		}

		if(funcName.StartsWith("prg_"))
		{
			if(null != gpup_?.gameObject)
			{
				DestroyImmediate(gpup_.gameObject);
				gpup_ = null;
				// Clearing currentNameHash_ here makes the next prefab load create the particle
				// again instead of reusing it.
				currentNameHash_ = 0;
			}
			addFunction(funcName, callback);
		}
		else
		{
			loadPrefab(funcName, callback);
		}
	}

	/// <summary>
	/// セットアップ.
	/// </summary>
	public void setup()
	{
		if(!isPause_)
		{
			gpup_?.activate(true);
		}
		isSetup_ = true;
	}

	#endregion

	#region private

	private void startCallback()
	{
		// callback_ is cleared before the call, so each callback runs at most once even if it
		// starts another load.
		var callback = callback_;
		callback_ = null;
		isReady_ = true;
		callback?.Invoke();
	}

	#endregion

	#region property

	/// <summary>
	/// セットアップ済フラグ.
	/// </summary>
	public bool IsSetup => isSetup_;

	#endregion

	#region temporary
	/// <summary>
	/// パーティクルの一時停止.
	/// </summary>
	public void startPause() 
	{
		if(null == gpup_)
		{
			return;
		}
		isPause_ = true;
		gpup_.gameObject.SetActive(false);

	}
	/// <summary>
	/// パーティクルの再生.
	/// </summary>
	public void releasePause()
	{
		if(null == gpup_)
		{
			return;
		}
		isPause_ = false;
		gpup_.gameObject.SetActive(true);
	}
	#endregion
}
