/*
 * Configures the chat log list once in Awake, after the base Awake has run: vertical, pivoted and
 * aligned to the top, holding mode NoChange, and slidable both up and down, with rows made from
 * elementPrefab_.
 */
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using UnityEngine;

namespace Pages.Frame.BattleRoom.Chat.FreeInputChat.LogHolder
{
	/// <summary>
	/// チャットログ。古い順に下へ積み、触っても何も選ばない.
	/// </summary>
	public sealed class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
	{
		[SerializeField] private Elem elementPrefab_ = null;

		protected override void Awake()
		{
			base.Awake();
			setupCore(null, elementPrefab_, HolderBase.ScrollDirectionType.Vertical, HolderBase.PivotType.Top, HolderBase.BlanckElementAlignType.TopXTopY, 1f, -1f, 1f, 1f, 0f, HoldingModeType.NoChange, SlidableDirectionType.BothUpDown);
		}
	}
}
