/*
 * Treats the wrapped value as an array and wraps each non-null element in CommonGachaPtFactorType,
 * building a new list on each read.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder
{
	public sealed class CommonGachaPtFactorsType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonGachaPtFactorsType(object yaml) : base(yaml) { }
		public IList<CommonGachaPtFactorType> Value => AsArrayAny.Select(i => i != null ? new CommonGachaPtFactorType(i) : null).ToList();
	}
}
