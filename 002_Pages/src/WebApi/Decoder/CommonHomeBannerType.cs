/*
 * Wraps one home banner map, in which banner_id is read directly and end_at is optional and null
 * when absent.
 */
namespace WebApi.Decoder
{
	public sealed class CommonHomeBannerType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonHomeBannerType(object yaml) : base(yaml) { }
		public string BannerId => asMapString("banner_id");
		public long? EndAt => AsMapAny.ContainsKey("end_at") ? asMapInteger("end_at") : (long?) null;
	}
}
