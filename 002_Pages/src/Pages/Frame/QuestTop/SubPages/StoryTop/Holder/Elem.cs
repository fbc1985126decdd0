/*
 * Draws one section row in a paging scroll list. reset fills the texts and shows the play-status
 * marker. update shrinks the row while it is held and eases it back afterwards. The position
 * visibility rate drives the row's alpha and whether its images may show.
 */
namespace Pages.Frame.QuestTop.SubPages.StoryTop.Holder
{
	using Sub.UI;
	using Common.UI;
	using TexClusterForImage;
	using PMath;
	using UI;
	using UnityEngine;

	// Quest Elem.
    [AddComponentMenu("Pages/Frame/QuestTop/SubPages/StoryTop/Holder/Elem")]
	public sealed class Elem : Sub.UI.PagingScrollHolder.ElementBase<ElemInfo>
	{
		[SerializeField] private UITextEx			title_;
		[SerializeField] private UITextEx			ttlIndexLbl_;
		[SerializeField] private UITextEx			desc_;
		[SerializeField] private GameObject[]		playStatusRoot_;
		[SerializeField] private RectTransform		animRoot_;
		[SerializeField] private CanvasGroup		canvasGroup_;
		/// <summary>
		/// Images stay hidden until the row's visibility rate is above this value.
		/// </summary>
		[SerializeField] private float				showImgVisRateMin_ = 0.32f;
		[SerializeField] private float				pvrRate_ = 1f;

		public override void setVisibleImage(bool visible)
		{
			base.setVisibleImage(showImgVisRateMin_ < visRate_ ? visible : false);
		}

		public override void reset(
				Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>	parent , 
				ElemInfo							elemInfo)
		{
			base.reset(parent , elemInfo);

			// パラメータ設定.
			title_.text		= elemInfo.title;
			// Two-digit index, so 3 shows as 03.
			ttlIndexLbl_.text = elemInfo.titleIndex.ToString("00");
			desc_.text		= elemInfo.desc;
			for(int i = 0 ; i < playStatusRoot_.Length ; ++i)
			{
				// playStatusRoot_ is indexed by the play status value, so only the matching marker
				// is shown.
				playStatusRoot_[i].gameObject.SetActive(i == (int)elemInfo.playStatus);
			}

			// アニメ.
			animScale_ = 1f;
		}

		// --------------.

		const float HOLDED_SCALE = 0.91f;
		const float HOLD_FADE_HL = 0.05f;
		float animScale_;
		float visRate_;
		// --------------.
		public override void	update(float deltaT)
		{
			base.update(deltaT);
			if(IsHolded)
			{
				animScale_ = HOLDED_SCALE;
			}
			else
			{
				// While not held, the scale eases from its current value back to 1, at a rate
				// computed from the half-life constant and the frame time.
				animScale_ = NTweener.linear(1f , animScale_ , Statics.calcRateByHalfLife(HOLD_FADE_HL , deltaT));
			}
			animRoot_.localScale = Vector3.one * animScale_;
		}

		protected override void setPotisionVisRate(float positionVisRate)
		{
			var preVisRate = visRate_;
			visRate_ = positionVisRate;

			// True only when the rate crosses the threshold: with 0.32, going from 0.2 to 0.4 or
			// from 0.4 to 0.2 refreshes image visibility, while going from 0.4 to 0.5 does not.
			if(preVisRate < showImgVisRateMin_
				== showImgVisRateMin_ <= visRate_)
			{
				setVisibleImage(((ScrollHolder)Parent).VisibleImage);
			}

			// Alpha follows the rate times pvrRate_, clamped to 0..1.
			canvasGroup_.alpha = Mathf.Clamp01(positionVisRate * pvrRate_);
		}
	}
}
