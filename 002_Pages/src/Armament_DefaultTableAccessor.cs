using MsgPackTable;

public class Armament_DefaultTableAccessor : Armament_DefaultTableAccessorBase
{
	/// <summary>
	/// The default armaments of one pack for one series: short and long weapon, arm and leg equipment.
	/// </summary>
	public class Pack
	{
		public readonly uint wepShort;
		public readonly uint wepLong;
		public readonly uint armEquip;
		public readonly uint legEquip;

		public Pack(uint wepShort, uint wepLong, uint armEquip, uint legEquip)
		{
			this.wepShort = wepShort;
			this.wepLong = wepLong;
			this.armEquip = armEquip;
			this.legEquip = legEquip;
		}
	}

	/// <summary>
	/// The Alice columns for the Alice gear series ("arma_series_000"), the Witch columns for any other.
	/// </summary>
	public Pack get(uint packId, Armament_SeriesTableAccessor.Series series)
	{
		if (series == Armament_SeriesTableAccessor.getSeries(StrId.cnv("arma_series_000")))
		{
			return new Pack(getCombatAlice(packId), getShootingAlice(packId), getArmAlice(packId), getLegAlice(packId));
		}
		return new Pack(getCombatWitch(packId), getShootingWitch(packId), getArmWitch(packId), getLegWitch(packId));
	}

	/// <summary>
	/// Loads the "armament_default" table, not from Resources.
	/// </summary>
	public Armament_DefaultTableAccessor()
		: base("armament_default", false)
	{
	}
}
