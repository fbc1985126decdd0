/*
 * Reads one memoca as its string ID and amount, which MemocaList converts and stores.
 */
namespace WebApi.Decoder
{
    /// <summary>
    /// メモカ
    /// </summary>
    public sealed class CommonMemocaType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonMemocaType(object yaml) : base(yaml) { }
        public string MemocaId { get { return asMapString("memoca_id"); } }
        public long Amount { get { return asMapInteger("amount"); } }
    }
}
