/*
 * Treats the wrapped value as an array of failed inbox maps, wrapping each non-null element in
 * CommonInboxFailedType and rebuilding the list on each read.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder
{
	public sealed class CommonInboxFailedsType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonInboxFailedsType(object yaml) : base(yaml) { }
		public IList<CommonInboxFailedType> Value => AsArrayAny.Select(i => i != null ? new CommonInboxFailedType(i) : null).ToList();
	}
}
