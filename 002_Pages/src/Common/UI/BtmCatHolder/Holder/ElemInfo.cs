namespace Common.UI.BtmCatHolder.Holder
{
	/// <summary>
	/// 画面下のカタログ選択の一項目: a catalog row made for one kind of list, marked selected when it is the
	/// character's current one.
	/// </summary>
	public class ElemInfo : Common.CatalogHolder.ElemInfo
	{
		/// <summary>一覧を開いたキャラ (0: なし)</summary>
		public uint TgtCharaId { get; private set; }

		/// <summary>選んだ時に出す警告 (Valid: なし)</summary>
		public SelectCatWin.CatStatus.Base status = SelectCatWin.CatStatus.Valid.inst;

		ElemInfo(uint id, long amount = -1L) : base(id, amount) { }

		ElemInfo(UserData.BaseWithLvData data) : base(data) { }

		/// <summary>
		/// 武装: equippedCharaId is the character that has it on (0: none).
		/// </summary>
		public static ElemInfo createForArma(UserData.Arma arma, uint equippedCharaId, bool isSelected = false, uint charaId = 0)
		{
			return new ElemInfo(arma) { EquippedCharaId = equippedCharaId, isSelected = isSelected, TgtCharaId = charaId };
		}

		/// <summary>コスチューム・装飾品</summary>
		public static ElemInfo createForCostume(uint id, bool isSelected)
		{
			return new ElemInfo(id) { isSelected = isSelected };
		}

		/// <summary>プレゼント: amount held</summary>
		public static ElemInfo createForPresent(uint id, long amount)
		{
			return new ElemInfo(id, amount);
		}

		/// <summary>特殊技</summary>
		public static ElemInfo createForSkill(uint spSkillId, uint charaId, bool isSelected)
		{
			return new ElemInfo(spSkillId) { isSelected = isSelected, TgtCharaId = charaId };
		}

		/// <summary>キャラ</summary>
		public static ElemInfo createForChara(UserData.Chara chara, bool isSelected)
		{
			return new ElemInfo(chara) { isSelected = isSelected };
		}
	}
}
