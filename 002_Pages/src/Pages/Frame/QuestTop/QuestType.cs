using System;

namespace Pages.Frame.QuestTop
{
	/// <summary>
	/// クエスト種別. Index is the quest_type value exchanged with the server; the tables are
	/// those of the kind's quests (frontier kinds have none but the stage table).
	/// </summary>
	public sealed class QuestType
	{
		// 150 (event frontier, back to the event chapter list) and 170 (march) are read off the
		// frontier map's callers, 130 (the tutorial's battles, its sections in the story's tables)
		// off the tutorial page; the other values are this client's own numbering.
		public enum IdxT
		{
			SingleQuest = 1,
			SingleEvent = 2,
			MultiQuest = 3,
			MultiEvent = 4,
			Tutorial = 130,
			FrontierQuest = 140,
			FrontierEvent = 150,
			FrontierStory = 160,
			FrontierMarch = 170,
		}

		public static readonly QuestType SingleQuest = new QuestType(IdxT.SingleQuest,
			() => Singleton<Story_Quest_SectionTableAccessor>.Instance, () => Singleton<Story_Quest_ChapterTableAccessor>.Instance, () => Singleton<Story_Quest_LevelTableAccessor>.Instance);
		public static readonly QuestType SingleEvent = new QuestType(IdxT.SingleEvent,
			() => Singleton<Update_Ev_Sgl_Quest_SectionTableAccessor>.Instance, () => Singleton<Update_Quest_ChapterTableAccessor>.Instance, () => Singleton<Update_Ev_Sgl_Quest_LevelTableAccessor>.Instance);
		public static readonly QuestType MultiQuest = new QuestType(IdxT.MultiQuest,
			() => Singleton<Update_Quest_SectionTableAccessor>.Instance, () => Singleton<Update_Quest_ChapterTableAccessor>.Instance, () => Singleton<Update_Quest_LevelTableAccessor>.Instance);
		public static readonly QuestType MultiEvent = new QuestType(IdxT.MultiEvent,
			() => Singleton<Update_Ev_Mlt_Quest_SectionTableAccessor>.Instance, () => Singleton<Update_Quest_ChapterTableAccessor>.Instance, () => Singleton<Update_Ev_Mlt_Quest_LevelTableAccessor>.Instance);
		public static readonly QuestType Tutorial = new QuestType(IdxT.Tutorial,
			() => Singleton<Story_Quest_SectionTableAccessor>.Instance, () => Singleton<Story_Quest_ChapterTableAccessor>.Instance, () => Singleton<Story_Quest_LevelTableAccessor>.Instance);
		public static readonly QuestType FrontierQuest = new QuestType(IdxT.FrontierQuest, null, null, null);
		public static readonly QuestType FrontierEvent = new QuestType(IdxT.FrontierEvent, null, null, null);
		public static readonly QuestType FrontierStory = new QuestType(IdxT.FrontierStory, null, null, null);
		public static readonly QuestType FrontierMarch = new QuestType(IdxT.FrontierMarch, null, null, null);

		private static readonly QuestType[] all_g = { SingleQuest, SingleEvent, MultiQuest, MultiEvent, Tutorial, FrontierQuest, FrontierEvent, FrontierStory, FrontierMarch };
		private static Stage_Data_TableAccessor stgTbl_g;

		public readonly IdxT idx;
		private readonly Func<Quest_SectionTableAccessor> secTbl_;
		private readonly Func<Quest_ChapterTableAccessor> chapTbl_;
		private readonly Func<Quest_LevelTableAccessor> lvTbl_;

		private QuestType(IdxT idx, Func<Quest_SectionTableAccessor> secTbl, Func<Quest_ChapterTableAccessor> chapTbl, Func<Quest_LevelTableAccessor> lvTbl)
		{
			this.idx = idx;
			secTbl_ = secTbl;
			chapTbl_ = chapTbl;
			lvTbl_ = lvTbl;
		}

		public int Index { get { return (int)idx; } }
		public Quest_SectionTableAccessor SecTbl { get { return secTbl_ == null ? null : secTbl_(); } }
		public Quest_ChapterTableAccessor ChapTbl { get { return chapTbl_ == null ? null : chapTbl_(); } }
		public Quest_LevelTableAccessor LvTbl { get { return lvTbl_ == null ? null : lvTbl_(); } }

		/// <summary>Every stage table; it is loaded on first use.</summary>
		public Stage_Data_TableAccessor StgTbl { get { return stgTbl_g ?? (stgTbl_g = new Stage_Data_TableAccessor(null)); } }

		/// <summary>Null for an index that names no kind.</summary>
		public static QuestType getFromIndex(long? index)
		{
			return Array.Find(all_g, i => i.Index == index);
		}
	}
}
