/*
 * Wraps an offer board mission entry without reading any fields.
 */
namespace WebApi.Decoder
{
    /// <summary>
    /// オファーボードのミッション
    /// </summary>
    public sealed class CommonOfferboardMissionType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonOfferboardMissionType(object yaml) : base(yaml) { }
    }
}
