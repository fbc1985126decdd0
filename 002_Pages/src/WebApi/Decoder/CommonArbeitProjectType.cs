/*
 * Reads one project entry from a decoded map as an integer amount and a project identifier string.
 * Both are read without a presence check.
 */
namespace WebApi.Decoder
{
    public sealed class CommonArbeitProjectType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonArbeitProjectType(object yaml) : base(yaml)
        {
        }

        public long Amount
        {
            get
            {
                return asMapInteger("amount");
            }
        }
        public string ArbeitProjectId
        {
            get
            {
                return asMapString("arbeit_project_id");
            }
        }
    }
}
