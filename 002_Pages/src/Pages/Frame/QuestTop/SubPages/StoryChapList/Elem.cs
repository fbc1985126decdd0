/*
 * Chapter list element whose look comes from a shared chapter body: each lifecycle call runs the
 * base element first and then forwards to the body. firstInitialize hands the body the texture
 * manager, reset gives it the same ElemInfo, and setVisibleImage mirrors the visibility.
 */
namespace Pages.Frame.QuestTop.SubPages.StoryChapList
{
	using Common.PageLayout.BaseHolders;
	using UnityEngine;

	/// <summary>
	/// 章一覧の要素. Its look is the chapter body shared with the other chapter lists.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/StoryChapList/Elem")]
	public sealed class Elem
		: Elem<ElemInfo>
	{
		[SerializeField]
		private SubPages.FestaChapList.Holder.ElemBody body_ = null;

		public override void reset(
			Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent,
			ElemInfo elemInfo)
		{
			// The base call runs before the body is given the same info, so both parts show the
			// same element.
			base.reset(parent, elemInfo);
			this.body_.reset(elemInfo);
		}

		public override void setVisibleImage(bool visible)
		{
			base.setVisibleImage(visible);
			this.body_.setVisibleImage(visible);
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
