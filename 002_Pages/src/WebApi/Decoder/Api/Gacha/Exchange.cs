/*
 * Reads the reply to a gacha point exchange, which carries only the result code and the server
 * time.
 */
namespace WebApi.Decoder.Api.Gacha
{
    /// <summary>
    /// ガチャポイントを交換します
    /// </summary>
    public sealed class Exchange : YamlSchemaBakedClassGenerator.BakedBaseOuter<Exchange>
    {
        public Exchange(object yaml) : base(yaml)
        {
        }

        public long ResultCode => asMapInteger("result_code");

        public long ServerTime => asMapInteger("server_time");
    }
}
