/*
 * Decodes one unit record: string ids for the unit, costume, arm, leg, weapons and two
 * accessories, integer level, exp and gradeup_count, a passive skill list, and optional integer
 * stats. Optional getters test the key with ContainsKey and return null when it is absent; the
 * others read the key directly. The stats here are whole numbers (long?), unlike the doubles in
 * CommonStageUnitType's parameter types.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;

    public sealed class CommonUnitType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonUnitType(object yaml)
            : base(yaml)
        {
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

        // affection_point
        public long? AffectionPoint
        {
            get
            {
                // {"affection_point": 10} gives 10, while a map without the key gives null rather
                // than 0.
                return AsMapAny.ContainsKey("affection_point") ? (long?) asMapInteger("affection_point") : default(long?);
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

        // atk
        public long? Atk
        {
            get
            {
                // atk, def, hp and spd all follow this pattern, so any subset of the four may be
                // present and the missing ones read as null.
                return AsMapAny.ContainsKey("atk") ? (long?) asMapInteger("atk") : default(long?);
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

        // def
        public long? Def
        {
            get
            {
                return AsMapAny.ContainsKey("def") ? (long?) asMapInteger("def") : default(long?);
            }
        }

        // exp
        public long Exp
        {
            get
            {
                return asMapInteger("exp");
            }
        }

        // gradeup_count
        public long GradeupCount
        {
            get
            {
                return asMapInteger("gradeup_count");
            }
        }

        // hp
        public long? Hp
        {
            get
            {
                return AsMapAny.ContainsKey("hp") ? (long?) asMapInteger("hp") : default(long?);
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

        // level
        public long Level
        {
            get
            {
                return asMapInteger("level");
            }
        }

        // passive_skills
        public IList<string> PassiveSkills
        {
            get
            {
                // Read without a ContainsKey check, unlike accessory_ids in CommonUnitV2Type, so
                // the key is expected in every unit map.
                return asMapArrayString("passive_skills");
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

        // spd
        public long? Spd
        {
            get
            {
                return AsMapAny.ContainsKey("spd") ? (long?) asMapInteger("spd") : default(long?);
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
    }
}
