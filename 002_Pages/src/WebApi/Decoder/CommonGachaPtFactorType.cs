/*
 * Wraps one point factor map, where id and point are read directly and value is optional and null
 * when its key is absent.
 */
namespace WebApi.Decoder
{
	public sealed class CommonGachaPtFactorType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonGachaPtFactorType(object yaml) : base(yaml) { }
		public long Id => asMapInteger("id");
		public long Point => asMapInteger("point");
		public string Value => !AsMapAny.ContainsKey("value") ? null : asMapString("value");
	}
}
