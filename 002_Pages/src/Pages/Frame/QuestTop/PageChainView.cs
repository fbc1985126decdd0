using System.Collections.Generic;
using UnityEngine;

namespace Pages.Frame.QuestTop
{
	/// <summary>
	/// 表示パス. The chain of quest sub pages shown (part, chapter, section, briefing); each step
	/// has its object, active while the step is in the chain.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/PageChainView")]
	public sealed class PageChainView : MonoBehaviourEx
	{
		public enum PageType
		{
			Part,
			Chap,
			Sec,
			Briefing,
		}

		[SerializeField]
		private GameObject[] steps_ = null;

		private readonly List<PageType> chain_ = new List<PageType>();

		public IList<PageType> Chain { get { return chain_; } }

		public void push(PageType type)
		{
			chain_.Add(type);
			refresh();
		}

		public void pop()
		{
			if (chain_.Count > 0) { chain_.RemoveAt(chain_.Count - 1); }
			refresh();
		}

		private void refresh()
		{
			if (steps_ == null) { return; }
			for (var i = 0; i < steps_.Length; ++i)
			{
				if (steps_[i] != null) { steps_[i].SetActive(chain_.Contains((PageType)i)); }
			}
		}
	}
}
