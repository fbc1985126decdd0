using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 武装の選択リスト: the pieces a character can put in one slot (owned ones and the defaults of each series
/// for that character), each with the id of the character that has it on (0: none), and the piece now in
/// the slot.
/// </summary>
public static class CalcArmaList
{
	public struct Result
	{
		public List<KeyValuePair<UserData.Arma, uint>> list;
		public UserData.Arma srcAS;
	}

	public static Result calcArma(UserData.Chara chara, CatalogTableAccessor.Category cate)
	{
		switch (cate)
		{
			case CatalogTableAccessor.Category.WeaponL: return calcWeapon(chara, Weapon_BaseTableAccessor.Category.Long);
			case CatalogTableAccessor.Category.WeaponS: return calcWeapon(chara, Weapon_BaseTableAccessor.Category.Short);
			case CatalogTableAccessor.Category.EquipA:  return calcEquip(chara, Equipment_BaseTableAccessor.Category.Arm);
			case CatalogTableAccessor.Category.EquipL:  return calcEquip(chara, Equipment_BaseTableAccessor.Category.Leg);
		}
		Diagnostics.Error.stop("invalid category:" + cate);
		return default(Result);
	}

	public static Result calcWeapon(UserData.Chara chara, Weapon_BaseTableAccessor.Category cate)
	{
		var tbl = Singleton<Weapon_BaseTableAccessor>.Instance;
		var isLong = cate == Weapon_BaseTableAccessor.Category.Long;
		return calc(UserStatus.Instance.weaponList, w => tbl.get(w.Id).category == cate, s => UserStatus.Instance.weaponList.getDefault(s, cate, chara.Id, false),
			c => isLong ? c.WepLong : c.WepShort, chara);
	}

	public static Result calcEquip(UserData.Chara chara, Equipment_BaseTableAccessor.Category cate)
	{
		var tbl = Singleton<Equipment_BaseTableAccessor>.Instance;
		var isArm = cate == Equipment_BaseTableAccessor.Category.Arm;
		return calc(UserStatus.Instance.equipmentList, e => tbl.get(e.Id).category == cate, s => UserStatus.Instance.equipmentList.getDefault(s, cate, chara.Id, false),
			c => isArm ? (UserData.Arma)c.ArmEquip : c.LegEquip, chara);
	}

	static IEnumerable<Armament_SeriesTableAccessor.Series> allSeries()
	{
		var n = Singleton<Armament_SeriesTableAccessor>.Instance.HashKeys.Length;
		return Enumerable.Range(1, n).Select(i => (Armament_SeriesTableAccessor.Series)i);
	}

	/// <summary>
	/// A default piece (UniqueId 0) is shared by everyone, so it is never counted as on another character.
	/// </summary>
	static Result calc<T>(UserData.ArmaList<T> list, System.Func<T, bool> inCate, System.Func<Armament_SeriesTableAccessor.Series, T> getDefault,
		System.Func<UserData.Chara, UserData.Arma> slot, UserData.Chara chara) where T : UserData.Arma
	{
		var pieces = list.findAll(p => inCate(p.Value)).Concat(allSeries().Select(getDefault)).Where(a => a != null);
		var charas = UserStatus.Instance.characterList.Values;
		return new Result
		{
			srcAS = slot(chara),
			list = pieces.Select(a => new KeyValuePair<UserData.Arma, uint>(a,
				a.UniqueId == 0 ? 0u : charas.Where(c => slot(c) != null && slot(c).UniqueId == a.UniqueId).Select(c => c.Id).FirstOrDefault())).ToList(),
		};
	}
}
