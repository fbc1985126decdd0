/*
 * Reads seven integer capacity values from a decoded map, one property per key. Every property
 * calls asMapInteger directly with no key check. Unlike the optional fields elsewhere in this
 * namespace, none of them can return null.
 */
namespace WebApi.Decoder
{
    public sealed class CommonCapacitiesType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonCapacitiesType(object yaml) : base(yaml)
        {
        }

        public long Accessory
        {
            get
            {
                return asMapInteger("accessory");
            }
        }
        public long Armament
        {
            get
            {
                return asMapInteger("armament");
            }
        }
        public long ArmamentExtension
        {
            get
            {
                // Base and extension values are separate keys, and this class does not add them
                // together.
                return asMapInteger("armament_extension");
            }
        }
        public long Costume
        {
            get
            {
                return asMapInteger("costume");
            }
        }
        public long Cube
        {
            get
            {
                return asMapInteger("cube");
            }
        }
        public long Memoca
        {
            get
            {
                return asMapInteger("memoca");
            }
        }
        public long MemocaExtension
        {
            get
            {
                return asMapInteger("memoca_extension");
            }
        }
    }
}
