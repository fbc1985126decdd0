namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.PartyHolder
{
	using System;
	using UnityEngine;

	/// <summary>
	/// The party pages of the briefing: paging tells the page; a tap opens the supporter picker, or
	/// on a locked page says it cannot be edited.
	/// </summary>
	public sealed class ScrollHolder : Sub.UI.PagingScrollHolder.HolderBase<ElemInfo>
	{
		[SerializeField] private Elem elementPrefab_ = null;

		private Action onPageChanged_;
		private int shownPage_ = -1;

		public EnemyparameterTableAccessor.WeakAttr tgtWeakAttr;

		/// <summary>True while the party edit window is open: the pages stop redrawing.</summary>
		public bool NowEditting { get; set; }

		public UserData.Unit SupporterUnit { get; private set; }
		public bool SupporterIsNpc { get; private set; }

		public override Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType ScrollDirection
		{
			get { return Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Horizontal; }
		}

		public void setup(TexClusterForImage.ManagerRoot texManager, Action onPageChanged, Action onSupporter, Action onLocked)
		{
			onPageChanged_ = onPageChanged;
			setupCore(texManager, elementPrefab_, null, info => {
				if (info.IsLocked) onLocked();
				else onSupporter();
			});
		}

		public void setSupporter(UserData.Unit unit, bool isNpc)
		{
			SupporterUnit = unit;
			SupporterIsNpc = isNpc;
		}

		public void push(ElemInfo info)
		{
			pushBack(info);
		}

		protected override void Update()
		{
			base.Update();
			var cur = CurrentPageInfo;
			if (cur == null || cur.index == shownPage_) return;
			shownPage_ = cur.index;
			onPageChanged_?.Invoke();
		}
	}
}
