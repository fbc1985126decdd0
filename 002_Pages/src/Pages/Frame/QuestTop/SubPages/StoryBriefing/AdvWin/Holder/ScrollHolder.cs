/*
 * Sets up a vertical, top-pivoted scroll list with the element prefab, giving the base setup only
 * its leading arguments and no tap callback.
 */
namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.AdvWin.Holder
{
	using UnityEngine;
	using Common.PageLayout.BaseHolders;

	public sealed class ScrollHolder : ScrollHolderSingle<ElemInfo>
	{
		[SerializeField] private Elem elementPrefab_ = null;

		public void setup(TexClusterForImage.ManagerRoot texManager)
		{
			setupCore(texManager, elementPrefab_,
				Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
				Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
				Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY,
				1f, -1f, 1);
		}
	}
}
