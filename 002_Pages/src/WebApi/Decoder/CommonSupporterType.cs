/*
 * Decodes one supporter entry: a profile, a unit, lists of equipments and weapons, an NPC flag,
 * and optional energy and support reward values. Nested maps become ProfileType, SupportRewardType
 * or CommonUnitV2Type wrappers, and array elements become CommonEquipmentV2Type or
 * CommonWeaponV2Type, with null values mapped to null. Each getter wraps the underlying data anew,
 * so two reads return different wrapper objects.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class CommonSupporterType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonSupporterType(object yaml)
            : base(yaml)
        {
        }

        // energy
        public long? Energy
        {
            get
            {
                // An absent energy key gives null; a present one is read as an integer, so
                // {"energy": 3} gives 3 rather than being confused with a missing value.
                return AsMapAny.ContainsKey("energy") ? (long?) asMapInteger("energy") : default(long?);
            }
        }

        // equipments
        public IList<CommonEquipmentV2Type> Equipments
        {
            get
            {
                // Each element is wrapped separately and a null element stays a null entry at the
                // same position, so the list length matches the source array.
                return asMapArrayAny("equipments").Select(i => i == null ? default(CommonEquipmentV2Type) : new CommonEquipmentV2Type(i)).ToList();
            }
        }

        // is_npc
        public bool IsNpc
        {
            get
            {
                return asMapBoolean("is_npc");
            }
        }

        // profile
        public ProfileType Profile
        {
            get
            {
                // A null profile value gives null instead of an empty ProfileType; the key is
                // looked up directly, not guarded by ContainsKey.
                var j = AsMapAny["profile"];
                return j == null ? default(ProfileType) : new ProfileType(j);
            }
        }

        // support_reward
        public SupportRewardType SupportReward
        {
            get
            {
                // Unlike profile and unit, this checks ContainsKey, so a missing support_reward
                // key yields null; a present key is wrapped even when its value is null.
                return AsMapAny.ContainsKey("support_reward") ? new SupportRewardType(AsMapAny["support_reward"]) : default(SupportRewardType);
            }
        }

        // unit
        public CommonUnitV2Type Unit
        {
            get
            {
                // Same direct lookup as profile: a null unit value gives null, and any other value
                // is wrapped as CommonUnitV2Type.
                var j = AsMapAny["unit"];
                return j == null ? default(CommonUnitV2Type) : new CommonUnitV2Type(j);
            }
        }

        // weapons
        public IList<CommonWeaponV2Type> Weapons
        {
            get
            {
                return asMapArrayAny("weapons").Select(i => i == null ? default(CommonWeaponV2Type) : new CommonWeaponV2Type(i)).ToList();
            }
        }

        /// <summary>
        /// Nested profile map; last_access_at, last_login_at, level, multi_level, follow_status and
        /// user_id are read as integers, while name, comment and title_id are strings.
        /// </summary>
        public sealed class ProfileType
            : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ProfileType(object yaml)
                : base(yaml)
            {
            }

            // comment
            public string Comment
            {
                get
                {
                    return asMapString("comment");
                }
            }

            // follow_status
            public long FollowStatus
            {
                get
                {
                    return asMapInteger("follow_status");
                }
            }

            // is_online
            public bool IsOnline
            {
                get
                {
                    return asMapBoolean("is_online");
                }
            }

            // last_access_at
            public long LastAccessAt
            {
                get
                {
                    return asMapInteger("last_access_at");
                }
            }

            // last_login_at
            public long LastLoginAt
            {
                get
                {
                    return asMapInteger("last_login_at");
                }
            }

            // level
            public long Level
            {
                get
                {
                    return asMapInteger("level");
                }
            }

            // multi_level
            public long MultiLevel
            {
                get
                {
                    return asMapInteger("multi_level");
                }
            }

            // name
            public string Name
            {
                get
                {
                    return asMapString("name");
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

            // user_id
            public long UserId
            {
                get
                {
                    return asMapInteger("user_id");
                }
            }
        }

        /// <summary>
        /// Nested reward map with a required amount and a catalog_id string, a different shape from
        /// the top-level CommonSupportRewardType, whose amount is optional.
        /// </summary>
        public sealed class SupportRewardType
            : JsonSchemaBakedClassGenerator.BakedBase
        {
            public SupportRewardType(object yaml)
                : base(yaml)
            {
            }

            // amount
            public long Amount
            {
                get
                {
                    return asMapInteger("amount");
                }
            }

            // catalog_id
            public string CatalogId
            {
                get
                {
                    return asMapString("catalog_id");
                }
            }
        }
    }
}
