/*
 * Exposes one received inbox entry over the wrapped map. Required fields such as amount,
 * catalog_id and created_at are read directly. The keys expire_at, is_paid, level, message and
 * received_at are optional and become null when missing, so callers get nullable values for them.
 */
namespace WebApi.Decoder
{
	public sealed class CommonInboxReceiveType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonInboxReceiveType(object yaml) : base(yaml) { }
		public long Amount => asMapInteger("amount");
		public string CatalogId => asMapString("catalog_id");
		public string Category => asMapString("category");
		/// <summary>
		/// A fresh ConvertItemType, pairing an item id with an amount, is built on every read.
		/// </summary>
		public ConvertItemType ConvertItem => !AsMapAny.ContainsKey("convert_item") ? null : new ConvertItemType(AsMapAny["convert_item"]);
		public long CreatedAt => asMapInteger("created_at");
		public long? ExpireAt => AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?) null;
		public bool? IsPaid => AsMapAny.ContainsKey("is_paid") ? asMapBoolean("is_paid") : (bool?) null;
		public long? Level => AsMapAny.ContainsKey("level") ? asMapInteger("level") : (long?) null;
		public string Message => !AsMapAny.ContainsKey("message") ? null : asMapString("message");
		public long Number => asMapInteger("number");
		public string Reason => asMapString("reason");
		public long? ReceivedAt => AsMapAny.ContainsKey("received_at") ? asMapInteger("received_at") : (long?) null;
		public sealed class ConvertItemType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ConvertItemType(object yaml) : base(yaml) { }
			public long Amount => asMapInteger("amount");
			public string ItemId => asMapString("item_id");
		}

	}

}
