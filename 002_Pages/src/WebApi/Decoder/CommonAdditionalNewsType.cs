/*
 * Exposes the single "url" entry of a decoded map as a string, read through the base class each
 * time the property is read.
 */
namespace WebApi.Decoder
{
    public sealed class CommonAdditionalNewsType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAdditionalNewsType(object yaml) : base(yaml)
        {
        }

        public string Url
        {
            get
            {
                return asMapString("url");
            }
        }
    }
}
