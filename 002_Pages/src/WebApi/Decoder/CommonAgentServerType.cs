/*
 * Reads a server record from a decoded map as five typed properties: three strings and two
 * integers. Each one is fetched from the base class on every access, and none is guarded by a
 * presence check.
 */
namespace WebApi.Decoder
{
    public sealed class CommonAgentServerType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAgentServerType(object yaml) : base(yaml)
        {
        }

        public string Address
        {
            get
            {
                return asMapString("address");
            }
        }
        public string Host
        {
            get
            {
                return asMapString("host");
            }
        }
        public long Port
        {
            get
            {
                // Port comes back as long, so a caller that needs an int must narrow it
                // explicitly.
                return asMapInteger("port");
            }
        }
        public string Status
        {
            get
            {
                return asMapString("status");
            }
        }
        public long Users
        {
            get
            {
                return asMapInteger("users");
            }
        }
    }
}
