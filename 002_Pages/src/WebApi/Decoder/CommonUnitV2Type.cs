/*
 * Decodes one unit record in a richer shape than CommonUnitType: it adds accessory_ids,
 * created_at, sp_skill_id and integer numbers alongside the arm, leg and weapon ids. Here arm_id,
 * leg_id and both weapon ids are optional and come back null when their key is absent, while
 * arm_number, leg_number and the weapon numbers are read unconditionally. The stats atk, def, hp,
 * spd and affection_point are optional long values.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;

    public sealed class CommonUnitV2Type
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonUnitV2Type(object yaml)
            : base(yaml)
        {
        }

        // accessory_ids
        public IList<string> AccessoryIds
        {
            get
            {
                // A missing accessory_ids key yields null; when present, the list is read as
                // strings, and the single accessory0_id and accessory1_id keys are still read
                // separately.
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

        // affection_point
        public long? AffectionPoint
        {
            get
            {
                return AsMapAny.ContainsKey("affection_point") ? (long?) asMapInteger("affection_point") : default(long?);
            }
        }

        // arm_id
        public string ArmId
        {
            get
            {
                // A missing arm_id gives null; in CommonUnitType the same key is read without this
                // check.
                return AsMapAny.ContainsKey("arm_id") ? asMapString("arm_id") : (string) default(string);
            }
        }

        // arm_number
        public long ArmNumber
        {
            get
            {
                // Read with no ContainsKey guard, unlike arm_id above; leg_number and both weapon
                // numbers follow the same split between a guarded id and an unguarded number.
                return asMapInteger("arm_number");
            }
        }

        // atk
        public long? Atk
        {
            get
            {
                return AsMapAny.ContainsKey("atk") ? (long?) asMapInteger("atk") : default(long?);
            }
        }

        // combat_weapon_id
        public string CombatWeaponId
        {
            get
            {
                // Same guard as arm_id: a map without combat_weapon_id yields null here.
                return AsMapAny.ContainsKey("combat_weapon_id") ? asMapString("combat_weapon_id") : (string) default(string);
            }
        }

        // combat_weapon_number
        public long CombatWeaponNumber
        {
            get
            {
                return asMapInteger("combat_weapon_number");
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

        // created_at
        public long CreatedAt
        {
            get
            {
                return asMapInteger("created_at");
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
                return AsMapAny.ContainsKey("leg_id") ? asMapString("leg_id") : (string) default(string);
            }
        }

        // leg_number
        public long LegNumber
        {
            get
            {
                return asMapInteger("leg_number");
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
                return asMapArrayString("passive_skills");
            }
        }

        // shooting_weapon_id
        public string ShootingWeaponId
        {
            get
            {
                return AsMapAny.ContainsKey("shooting_weapon_id") ? asMapString("shooting_weapon_id") : (string) default(string);
            }
        }

        // shooting_weapon_number
        public long ShootingWeaponNumber
        {
            get
            {
                return asMapInteger("shooting_weapon_number");
            }
        }

        // sp_skill_id
        public string SpSkillId
        {
            get
            {
                // sp_skill_id appears only in this V2 shape; a missing key gives null.
                return AsMapAny.ContainsKey("sp_skill_id") ? asMapString("sp_skill_id") : (string) default(string);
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
