/*
 * Reads the maximum energy and gold from a reply, without presence checks.
 */
namespace WebApi.Decoder
{
    /// <summary>
    /// リソースの上限
    /// </summary>
    public sealed class CommonMaxResourceType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonMaxResourceType(object yaml) : base(yaml) { }
        public long Energy { get { return asMapInteger("energy"); } }
        public long Gold { get { return asMapInteger("gold"); } }
    }
}
