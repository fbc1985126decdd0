/*
 * Reads a map with a required integer version and an optional release_at; a missing release_at key
 * gives null rather than zero, so callers can tell the two apart.
 */
namespace WebApi.Decoder
{
    using System;

    public sealed class CommonTosType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonTosType(object yaml)
            : base(yaml)
        {
        }

        // release_at
        public long? ReleaseAt
        {
            get
            {
                return AsMapAny.ContainsKey("release_at") ? (long?) asMapInteger("release_at") : default(long?);
            }
        }

        // version
        public long Version
        {
            get
            {
                return asMapInteger("version");
            }
        }
    }
}
