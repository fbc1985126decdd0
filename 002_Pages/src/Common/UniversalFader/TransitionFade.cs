/*
 * Lazily created singleton that covers the screen during page changes through a UniversalFader
 * given by setup. fadeOut loads the image for a Trans value or a fade id, then fades to full cover
 * once it is ready. fadeIn fades back to clear.
 */
using System;
using UniRx;

namespace Common.UniversalFader
{
	/// <summary>
	/// ページ遷移のフェード。遷移の種類ごとの画像（Universal_Fade テーブル）で画面を覆い、
	/// 次のページが出来たら fadeIn で晴らす。
	/// </summary>
	public sealed class TransitionFade
	{
		public enum Trans
		{
			None,
			Home,
			Solo,
			Multi,
			Festa,
			Party,
			Hanger,
			CharaList,
			Gacha,
			Config,
			Laboratory,
		}

		private static TransitionFade instance_g;

		public static TransitionFade Instance
		{
			get
			{
				if (instance_g == null) instance_g = new TransitionFade();
				return instance_g;
			}
		}

		private IDisposable setupHdl_;

		public UniversalFader Fader { get; private set; }

		public void setup(UniversalFader fader)
		{
			Fader = fader;
		}

		/// <summary>遷移の種類の画像で覆う。None はフェードせずにすぐ onComplete を呼ぶ。</summary>
		public void fadeOut(Trans type, Action onComplete = null)
		{
			if (type == Trans.None)
			{
				if (onComplete != null) onComplete();
				return;
			}
			// The id is PMath.CRC32 of the enum's name, e.g. "Home", with uint.MaxValue as the
			// second argument, so fade ids must be made the same way. No extra frames are waited
			// here.
			fadeOut(PMath.CRC32.compute(type.ToString(), uint.MaxValue), 0, onComplete);
		}

		/// <summary>fadeId の画像を読み込み、waitFrame フレーム待ってから覆う</summary>
		public void fadeOut(uint fadeId, int waitFrame, Action onComplete)
		{
			// Disposing the earlier subscription means only the latest request's load leads to a
			// fade.
			if (setupHdl_ != null) setupHdl_.Dispose();
			setupHdl_ = Fader.UniversalFadeCtrl.setup(fadeId)
				.Take(1)
				.DelayFrame(waitFrame)
				.Subscribe(_ =>
				{
					setupHdl_ = null;
					Fader.play(1f, UniversalFader.DEFAULT_SEC, onComplete, true, true);
				});
		}

		public void fadeIn(Action onComplete = null)
		{
			Fader.play(0f, UniversalFader.DEFAULT_SEC, onComplete, true, true);
		}

		public void cacheClear()
		{
			Fader.UniversalFadeCtrl.cacheClear();
		}
	}
}
