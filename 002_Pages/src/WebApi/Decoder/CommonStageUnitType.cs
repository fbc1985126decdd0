/*
 * Decodes one stage unit map: string ids for the unit, costume, arm, leg, weapons and accessories,
 * an optional accessory_ids list, and two nested maps of numeric stats. BaseParameterType and
 * TotalParameterType read the same six number keys and differ only in which key of the outer map
 * they wrap. The properties hold no state of their own, so each getter reads the wrapped map again
 * on access.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;

    public sealed class CommonStageUnitType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonStageUnitType(object yaml)
            : base(yaml)
        {
        }

        // accessory_ids
        public IList<string> AccessoryIds
        {
            get
            {
                // An absent "accessory_ids" key yields null rather than an empty list, so callers
                // must tell a missing list from an empty one; the single accessory0_id and
                // accessory1_id keys are read without this check.
                return AsMapAny.ContainsKey("accessory_ids") ? asMapArrayString("accessory_ids") : (IList<string>) default(IList<string>);
            }
        }

        // accessory0_id
        public string Accessory0Id
        {
            get
            {
                return asMapString("accessory0_id");
            }
        }

        // accessory1_id
        public string Accessory1Id
        {
            get
            {
                return asMapString("accessory1_id");
            }
        }

        // arm_id
        public string ArmId
        {
            get
            {
                return asMapString("arm_id");
            }
        }

        // base_parameter
        public BaseParameterType BaseParameter
        {
            get
            {
                // A key present with a null value gives null rather than an empty
                // BaseParameterType; the lookup goes straight through the map's indexer, with no
                // ContainsKey guard like the one used for accessory_ids.
                var j = AsMapAny["base_parameter"];
                return j == null ? default(BaseParameterType) : new BaseParameterType(j);
            }
        }

        // combat_weapon_id
        public string CombatWeaponId
        {
            get
            {
                return asMapString("combat_weapon_id");
            }
        }

        // costume_id
        public string CostumeId
        {
            get
            {
                return asMapString("costume_id");
            }
        }

        // leg_id
        public string LegId
        {
            get
            {
                return asMapString("leg_id");
            }
        }

        // shooting_weapon_id
        public string ShootingWeaponId
        {
            get
            {
                return asMapString("shooting_weapon_id");
            }
        }

        // total_parameter
        public TotalParameterType TotalParameter
        {
            get
            {
                // Same pattern as base_parameter: a null total_parameter value gives null, and any
                // other value is wrapped as the nested map type.
                var j = AsMapAny["total_parameter"];
                return j == null ? default(TotalParameterType) : new TotalParameterType(j);
            }
        }

        // unit_id
        public string UnitId
        {
            get
            {
                return asMapString("unit_id");
            }
        }

        /// <summary>
        /// Wraps the nested base_parameter map; its six stats are read as doubles through
        /// asMapNumber, unlike the long-valued stats in CommonUnitType.
        /// </summary>
        public sealed class BaseParameterType
            : JsonSchemaBakedClassGenerator.BakedBase
        {
            public BaseParameterType(object yaml)
                : base(yaml)
            {
            }

            // atk
            public double Atk
            {
                get
                {
                    return asMapNumber("atk");
                }
            }

            // combat_atk
            public double CombatAtk
            {
                get
                {
                    return asMapNumber("combat_atk");
                }
            }

            // def
            public double Def
            {
                get
                {
                    return asMapNumber("def");
                }
            }

            // hp
            public double Hp
            {
                get
                {
                    return asMapNumber("hp");
                }
            }

            // shooting_atk
            public double ShootingAtk
            {
                get
                {
                    return asMapNumber("shooting_atk");
                }
            }

            // spd
            public double Spd
            {
                get
                {
                    return asMapNumber("spd");
                }
            }
        }

        /// <summary>
        /// Reads the same six double-valued keys as BaseParameterType but from the total_parameter
        /// map; the shapes match, yet the two types are not interchangeable.
        /// </summary>
        public sealed class TotalParameterType
            : JsonSchemaBakedClassGenerator.BakedBase
        {
            public TotalParameterType(object yaml)
                : base(yaml)
            {
            }

            // atk
            public double Atk
            {
                get
                {
                    return asMapNumber("atk");
                }
            }

            // combat_atk
            public double CombatAtk
            {
                get
                {
                    return asMapNumber("combat_atk");
                }
            }

            // def
            public double Def
            {
                get
                {
                    return asMapNumber("def");
                }
            }

            // hp
            public double Hp
            {
                get
                {
                    return asMapNumber("hp");
                }
            }

            // shooting_atk
            public double ShootingAtk
            {
                get
                {
                    return asMapNumber("shooting_atk");
                }
            }

            // spd
            public double Spd
            {
                get
                {
                    return asMapNumber("spd");
                }
            }
        }
    }
}
