/*
 * Wraps an array of banner maps, turning each non-null element into a CommonHomeBannerType and
 * keeping nulls in place.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder
{
	public sealed class CommonHomeBannersType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonHomeBannersType(object yaml) : base(yaml) { }
		public IList<CommonHomeBannerType> Value => AsArrayAny.Select(i => i != null ? new CommonHomeBannerType(i) : null).ToList();
	}
}
