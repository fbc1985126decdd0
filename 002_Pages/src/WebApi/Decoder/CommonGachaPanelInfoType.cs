/*
 * Decodes gacha panel info from two flat arrays that are read directly and a panels array whose
 * elements are wrapped in the nested PanelsType, each holding a catalog id and a level.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder
{
	public sealed class CommonGachaPanelInfoType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonGachaPanelInfoType(object yaml) : base(yaml) { }
		public IList<string> InActresses => asMapArrayString("in_actresses");
		/// <summary>
		/// Null entries stay null in the result.
		/// </summary>
		public IList<PanelsType> Panels => asMapArrayAny("panels").Select(i => i != null ? new PanelsType(i) : null).ToList();
		public IList<long> RarityCount => asMapArrayInteger("rarity_count");
		public sealed class PanelsType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public PanelsType(object yaml) : base(yaml) { }
			public string CatalogId => asMapString("catalog_id");
			public long Level => asMapInteger("level");
		}

	}

}
