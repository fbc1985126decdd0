namespace Common.SelectCatWin
{
	/// <summary>
	/// 選択候補の状態。Valid は選べ、Invalid（とその派生）は選べず、Warning にその理由を出す。
	/// </summary>
	public static class CatStatus
	{
		public abstract class Base
		{
			/// <summary>選べない理由（無ければ null）</summary>
			public abstract string Warning { get; }
		}

		public sealed class Valid : Base
		{
			public static readonly Valid inst_g = new Valid();
			public override string Warning { get { return null; } }
		}

		public abstract class Invalid : Base
		{
		}

		/// <summary>同じキャラクターが既に部隊にいる</summary>
		public sealed class SameCharaIsInParty : Invalid
		{
			public static readonly SameCharaIsInParty inst_g = new SameCharaIsInParty();
			public override string Warning { get { return Configs.getMessageStr("SELECT_CAT_WARN_SAME_CHARA_IN_PARTY"); } }
		}

		/// <summary>同じメモカが既にスロットにある</summary>
		public sealed class SameMemocaInSlot : Invalid
		{
			public static readonly SameMemocaInSlot inst_g = new SameMemocaInSlot();
			public override string Warning { get { return Configs.getMessageStr("SELECT_CAT_WARN_SAME_MEMOCA_IN_SLOT"); } }
		}
	}
}
