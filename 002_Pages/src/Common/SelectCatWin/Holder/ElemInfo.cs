namespace Common.SelectCatWin.Holder
{
	/// <summary>
	/// One entry of the select window's list, with the status that decides whether it may be chosen.
	/// </summary>
	public class ElemInfo : Common.CatalogHolder.ElemInfo
	{
		public CatStatus.Base status = CatStatus.Valid.inst;

		ElemInfo(uint id, long amount) : base(id, amount) { }

		ElemInfo(UserData.BaseWithLvData data) : base(data) { }

		/// <summary>The "take off" entry: id 0, no data.</summary>
		ElemInfo() : base(0u, 0f, string.Empty, string.Empty, -1L, CatalogTableAccessor.Category.Character) { }

		public static ElemInfo createForChara(UserData.Chara chara, CatStatus.Base status)
		{
			return new ElemInfo(chara) { status = status };
		}

		/// <summary>usingCharaId is the character that has the piece on (0: none).</summary>
		public static ElemInfo createForArma(UserData.Arma arma, uint usingCharaId)
		{
			var info = new ElemInfo(arma) { EquippedCharaId = usingCharaId };
			UserData.Chara chara;
			if (usingCharaId != 0 && UserStatus.Instance.characterList.TryGetValue(usingCharaId, out chara))
			{
				info.status = new ArmaAlreadyUsing(chara);
			}
			return info;
		}

		public static ElemInfo createForMemoca(uint id, long amount, CatStatus.Base status)
		{
			return new ElemInfo(id, amount) { status = status };
		}

		public static ElemInfo createForDetach()
		{
			return new ElemInfo();
		}
	}
}
