/*
 * Reads a party slot's unit_id string from its decoded map each time UnitId is read.
 */
namespace WebApi.Decoder
{
    /// <summary>
    /// パーティの枠
    /// </summary>
    public sealed class CommonPartySlotType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonPartySlotType(object yaml) : base(yaml) { }
        public string UnitId => asMapString("unit_id");
    }
}
