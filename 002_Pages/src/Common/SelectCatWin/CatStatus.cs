namespace Common.SelectCatWin
{
	/// <summary>
	/// Whether an entry of the select window may be chosen, and the warning shown for it.
	/// </summary>
	public static class CatStatus
	{
		public abstract class Base
		{
			/// <summary> Text shown under the list; null shows none. </summary>
			public virtual string Warning { get { return null; } }
		}

		public sealed class Valid : Base
		{
			public static readonly Valid inst_g = new Valid();
			public static Valid inst { get { return inst_g; } }
		}

		/// <summary> An entry that cannot be decided. </summary>
		public abstract class Invalid : Base
		{
		}

		/// <summary> Another slot of the party already holds the same actress. </summary>
		public sealed class SameCharaIsInParty : Invalid
		{
			public static readonly SameCharaIsInParty inst_g = new SameCharaIsInParty();
			public override string Warning { get { return Configs.getMessageStr("SYSTEM_MSG_SELWIN_WARN_SAME_CHARA_IN_PARTY"); } }
		}

		/// <summary> The memory card is the one already in the slot. </summary>
		public sealed class SameMemocaInSlot : Invalid
		{
			public static readonly SameMemocaInSlot inst_g = new SameMemocaInSlot();
			public override string Warning { get { return Configs.getMessageStr("SYSTEM_MSG_SELWIN_WARN_SAME_MEMOCA_IN_SLOT"); } }
		}
	}
}
