/*
 * Wraps a bare string array rather than a map and exposes it through AsArrayString.
 */
#pragma warning disable 1591
using System;

namespace WebApi.Decoder
{
    public sealed class CommonAccessoriesType : JsonSchemaBakedClassGenerator.BakedBase
	{
        public CommonAccessoriesType(Object yaml) : base(yaml) {}

        public System.Collections.Generic.IList<string> Value { get { return AsArrayString; } }
    }
}
