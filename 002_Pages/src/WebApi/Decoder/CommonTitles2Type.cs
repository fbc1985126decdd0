namespace WebApi.Decoder
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Title list wrapper. The array is decoded only when the guarding key test passes, and null is
    /// returned otherwise.
    /// </summary>
    public sealed class CommonTitles2Type
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonTitles2Type(object yaml)
            : base(yaml)
        {
        }

        public IList<CommonTitleType> Value
        {
            get
            {
                return AsMapAny.ContainsKey("") ? AsArrayAny.Select(i => i == null ? default(CommonTitleType) : new CommonTitleType(i)).ToList() : (IList<CommonTitleType>) default(IList<CommonTitleType>);
            }
        }
    }
}
