namespace WebApi.Decoder
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Title list wrapper. The array is decoded when the wrapped value is not null, and null is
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
                return AsArrayAny != null ? AsArrayAny.Select(i => i == null ? default(CommonTitleType) : new CommonTitleType(i)).ToList() : (IList<CommonTitleType>) default(IList<CommonTitleType>);
            }
        }
    }
}
