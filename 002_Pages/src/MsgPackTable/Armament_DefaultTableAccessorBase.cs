/*
 * Reads default equipment IDs from one table row. It gives four slots, combat, shooting, arm and
 * leg, for each of two sides named Alice and Witch, plus the row's ID. The constructor calls reset
 * with tableName plus ".json". Each getter fetches the row through get, by string key or uint
 * keyHash, and converts one column to uint with ToUInt32. A missing row gives string.Empty for the
 * ID and 0u for every equipment slot.
 */
namespace MsgPackTable
{
    /// <summary>
    /// 装備デフォルトテーブル
    /// </summary>
    public class Armament_DefaultTableAccessorBase : MsgPackTableAccessorBase
    {
        public Armament_DefaultTableAccessorBase(string tableName, bool isResources = false)
        {
            // The file name is tableName with ".json" appended, and isResources defaults to false.
            this.reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// ID
        /// </summary>
        public string getId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            // The ID is the one string column in this table; all the equipment slots are numeric.
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// アリスの格闘装備ID
        /// </summary>
        public uint getCombatAlice(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // A missing row returns 0u, so a slot stored as zero and a missing row look the same
            // to the caller.
            return PMath.NumericalConvert.ToUInt32( (object)tb[547402693u] );
        }
        /// <summary>
        /// アリスの射撃装備ID
        /// </summary>
        public uint getShootingAlice(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // The shooting slot for Alice uses constant 1227502704u. Each of the eight slot
            // getters differs only in its constant.
            return PMath.NumericalConvert.ToUInt32( (object)tb[1227502704u] );
        }
        /// <summary>
        /// アリスの腕の装備ID
        /// </summary>
        public uint getArmAlice(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // The arm slot for Alice uses constant 2526267028u.
            return PMath.NumericalConvert.ToUInt32( (object)tb[2526267028u] );
        }
        /// <summary>
        /// アリスの脚の装備ID
        /// </summary>
        public uint getLegAlice(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // The leg slot for Alice uses constant 242504291u.
            return PMath.NumericalConvert.ToUInt32( (object)tb[242504291u] );
        }
        /// <summary>
        /// ウィッチの格闘装備ID
        /// </summary>
        public uint getCombatWitch(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // The Witch slots follow the same pattern as the Alice slots with their own constants,
            // starting here with combat at 2459004235u.
            return PMath.NumericalConvert.ToUInt32( (object)tb[2459004235u] );
        }
        /// <summary>
        /// ウィッチの射撃装備ID
        /// </summary>
        public uint getShootingWitch(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // The shooting slot for Witch uses constant 4212910846u.
            return PMath.NumericalConvert.ToUInt32( (object)tb[4212910846u] );
        }
        /// <summary>
        /// ウィッチの腕の装備ID
        /// </summary>
        public uint getArmWitch(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // The arm slot for Witch uses constant 614602778u.
            return PMath.NumericalConvert.ToUInt32( (object)tb[614602778u] );
        }
        /// <summary>
        /// ウィッチの脚の装備ID
        /// </summary>
        public uint getLegWitch(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // The leg slot for Witch uses constant 3158674669u.
            return PMath.NumericalConvert.ToUInt32( (object)tb[3158674669u] );
        }
        /// <summary>
        /// ID
        /// </summary>
        public string getId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// アリスの格闘装備ID
        /// </summary>
        public uint getCombatAlice(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            // Each uint-key overload reads the same constant as its string-key twin, so both must
            // change together.
            return PMath.NumericalConvert.ToUInt32( (object)tb[547402693u] );
        }
        /// <summary>
        /// アリスの射撃装備ID
        /// </summary>
        public uint getShootingAlice(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            return PMath.NumericalConvert.ToUInt32( (object)tb[1227502704u] );
        }
        /// <summary>
        /// アリスの腕の装備ID
        /// </summary>
        public uint getArmAlice(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            return PMath.NumericalConvert.ToUInt32( (object)tb[2526267028u] );
        }
        /// <summary>
        /// アリスの脚の装備ID
        /// </summary>
        public uint getLegAlice(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            return PMath.NumericalConvert.ToUInt32( (object)tb[242504291u] );
        }
        /// <summary>
        /// ウィッチの格闘装備ID
        /// </summary>
        public uint getCombatWitch(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            return PMath.NumericalConvert.ToUInt32( (object)tb[2459004235u] );
        }
        /// <summary>
        /// ウィッチの射撃装備ID
        /// </summary>
        public uint getShootingWitch(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            return PMath.NumericalConvert.ToUInt32( (object)tb[4212910846u] );
        }
        /// <summary>
        /// ウィッチの腕の装備ID
        /// </summary>
        public uint getArmWitch(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            return PMath.NumericalConvert.ToUInt32( (object)tb[614602778u] );
        }
        /// <summary>
        /// ウィッチの脚の装備ID
        /// </summary>
        public uint getLegWitch(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            return PMath.NumericalConvert.ToUInt32( (object)tb[3158674669u] );
        }
    }
}
