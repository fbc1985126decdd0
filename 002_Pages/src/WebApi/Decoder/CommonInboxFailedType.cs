/*
 * Exposes one failed inbox entry as typed properties over the wrapped map. It carries the same
 * fields as CommonInboxReceiveType plus failed_reason. Optional keys give null when absent, and
 * the nested convert_item map is wrapped in ConvertItemType on each read.
 */
namespace WebApi.Decoder
{
	public sealed class CommonInboxFailedType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonInboxFailedType(object yaml) : base(yaml) { }
		public long Amount => asMapInteger("amount");
		public string CatalogId => asMapString("catalog_id");
		public string Category => asMapString("category");
		/// <summary>
		/// Null is returned only when the key is missing; otherwise a new wrapper is made around
		/// whatever value is stored under it.
		/// </summary>
		public ConvertItemType ConvertItem => !AsMapAny.ContainsKey("convert_item") ? null : new ConvertItemType(AsMapAny["convert_item"]);
		public long CreatedAt => asMapInteger("created_at");
		public long? ExpireAt => AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?) null;
		/// <summary>
		/// Required here and kept separate from the reason field below.
		/// </summary>
		public string FailedReason => asMapString("failed_reason");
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
