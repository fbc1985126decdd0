/*
 * The wrapped value is itself an array, not a map, and each element becomes a
 * CommonGachaPercentageType, with null elements kept as null.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder
{
	public sealed class CommonGachaPercentagesType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonGachaPercentagesType(object yaml) : base(yaml) { }
		public IList<CommonGachaPercentageType> Value => AsArrayAny.Select(i => i != null ? new CommonGachaPercentageType(i) : null).ToList();
	}
}
