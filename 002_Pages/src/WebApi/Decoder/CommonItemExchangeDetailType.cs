/*
 * Reads one entry of the item exchange shop. Required fields are read directly, and optional ones
 * return null when their key is absent.
 */
namespace WebApi.Decoder
{
    /// <summary>
    /// アイテム交換所の交換品: 素材 (MaterialId) を CostAmount 払って CatalogId を Amount 得る
    /// </summary>
    public sealed class CommonItemExchangeDetailType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonItemExchangeDetailType(object yaml) : base(yaml) { }
        public string ExchangeId { get { return asMapString("exchange_id"); } }
        public string CatalogId { get { return asMapString("catalog_id"); } }
        /// <summary>
        /// Example: a MaterialId of a, a CostAmount of 5, a CatalogId of b and an Amount of 2 mean
        /// paying five a for two b.
        /// </summary>
        public long Amount { get { return asMapInteger("amount"); } }
        public string MaterialId { get { return asMapString("material_id"); } }
        public long CostAmount { get { return asMapInteger("cost_amount"); } }
        /// <summary>
        /// 残り交換回数 (負は無制限)
        /// </summary>
        public long RemainCount { get { return asMapInteger("remain_count"); } }
        public long LimitType { get { return asMapInteger("limit_type"); } }
        /// <summary>
        /// The optional flags are bool?, so a missing key stays different from false.
        /// </summary>
        public bool? IsNew { get { return AsMapAny.ContainsKey("is_new") ? asMapBoolean("is_new") : (bool?)null; } }
        /// <summary>
        /// The cast to long? lets the conditional choose between a value and null.
        /// </summary>
        public long? ResetScheduledAt { get { return AsMapAny.ContainsKey("reset_scheduled_at") ? (long?)asMapInteger("reset_scheduled_at") : null; } }
        public string LockedMsgId { get { return AsMapAny.ContainsKey("locked_msg_id") ? asMapString("locked_msg_id") : null; } }
        public bool? IsLimited { get { return AsMapAny.ContainsKey("is_limited") ? asMapBoolean("is_limited") : (bool?)null; } }
        public string UnownedName { get { return AsMapAny.ContainsKey("unowned_name") ? asMapString("unowned_name") : null; } }
        public bool? IsAlreadyGot { get { return AsMapAny.ContainsKey("is_already_got") ? asMapBoolean("is_already_got") : (bool?)null; } }
    }
}
