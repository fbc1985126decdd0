/*
 * A page element whose width the holder pushes through onChangeElementWidth. calcWidth reports
 * that width back, so later resets keep it. On reset the page loads or releases its image
 * according to the holder's VisibleImage flag, and when freed it releases the image.
 */
using TexClusterForImage;
using UnityEngine;

namespace Sub.UI.PagingScrollHolder
{
	/// <summary>
	/// ページ一枚。ページ幅はホルダーの幅に合わせ (onChangeElementWidth)、情報の画像を image_ に出す。
	/// </summary>
	public abstract class ElementBase<ElemInfo> : FastScrollHolder.ElementBase<ElemInfo>
		where ElemInfo : ElementInfoBase
	{
		[SerializeField] protected ImageWithTexCluster image_ = null;

		/// <summary>
		/// Stays at -1 until the holder sets a width, which makes reset keep the layout size.
		/// </summary>
		private float elemWidth_ = -1f;

		public virtual void firstInitialize(ManagerRoot texClusterManager)
		{
			if (image_ != null) image_.setup(texClusterManager);
		}

		public void onChangeElementWidth(float width)
		{
			elemWidth_ = width;
			global::UI.RectTransTransformer.setRectWidth(rectTransform, width);
			Width = width;
		}

		public override void reset(FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);
			// The parent must be a HolderBase<ElemInfo>, or this cast throws InvalidCastException.
			setVisibleImage(((HolderBase<ElemInfo>)parent).VisibleImage);
		}

		/// <summary>画像名の無いページは何も出さない</summary>
		public virtual void setVisibleImage(bool visible)
		{
			if (image_ == null) return;
			if (visible && elemInfo_ != null && !string.IsNullOrEmpty(elemInfo_.SpriteName))
			{
				image_.load(elemInfo_.SpriteName, elemInfo_.SpriteABName);
			}
			else
			{
				// Hiding, or a page with no data or no sprite name, clears the image and returns
				// its texture.
				image_.forceRelease();
			}
		}

		protected override float calcWidth()
		{
			return elemWidth_;
		}

		protected override void onFreed()
		{
			base.onFreed();
			if (image_ != null) image_.forceRelease();
		}
	}
}
