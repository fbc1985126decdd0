/*
 * Lazily created singleton that shows a loading image from the Universal_Tips table through a
 * UniversalFader, which setup must supply first. open starts loading the textures and, once they
 * are loaded, sets the table's color and fades to full cover. close cancels any load still
 * pending, fades the screen clear, then has the control drop its textures.
 */
using System;
using UnityEngine;
using UniRx;

namespace Common.UniversalFader
{
	/// <summary>
	/// 読み込み中に出す Tips。Universal_Tips テーブルの画像で画面を覆い、close で晴らす。
	/// </summary>
	public sealed class Tips
	{
		private static Tips instance_g;

		public static Tips Instance
		{
			get
			{
				if (instance_g == null) instance_g = new Tips();
				return instance_g;
			}
		}

		private IDisposable setupHdl_;

		public UniversalFader Fader { get; private set; }

		/// <summary>open で読み込み始めた画像の準備が済んだか</summary>
		public bool IsUniversalFadeCtrlSetupFinish { get { return setupHdl_ == null; } }

		public void setup(UniversalFader fader)
		{
			Fader = fader;
		}

		/// <summary>tipsId の画像を読み込んで覆い、覆い終わると onOpened を呼ぶ</summary>
		public void open(uint tipsId, Action onOpened)
		{
			var tbl = Singleton<Universal_TipsTableAccessor>.Instance;
			var ctrl = Fader.UniversalFadeCtrl;
			var offset = tbl.getSubOffset(tipsId);
			// A newer open replaces a pending one, so only the latest tipsId ever fades in.
			if (setupHdl_ != null) setupHdl_.Dispose();
			setupHdl_ = ctrl.setup(tbl.getMainTexName(tipsId), tbl.getRuleTexName(tipsId), tbl.getSubTexName(tipsId),
					ctrl.getColor(), tbl.getRuleStep(tipsId), (offset != null) ? offset.toArray() : null)
				.Take(1)
				.Subscribe(_ =>
				{
					// Clearing the handle is what makes IsUniversalFadeCtrlSetupFinish true.
					setupHdl_ = null;
					ctrl.setColor(tbl.getMainColor(tipsId));
					Fader.play(1f, UniversalFader.DEFAULT_SEC, onOpened, true, true);
				});
		}

		/// <summary>
		/// sec 秒で晴らす。callback は晴れた時、callback2 はテクスチャを外した後に呼ぶ。
		/// </summary>
		public Coroutine close(Action callback = null, float sec = UniversalFader.DEFAULT_SEC, Action callback2 = null, bool isCallGC = true)
		{
			// Cancelling here keeps a slow load from covering the screen again after close.
			if (setupHdl_ != null)
			{
				setupHdl_.Dispose();
				setupHdl_ = null;
			}
			return Fader.play(0f, sec, () =>
			{
				if (callback != null) callback();
				// Textures are released only once the screen is clear, inside the fade's
				// completion callback.
				Fader.UniversalFadeCtrl.resetup(true, true, true, isCallGC).Subscribe(_ =>
				{
					if (callback2 != null) callback2();
				});
			}, true, true);
		}

		public void cacheClear()
		{
			Fader.UniversalFadeCtrl.cacheClear();
		}
	}
}
