/*
 * Reads nine required integers from a decoded map that together describe one continuation record,
 * including hp, slot, tension and several skill-use counters. None has a presence check, so every
 * property returns a long. Every read calls asMapInteger again rather than holding a value in this
 * class.
 */
namespace WebApi.Decoder
{
    public sealed class CommonContinuationType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonContinuationType(object yaml) : base(yaml)
        {
        }

        public long BottomGearSkillUse
        {
            get
            {
                return asMapInteger("bottom_gear_skill_use");
            }
        }
        public long EnterStage
        {
            get
            {
                return asMapInteger("enter_stage");
            }
        }
        public long Hp
        {
            get
            {
                // Values are returned as long, exactly as asMapInteger gives them; no range check
                // or clamping is applied here.
                return asMapInteger("hp");
            }
        }
        public long Slot
        {
            get
            {
                return asMapInteger("slot");
            }
        }
        public long SpSkillRate
        {
            get
            {
                return asMapInteger("sp_skill_rate");
            }
        }
        public long SpSkillUse
        {
            get
            {
                return asMapInteger("sp_skill_use");
            }
        }
        public long Tension
        {
            get
            {
                // Tension and its icon are separate keys read independently, and nothing here ties
                // one to the other.
                return asMapInteger("tension");
            }
        }
        public long TensionIcon
        {
            get
            {
                return asMapInteger("tension_icon");
            }
        }
        public long TopGearSkillUse
        {
            get
            {
                return asMapInteger("top_gear_skill_use");
            }
        }
    }
}
