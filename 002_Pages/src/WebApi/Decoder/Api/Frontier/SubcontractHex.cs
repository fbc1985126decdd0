namespace WebApi.Decoder.Api.Frontier
{
    /// <summary>
    /// ヘックスを委託します
    /// </summary>
    public sealed class SubcontractHex : YamlSchemaBakedClassGenerator.BakedBaseOuter<SubcontractHex>
    {
        public SubcontractHex(object yaml) : base(yaml)
        {
        }

        public long ResultCode => asMapInteger("result_code");

        public long ServerTime => asMapInteger("server_time");
    }
}
