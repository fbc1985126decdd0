/*
 * Vertical list of reward chests. setup configures the base holder and clears the bonus flag, push
 * appends an ElemInfo, and setupBonusView sets IsBonusView, which every Elem reads each frame to
 * decide whether to show its bonus marks.
 */
using System;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using UnityEngine;

namespace Pages.Frame.StageResult.SubPages.Reward.ChestHolder
{
	/// <summary>
	/// 手に入れた宝箱の並び. setupBonusView からボーナスの印を出す.
	/// </summary>
	public sealed class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
	{
		[SerializeField] private Elem elementPrefab_ = null;

		public bool IsBonusView { get; private set; }

		public void setup(TexClusterForImage.ManagerRoot texManager, Action<ElemInfo> onTapped)
		{
			// Cleared on every setup, so a reused holder does not carry bonus marks over from an
			// earlier setup.
			IsBonusView = false;
			setupCore(texManager, elementPrefab_, HolderBase.ScrollDirectionType.Vertical, HolderBase.PivotType.Top, HolderBase.BlanckElementAlignType.TopXTopY, 1f, -1f, 4f, 4f, 4f, HoldingModeType.NoChange, SlidableDirectionType.BothUpDown, null, null, onTapped);
		}

		public void push(ElemInfo info)
		{
			pushBack(info);
		}

		public void setupBonusView()
		{
			IsBonusView = true;
		}
	}
}
