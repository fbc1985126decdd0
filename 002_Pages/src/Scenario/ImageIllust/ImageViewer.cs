using UnityEngine;
using UniRx;

namespace Scenario.ImageIllust
{
	/// <summary>
	/// 画面全体を覆う画像表示
	/// </summary>
	public sealed class ImageViewer : Base
	{
		//-----------------------------------------------------------------
		// メンバー変数の宣言
		//-----------------------------------------------------------------
		[SerializeField]
		private UI.UIRawImageEx image_ = null;

		//-----------------------------------------------------------------
		// 公開インターフェース
		//-----------------------------------------------------------------
		public override IObservable<Unit> setup(uint id, float scale, AdjustType adjustType)
		{
			// Shows a full-screen image through the fader. For a nonzero id, it sets up the fader,
			// hides the image with Cutoff 1, loads the main texture and resizes to it, then fades
			// to 0. An id of 0 completes immediately.
			if (0 != id)
			{
				var tbl = Singleton<Scenario_ImageTableAccessor>.Instance;
				return Observable.Create<Unit>
					(obs =>
					{
						return ufadeCtrl_.setup(tbl.getUfadeId(id))
							.Do(_ => { ufadeCtrl_.Cutoff = 1.0f; })
							.SelectMany(_ => ufadeCtrl_.setTexture(tbl.getTextureName(id), Common.UniversalFader.UniversalFadeCtrl.TexType.Main))
							.Do(_ =>
							{
								// The image takes its texture's native size, and this object's
								// rect copies that size.
								image_.SetNativeSize();
								rectTransform.sizeDelta = image_.rectTransform.sizeDelta;
							})
							.SelectMany(_ => fade(1.0f, 0.0f, 0.0f), false)
							.Subscribe(obs);
					});
			}
			return Observable.ReturnUnit();
		}
	}
}
