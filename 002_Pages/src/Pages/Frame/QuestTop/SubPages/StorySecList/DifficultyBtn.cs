/*
 * Difficulty selector built on SelectBtnBase. It maps Difficulty to and from the selected index,
 * and on each visual refresh it shows only the diffObj_ entry at that index.
 */
using Common.UI;
using System;
using UI;
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.StorySecList
{
	public sealed class DifficultyBtn : SelectBtnBase
	{
		[SerializeField]
		private GameObject[] diffObj_;

		public Difficulty Difficulty { get { return (Difficulty)selIndex_; } }

		public void setup(Difficulty diff, Action<Difficulty> onChanged)
		{
			setupCore((int)diff, (int i) => {
				onChanged((Difficulty)i);
			});
		}

		protected sealed override void refreshVis()
		{
			base.refreshVis();
			for (var i = 0; i < diffObj_.Length; ++i) {
				diffObj_[i].SetActive(i == selIndex_);
			}
		}
	}
}
