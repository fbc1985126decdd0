/*
 * Base for list rows: the pool calls firstInitialize once to store the slide direction and hook
 * image_ to the texture manager. After that, each reset loads the sprite named by the current
 * info, and onFreed releases it.
 */
using Sub.UI.PlaceableScrollHolder;
using UnityEngine;

namespace Common.PageLayout.BaseHolders
{
	/// <summary>
	/// ScrollHolderSingle の一要素。プールに入った時に firstInitialize され、情報の画像を image_ に出す。
	/// </summary>
	public abstract class Elem<T> : ElementBase<T> where T : ElemInfo
	{
		[SerializeField] protected TexClusterForImage.ImageWithTexCluster image_ = null;

		/// <summary>
		/// Stays OnlyUp until firstInitialize supplies the holder's direction.
		/// </summary>
		private SlidableDirectionType slidableDirection_ = SlidableDirectionType.OnlyUp;

		/// <summary>情報の画像 (行はこれの大きさで出し入れする)</summary>
		protected TexClusterForImage.ImageWithTexCluster catalogIcon_ { get { return image_; } }

		public T Info { get { return elemInfo_; } }

		protected override SlidableDirectionType SlidableDirection { get { return slidableDirection_; } }

		/// <summary>
		/// A row with no info has no sprite name, so setVisibleImage releases the image instead of
		/// loading one.
		/// </summary>
		protected virtual string SpriteName { get { return elemInfo_ != null ? elemInfo_.SpriteName : null; } }
		protected virtual string SpriteABName { get { return elemInfo_ != null ? elemInfo_.SpriteABName : null; } }

		/// <summary>プールに作られた時に一度だけ呼ばれる</summary>
		public virtual void firstInitialize(SlidableDirectionType slidableDirection, TexClusterForImage.ManagerRoot texClusterManager)
		{
			slidableDirection_ = slidableDirection;
			if (image_ != null) image_.setup(texClusterManager);
		}

		public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<T> parent, T elemInfo)
		{
			base.reset(parent, elemInfo);
			setVisibleImage(true);
		}

		/// <summary>画像名の無い要素は何も出さない</summary>
		public virtual void setVisibleImage(bool visible)
		{
			if (image_ == null) return;
			// Loading needs both visible set to true and a non-empty name; every other case
			// releases whatever image is shown.
			if (visible && !string.IsNullOrEmpty(SpriteName)) image_.load(SpriteName, SpriteABName);
			else image_.forceRelease();
		}

		protected override void onFreed()
		{
			base.onFreed();
			if (image_ != null) image_.forceRelease();
		}
	}
}
