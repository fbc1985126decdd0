/*
 * A filter category button on the sort/filter window. One of three setup overloads gives it a text
 * label, a sprite icon or a texture-cluster icon, records its CategoryParam, and captures the
 * icon's original material. setSetectionState then switches the background sprite, label colour,
 * icon material and tint, and selection frame between two looks. Awake starts it unselected with
 * the frame hidden at once.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

using TexClusterForImage;
using Sub.UI;

namespace Common.SortFilterWin
{
	// Implementation rule:
	// - 用途：フィルター設定ウィンドウ上の、フィルターカテゴリーボタン。
	// - 直接インスタンスへ参照を持たせられるように実装する。直接インスタンスは
	// 生成しない。
	[RequireComponent(typeof(RectTransform))]
	public sealed class FilterButton : 
		MonoBehaviourEx
	{
		public FilterChunk.CategoryParam CategoryParam { get; private set; }
		public bool IsSelected { get; private set; }

		[SerializeField]
		private global::UI.UIImageEx bg_;

		[SerializeField]
		private global::UI.UIImageEx imageIcon_;

		[SerializeField]
		private TexClusterForImage.ImageWithTexCluster	texIcon_; 

		[SerializeField]
		private global::UI.UITextEx label_;

		[SerializeField]
		private Sub.UI.SelectionFrame	selectionFrame_;

		[SerializeField]
		private Color32					nonSelectedColor_ = 
										new Color32(65, 93, 239, 255);

		[SerializeField]
		private Color32					selectedColor_ = Color.black;

		[SerializeField]
		private Sprite					nonSelectedBgSprite_;

		[SerializeField]
		private Sprite					selectedBgSprite_;

		[SerializeField]
		private Material 				disableImageMat_;
		/// <summary>
		/// Captured by setup from whichever icon is used, so selection changes can switch back to
		/// it.
		/// </summary>
		private Material 				originMaterial_;

		/// <summary>
		/// Created at runtime by the texture setup overload when it is still null.
		/// </summary>
		private Material 				disableTexMat_;

		[SerializeField]
		private Color 					disableColor_ =
										new Color(0.7f, 0.7f, 0.7f, 1.0f);


		public void setSetectionState(
			bool isSelected,
			bool isImmediate = false
		) {
			// Unchanged state returns early. Awake already sets IsSelected to false, so an early
			// setSetectionState(false) leaves the visuals as setup left them.
			if ( this.IsSelected == isSelected ) {
				return;
			}
			this.IsSelected = isSelected;

			if ( null != this.bg_ ) {
				this.bg_.sprite = ( !isSelected ) ? this.nonSelectedBgSprite_ : this.selectedBgSprite_;
			}
			if ( null != this.label_ ) {
				this.label_.color = ( !isSelected ) ? this.nonSelectedColor_ : this.selectedColor_;
			}
			if ( null != this.imageIcon_ && null != disableImageMat_ ) {
				// An unselected sprite icon uses its original material at white; a selected one
				// uses disableImageMat_ tinted with disableColor_.
				this.imageIcon_.material = ( !isSelected ) ? this.originMaterial_ : this.disableImageMat_;
				this.imageIcon_.color = ( !isSelected ) ? Color.white : this.disableColor_;
			}

			if ( null != this.texIcon_ && null != disableTexMat_ ) {
				// For the texture icon, unselected uses disableTexMat_ and selected uses the
				// original material.
				this.texIcon_.RawImage.material = ( !isSelected ) ? this.disableTexMat_ : this.originMaterial_;
			}

			if ( null != this.selectionFrame_ ) {
				this.selectionFrame_.setVisible(
					isSelected,
					isImmediate
				);
			}
		}

		public void setup(FilterChunk.CategoryParam param, string label)
		{
			// Without a label nothing is set, including CategoryParam.
			if (null == this.label_)
			{
				return;
			}
			this.CategoryParam = param;
			this.label_.text = label;

			if ( null != this.bg_ ) {
				this.bg_.sprite = this.nonSelectedBgSprite_;
			}
		}

		public void setup(FilterChunk.CategoryParam param, Sprite iconSprite)
		{
			if (null == this.imageIcon_)
			{
				return;
			}
			// A null sprite hides the icon and leaves CategoryParam unset.
			if (null == iconSprite)
			{
				this.imageIcon_.gameObject.SetActive(false);
				return;
			}

			this.CategoryParam = param;
			this.imageIcon_.sprite = iconSprite;
			this.originMaterial_ = this.imageIcon_.material;

		}

		public void setup(
			FilterChunk.CategoryParam	param,
			ManagerRoot 	manager,
			string iconTextureName
		)
		{
			if ( null == this.texIcon_) {
				return;
			}
			// A missing manager or texture name hides the icon and leaves CategoryParam unset.
			if ( null == manager ) {
				this.texIcon_.gameObject.SetActive(false);
				return;
			}
			if ( string.IsNullOrEmpty(iconTextureName) ) {
				this.texIcon_.gameObject.SetActive(false);
				return;
			}

			this.CategoryParam = param;
			this.texIcon_.setup(manager);
			this.texIcon_.load(
				iconTextureName
			);
			this.originMaterial_ = this.texIcon_.RawImage.material;
			// The tinted material copies the original shader and is applied at once, so the icon
			// starts with the unselected look.
			if ( null == disableTexMat_ ) {
				this.disableTexMat_ = new Material(this.originMaterial_.shader);
				this.disableTexMat_.color = this.disableColor_;
				this.texIcon_.RawImage.material = this.disableTexMat_;
			}
		}

		private void Awake()
		{
			this.IsSelected = false;
			// Hidden immediately so the frame does not animate out on creation.
			if ( null != this.selectionFrame_ ) {
				this.selectionFrame_.setVisible(false, true);
			}
		}
	}
}
