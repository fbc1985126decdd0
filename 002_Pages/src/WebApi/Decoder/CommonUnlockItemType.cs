/*
 * Reads one unlock item map: a created_at integer and an unlock_item_id string, both read directly
 * on every access.
 */
namespace WebApi.Decoder
{
    public sealed class CommonUnlockItemType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonUnlockItemType(object yaml)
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

        // unlock_item_id
        public string UnlockItemId
        {
            get
            {
                return asMapString("unlock_item_id");
            }
        }
    }
}
