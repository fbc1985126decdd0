/*
 * Vertical list that reveals its cubes one at a time. push stamps each info with its index as
 * order. After setPlayTime, Update advances time_, and isShown lets cube n appear once time_
 * reaches n * interval_. Before setPlayTime, every cube is shown and IsFinish is true.
 */
using System;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using UnityEngine;

namespace Pages.Frame.StageResult.SubPages.Reward.CubeHolder
{
	/// <summary>
	/// 手に入れたキューブの並び。setPlayTime から interval_ 秒ごとに一つずつ出し、全部出たら IsFinish.
	/// </summary>
	public sealed class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
	{
		[SerializeField] private Elem elementPrefab_ = null;
		[SerializeField] private float interval_ = 0.1f;

		private float time_;
		private bool isPlaying_;

		public bool IsFinish { get { return !isPlaying_ || ElemNum * interval_ <= time_; } }

		public void setup(TexClusterForImage.ManagerRoot texManager, Action<ElemInfo> onTapped)
		{
			setupCore(texManager, elementPrefab_, HolderBase.ScrollDirectionType.Vertical, HolderBase.PivotType.Top, HolderBase.BlanckElementAlignType.TopXTopY, 1f, -1f, 4f, 4f, 4f, HoldingModeType.NoChange, SlidableDirectionType.BothUpDown, null, null, onTapped);
		}

		public void push(ElemInfo info)
		{
			info.order = ElemNum;
			pushBack(info);
		}

		public void setPlayTime()
		{
			time_ = 0f;
			isPlaying_ = true;
		}

		public void forceFinish()
		{
			// Jumps the clock to the end of the reveal and leaves isPlaying_ set. With 5 cubes at
			// 0.1 s, time_ becomes 0.5, which is past the last cube's 0.4, so every cube shows and
			// IsFinish holds.
			time_ = ElemNum * interval_;
		}

		public bool isShown(int order)
		{
			return !isPlaying_ || order * interval_ <= time_;
		}

		protected override void Update()
		{
			base.Update();
			if (isPlaying_)
			{
				time_ += Time.deltaTime;
			}
		}
	}
}
