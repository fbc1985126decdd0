/*
 * Manages a set of arrows where selecting one first turns all off, so at most one shows as
 * selected.
 */
using System;
using UI;
using UnityEngine;

namespace Pages.Frame.Laboratory.SubPages.StrengthenRemodel.RemodelWin
{
	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/StrengthenRemodel/RemodelWin/SelectArrows")]
	public class SelectArrows : MonoBehaviourEx
	{
		[SerializeField]
		private SelectArrow[] selecter_;

		public void setActive(bool f)
		{
			base.gameObject.SetActive(f);
		}

		public void allOff()
		{
			Array.ForEach<SelectArrow>(this.selecter_, delegate(SelectArrow x)
			{
				x.selectOn(false);
			});
		}

		public void selectOn(int n)
		{
			// An index past the end logs a warning and leaves the current arrows unchanged.
			if (n >= this.selecter_.Length)
			{
				Diagnostics.Error.warn("矢印の指定がおかしい", null);
				return;
			}
			this.allOff();
			this.selecter_[n].selectOn(true);
		}
	}
}
