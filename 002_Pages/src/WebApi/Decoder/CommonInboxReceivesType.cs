/*
 * Treats the wrapped value as an array of received inbox maps, wrapping each non-null element in
 * CommonInboxReceiveType and building a new list on every read.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder
{
	public sealed class CommonInboxReceivesType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonInboxReceivesType(object yaml) : base(yaml) { }
		public IList<CommonInboxReceiveType> Value => AsArrayAny.Select(i => i != null ? new CommonInboxReceiveType(i) : null).ToList();
	}
}
