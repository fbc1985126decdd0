/*
 * Runs the hangar HUD effects. The loading mark is toggled directly and noise blocks are spawned
 * on demand. update, called by the owner, applies PantsWarnVis, the Animator's Visible flag and
 * the compass turn.
 */
using System;
using UniRx;
using UnityEngine;

namespace Pages.Frame.Hanger.FxHUD
{
	/// <summary>
	/// 格納庫の HUD 演出: 読み込み中マーク、ブロックノイズ、下着警告、カメラ向きの目盛り.
	/// </summary>
	[AddComponentMenu("Pages/Frame/Hanger/FxHUD/Root")]
	public sealed class Root : MonoBehaviourEx
	{
		[SerializeField]
		private GameObject loadingMark_ = null;
		[SerializeField]
		private RectTransform blockPrefab_ = null;
		[SerializeField]
		private RectTransform blockRoot_ = null;
		[SerializeField]
		private float blockLife_ = 0.2f;
		[SerializeField]
		private GameObject pantsWarn_ = null;
		[SerializeField]
		private RectTransform compass_ = null;
		[SerializeField]
		private Animator anim_ = null;

		public bool PantsWarnVis { get; set; }

		public void setup()
		{
			PantsWarnVis = false;
			pantsWarn_.SetActive(false);
		}

		public void showLoadingMark()
		{
			loadingMark_.SetActive(true);
		}

		public void hideLoadingMark()
		{
			loadingMark_.SetActive(false);
		}

		/// <summary>delay 秒後にブロックノイズを1つ、枠内のランダムな位置に出す.</summary>
		public void showBlockOne(float delay = 0f)
		{
			// AddTo ties the timer to this object, so a block still waiting when the object is
			// destroyed is never spawned.
			Observable.Timer(TimeSpan.FromSeconds(delay))
				.Subscribe(_ =>
				{
					var block = Instantiate(blockPrefab_, blockRoot_, false);
					var size = blockRoot_.rect.size;
					// Random.value lies in 0 to 1, so the offset spans half the root's size either
					// way. A 400×200 root with values 0.75 and 0.1 gives (100, -80).
					block.anchoredPosition = new Vector2((UnityEngine.Random.value - 0.5f) * size.x, (UnityEngine.Random.value - 0.5f) * size.y);
					Destroy(block.gameObject, blockLife_);
				})
				.AddTo(gameObject);
		}

		/// <summary>兵装選択中は HUD を引っ込め、目盛りはカメラのヨーに合わせる.</summary>
		public void update(float dt, bool isSelecting, Vector3 camLRot)
		{
			// PantsWarnVis only takes effect here, so a change to it shows on the next update.
			pantsWarn_.SetActive(PantsWarnVis);
			anim_.SetBool(Common.AnimNHash.Visible, !isSelecting);
			compass_.localRotation = Quaternion.Euler(0f, 0f, camLRot.y);
		}
	}
}
