/*
 * Reads one title map: a created_at integer and a title_id string, both read without a ContainsKey
 * check on every access.
 */
namespace WebApi.Decoder
{
    public sealed class CommonTitleType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonTitleType(object yaml)
            : base(yaml)
        {
        }

        // created_at
        public long CreatedAt
        {
            get
            {
                return asMapInteger("created_at");
            }
        }

        // title_id
        public string TitleId
        {
            get
            {
                return asMapString("title_id");
            }
        }
    }
}
