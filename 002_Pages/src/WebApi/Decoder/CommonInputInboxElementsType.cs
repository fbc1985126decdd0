/*
 * Decodes an array of inbox input elements, each wrapped in the nested ValueType. Unlike the
 * receive entries, each element carries a required is_expire flag and has no timestamps or
 * category.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace WebApi.Decoder
{
	public sealed class CommonInputInboxElementsType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonInputInboxElementsType(object yaml) : base(yaml) { }
		/// <summary>
		/// The wrapped value is read as an array, null elements stay null, and the list is rebuilt
		/// on every read.
		/// </summary>
		public IList<ValueType> Value => AsArrayAny.Select(i => i != null ? new ValueType(i) : null).ToList();
		public sealed class ValueType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ValueType(object yaml) : base(yaml) { }
			public long Amount => asMapInteger("amount");
			public string CatalogId => asMapString("catalog_id");
			public bool IsExpire => asMapBoolean("is_expire");
			public bool? IsPaid => AsMapAny.ContainsKey("is_paid") ? asMapBoolean("is_paid") : (bool?) null;
			public long? Level => AsMapAny.ContainsKey("level") ? asMapInteger("level") : (long?) null;
			public string Message => !AsMapAny.ContainsKey("message") ? null : asMapString("message");
			public string Reason => asMapString("reason");
		}

	}

}
