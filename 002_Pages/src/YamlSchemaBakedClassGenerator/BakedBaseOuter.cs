/*
 * Generic layer over BakedBase whose type parameter must be the deriving class; resetSchema has an
 * empty body.
 */
using Kite;

namespace YamlSchemaBakedClassGenerator
{
	// Outer side of baked model.
	public abstract class BakedBaseOuter<T> : JsonSchemaBakedClassGenerator.BakedBase where T : BakedBaseOuter<T>
	{
		public BakedBaseOuter(object json) : base(json) { }

		protected static void resetSchema(string schemaStr)
		{
		}
	}
}
