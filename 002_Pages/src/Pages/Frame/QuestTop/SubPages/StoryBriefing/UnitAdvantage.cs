namespace Pages.Frame.QuestTop.SubPages.StoryBriefing
{
	/// <summary>
	/// 属性有利: a unit has the advantage in an area when the area's weak attribute is the second
	/// attribute of its short or long weapon (as the march squad rows show it).
	/// </summary>
	public static class UnitAdvantage
	{
		public static bool isAdvantage(UserData.Unit unit, EnemyparameterTableAccessor.WeakAttr tgt)
		{
			var chara = unit?.Character;
			if (chara == null || tgt == null) return false;
			var wepT = Singleton<Weapon_BaseTableAccessor>.Instance;
			return (chara.WepShort != null && tgt.equal(wepT.get(chara.WepShort.Id).attribute.snd))
				|| (chara.WepLong != null && tgt.equal(wepT.get(chara.WepLong.Id).attribute.snd));
		}
	}
}
