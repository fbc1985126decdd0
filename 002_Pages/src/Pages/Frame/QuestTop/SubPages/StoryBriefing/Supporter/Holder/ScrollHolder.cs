/*
 * Sets up a vertical supporter list whose element taps go to onTapped, and holds the target
 * attribute that each row reads for its advantage mark.
 */
namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.Supporter.Holder
{
	using System;
	using UnityEngine;
	using Common.PageLayout.BaseHolders;

	/// <summary>The supporters offered for the stage, in the server's order.</summary>
	public sealed class ScrollHolder : ScrollHolderSingle<ElemInfo>
	{
		[SerializeField] private Elem elementPrefab_ = null;

		public EnemyparameterTableAccessor.WeakAttr tgtWeakAttr;

		public void setup(TexClusterForImage.ManagerRoot texManager, Action<ElemInfo> onTapped)
		{
			// Only the leading arguments and onElementSelected are given; the rest keep the base
			// setup's defaults.
			setupCore(texManager, elementPrefab_,
				Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
				Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
				Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY,
				1f, -1f, 1,
				onElementSelected: onTapped);
		}
	}
}
