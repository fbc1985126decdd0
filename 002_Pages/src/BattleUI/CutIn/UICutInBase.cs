/*
 * Runs a timed cut-in. playCutIn shows the object for dispTime_ seconds of unpaused time, after
 * which Update calls onFinish, which hides it by default. Copies made by loadAndPlay destroy
 * themselves when they end, while cut-ins placed in the scene are only deactivated.
 */
using System;
using UniRx;
using UnityEngine;

namespace BattleUI.CutIn
{
	/// <summary>
	/// 一定時間表示して消えるカットインの基底
	/// </summary>
	public class UICutInBase : MonoBehaviourEx
	{
		[SerializeField]
		protected Animator anim_ = null;

		[SerializeField]
		protected float dispTime_ = 2.0f;

		float remainTime_ = 0f;
		bool isDestroyOnFinish_ = false;

		public bool IsPlaying { get; private set; }

		public virtual void setup()
		{
			IsPlaying = false;
			gameObject.SetActive(false);
			if (isDestroyOnFinish_) {
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// プレハブから生成して再生する（消えると破棄）
		/// </summary>
		protected static void loadAndPlay<T>(string prefabName, Action<T> setup) where T : UICutInBase
		{
			SceneResources.loadAsync<GameObject>(prefabName).Subscribe(prefab => {
				var uiCtrl = BattleUICtrl.Instance;
				// If the prefab fails to load or no battle UI exists, nothing is created and setup
				// is never called.
				if (prefab == null || uiCtrl == null) {
					return;
				}
				var cutIn = Instantiate(prefab, uiCtrl.getImportantMessageRoot(), false).GetComponent<T>();
				cutIn.isDestroyOnFinish_ = true;
				setup(cutIn);
				cutIn.playCutIn();
			});
		}

		protected void playCutIn()
		{
			IsPlaying = true;
			remainTime_ = dispTime_;
			gameObject.SetActive(true);
			if (anim_ != null) {
				anim_.Play(Common.AnimNHash.FadeIn, 0, 0f);
			}
		}

		/// <summary>
		/// 即座に消す
		/// </summary>
		public virtual void cutOut()
		{
			IsPlaying = false;
			gameObject.SetActive(false);
			if (isDestroyOnFinish_) {
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// 表示時間が過ぎた
		/// </summary>
		protected virtual void onFinish()
		{
			cutOut();
		}

		protected virtual void Update()
		{
			// Paused time does not count down, so a 2 s cut-in stays up for 2 s of unpaused play.
			if (!IsPlaying || Common.AppTime.Instance.IsPause) {
				return;
			}
			remainTime_ -= Time.deltaTime;
			if (remainTime_ <= 0f) {
				onFinish();
			}
		}
	}
}
