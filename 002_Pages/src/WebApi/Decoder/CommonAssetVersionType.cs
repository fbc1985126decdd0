/*
 * Reads a set of integer version numbers from a decoded map. Script and sheet are read without a
 * presence check. The other five are optional and return null when their key is absent, so those
 * five may be left out of the map.
 */
namespace WebApi.Decoder
{
    public sealed class CommonAssetVersionType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAssetVersionType(object yaml) : base(yaml)
        {
        }

        public long? Battle
        {
            get
            {
                // Every optional property here follows the same pattern: check the key first, then
                // read the value and widen it to long?.
                return AsMapAny.ContainsKey("battle") ? (long?)asMapInteger("battle") : null;
            }
        }
        public long? Common
        {
            get
            {
                return AsMapAny.ContainsKey("common") ? (long?)asMapInteger("common") : null;
            }
        }
        public long? Enemy
        {
            get
            {
                return AsMapAny.ContainsKey("enemy") ? (long?)asMapInteger("enemy") : null;
            }
        }
        /// <summary>
        /// Unlike the optional entries, this read has no key check before calling asMapInteger.
        /// </summary>
        public long Script
        {
            get
            {
                return asMapInteger("script");
            }
        }
        public long? Serversheet
        {
            get
            {
                return AsMapAny.ContainsKey("serversheet") ? (long?)asMapInteger("serversheet") : null;
            }
        }
        public long Sheet
        {
            get
            {
                return asMapInteger("sheet");
            }
        }
        public long? Ui
        {
            get
            {
                return AsMapAny.ContainsKey("ui") ? (long?)asMapInteger("ui") : null;
            }
        }
    }
}
