/// <summary>
/// Fills the rarity base from weapon_rarity, giving each row a Line with four per-rarity amounts,
/// then disposes the raw table.
/// </summary>
public class Weapon_RarityTableAccessor : RarityTableAccessorBase
{
	public Weapon_RarityTableAccessor()
	{
		var tbl = new MsgPackTable.Weapon_RarityTableAccessorBase("weapon_rarity", false);
		this.setup(tbl.Count, (byte rarity, uint id) =>
		{
			return new RarityTableAccessorBase.Line(
				rarity
				, new short[]
				{
				tbl.getRarity1Amount(id)
				, tbl.getRarity2Amount(id)
				, tbl.getRarity3Amount(id)
				, tbl.getRarity4Amount(id)
				}
			);
		});
		tbl.Dispose();
	}
}
