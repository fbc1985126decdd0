/*
 * Wraps one item effect map, holding an effect type, a double effect value read via asMapNumber,
 * an end time and an item id, all read directly.
 */
namespace WebApi.Decoder
{
	public sealed class CommonItemEffectType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonItemEffectType(object yaml) : base(yaml) { }
		public long EffectType => asMapInteger("effect_type");
		public double EffectValue => asMapNumber("effect_value");
		public long EndAt => asMapInteger("end_at");
		public string ItemId => asMapString("item_id");
	}
}
