/*
 * Exposes four integer fields of a rank map, each read directly with no presence check, so none of
 * them is optional here.
 */
namespace WebApi.Decoder
{
	public sealed class CommonGachaRankType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonGachaRankType(object yaml) : base(yaml) { }
		public long CurrentRankGem => asMapInteger("current_rank_gem");
		public long Gem => asMapInteger("gem");
		public long NextRankGem => asMapInteger("next_rank_gem");
		public long Rank => asMapInteger("rank");
	}
}
