/*
 * Wraps one rarity entry, reading the percentage as a double via asMapNumber and the rarity as a
 * long.
 */
namespace WebApi.Decoder
{
	public sealed class CommonGachaPercentageType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonGachaPercentageType(object yaml) : base(yaml) { }
		public double Percentage => asMapNumber("percentage");
		public long RarityType => asMapInteger("rarity_type");
	}
}
