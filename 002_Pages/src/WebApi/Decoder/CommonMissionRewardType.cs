/*
 * Wraps a mission reward entry without reading any fields.
 */
namespace WebApi.Decoder
{
    /// <summary>
    /// ミッションの報酬
    /// </summary>
    public sealed class CommonMissionRewardType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonMissionRewardType(object yaml) : base(yaml) { }
    }
}
