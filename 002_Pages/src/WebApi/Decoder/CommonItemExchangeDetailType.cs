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
        public long Amount { get { return asMapInteger("amount"); } }
        public string MaterialId { get { return asMapString("material_id"); } }
        public long CostAmount { get { return asMapInteger("cost_amount"); } }
        /// <summary>
        /// 残り交換回数 (負は無制限)
        /// </summary>
        public long RemainCount { get { return asMapInteger("remain_count"); } }
        public long LimitType { get { return asMapInteger("limit_type"); } }
        public bool? IsNew { get { return AsMapAny.ContainsKey("is_new") ? asMapBoolean("is_new") : (bool?)null; } }
    }
}
