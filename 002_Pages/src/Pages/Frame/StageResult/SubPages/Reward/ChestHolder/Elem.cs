/*
 * Each frame, keeps this icon's chest cover over the icon until the cover opens. It shows the
 * advantage mark and the perfect mark only while the parent ScrollHolder is in bonus view. The
 * advantage mark also needs a nonzero advantage character id, and the perfect mark needs a
 * positive perfect bonus count.
 */
using UnityEngine;

namespace Pages.Frame.StageResult.SubPages.Reward.ChestHolder
{
	/// <summary>
	/// 宝箱の中身のアイコン。ふたを自分の上に重ね、ボーナスで出た物には印を付ける.
	/// </summary>
	public sealed class Elem : Common.CatalogHolder.ElemBase<ElemInfo, Elem>
	{
		[SerializeField] private GameObject advantageMark_ = null;
		[SerializeField] private GameObject perfectMark_ = null;

		public override void update(float dt)
		{
			base.update(dt);
			if (null == elemInfo_)
			{
				return;
			}
			if (null != elemInfo_.cover && !elemInfo_.cover.IsOpened)
			{
				elemInfo_.cover.setPos(rectTransform);
			}
			var holder = Parent as ScrollHolder;
			bool isBonusView = null != holder && holder.IsBonusView;
			advantageMark_.SetActive(isBonusView && 0 != elemInfo_.advantageCharaId);
			perfectMark_.SetActive(isBonusView && 0 < elemInfo_.perfectBonusCount);
		}
	}
}
