/*
 * Reads one owned item as its string ID and amount, without presence checks.
 */
namespace WebApi.Decoder
{
    /// <summary>
    /// 所持アイテムと個数
    /// </summary>
    public sealed class CommonItemType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonItemType(object yaml) : base(yaml) { }
        public string ItemId { get { return asMapString("item_id"); } }
        public long Amount { get { return asMapInteger("amount"); } }
    }
}
