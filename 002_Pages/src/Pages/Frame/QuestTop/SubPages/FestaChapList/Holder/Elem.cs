/*
 * A festival chapter list row that shows either its chapter body or one header object, chosen by
 * the info's headerType on each reset. The body only draws images while the row is an item, and it
 * is first-initialized with the same texture manager as the base.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaChapList.Holder
{
	using Common.PageLayout.BaseHolders;
	using UnityEngine;

	/// <summary>
	/// 祭の章一覧の要素: a header shows its category's object, an item the chapter body.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaChapList/Holder/Elem")]
	public sealed class Elem
		: Elem<ElemInfo>
	{
		[SerializeField]
		private ElemBody body_ = null;

		/// <summary>One object a header type, Story to Multi.</summary>
		[SerializeField]
		private GameObject[] headerObj_ = null;

		public override void reset(
			Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent,
			ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);
			var isItem = elemInfo.headerType == ElemInfo.HeaderType.Item;
			this.body_.gameObject.SetActive(isItem);
			for (var i = 0; i < this.headerObj_.Length; ++i) {
				// Header object i matches headerType value i + 1. For example, a headerType of 2
				// shows only headerObj_[1], and a value with no matching object hides every
				// header.
				this.headerObj_[i].SetActive(i + 1 == (int)elemInfo.headerType);
			}
			if (isItem) {
				this.body_.reset(elemInfo);
			}
		}

		public override void setVisibleImage(bool visible)
		{
			base.setVisibleImage(visible);
			this.body_.setVisibleImage(visible && this.Info != null && this.Info.headerType == ElemInfo.HeaderType.Item);
		}

		public override void firstInitialize(
			Sub.UI.PlaceableScrollHolder.SlidableDirectionType slidableDirection,
			TexClusterForImage.ManagerRoot texClusterManager)
		{
			base.firstInitialize(slidableDirection, texClusterManager);
			this.body_.firstInitialize(texClusterManager);
		}
	}
}
