/*
 * Reads the rows of a weapon gradeup table, one per gradeup entry, through
 * MsgPackTableAccessorBase. Each row gives a text id, a uint target gradeup type, a byte target
 * rarity, byte gains for Hp, Atk, Def and Spd, int gains for LongAtk and ShortAtk, and int arrays
 * for the Long and Short attributes. Every field can be read by string key or by uint keyHash with
 * the same field keys, and a null row yields string.Empty, 0 or null.
 */
namespace MsgPackTable {
    using System;

    /// <summary>
    /// Declares no fields; the constructor's reset call leaves all table state in the base class.
    /// </summary>
    public class Weapon_GradeupTableAccessorBase : MsgPackTableAccessorBase {
        /// <summary>
        /// For tableName "Weapon_Gradeup", reset receives "Weapon_Gradeup.json" and
        /// "Weapon_Gradeup".
        /// </summary>
        public Weapon_GradeupTableAccessorBase(string tableName, bool isResources = false) {
            this.reset((tableName + ".json"), tableName, isResources);
        }
        
        public string getId(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[3208210256u]));
        }
        
        /// <summary>
        /// uint through ToUInt32 from field key 1582154654u.
        /// Weapon_BaseTableAccessorBase.getGradeupType reads a uint under a different field key,
        /// and nothing in this class links the two.
        /// </summary>
        public uint getTargetGradeupType(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[1582154654u]);
        }
        
        /// <summary>
        /// Rarity narrowed to byte; 0 for a null row.
        /// </summary>
        public byte getTargetRarity(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[2264911072u]);
        }
        
        /// <summary>
        /// The Hp, Atk, Def and Spd gains are narrowed to byte, while the LongAtk and ShortAtk
        /// gains below are Int32. What ToByte does with a stored value above 255 is left to that
        /// helper.
        /// </summary>
        public byte getGradeupHp(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[3216838849u]);
        }
        
        public byte getGradeupAtk(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[2399397600u]);
        }
        
        public byte getGradeupDef(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[2761980838u]);
        }
        
        public byte getGradeupSpd(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[1685211499u]);
        }
        
        /// <summary>
        /// Int32 rather than byte, read from field key 2328022979u; 0 for a null row.
        /// </summary>
        public int getGradeupLongAtk(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[2328022979u]);
        }
        
        /// <summary>
        /// Returns null for a null row; otherwise a new MsgPackArray&lt;int&gt; on each call.
        /// </summary>
        public ParameterTable.IArray<int> getGradeupLongAttr(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return null;
            }
            // The array is first held in tmpAry, then wrapped; the element type int is applied
            // only by MsgPackArray.
            ParameterTable.Array tmpAry = ((ParameterTable.Array)(src[2746523846u]));
            return new ParameterTable.MsgPackArray<int>(tmpAry);
        }
        
        public int getGradeupShortAtk(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[569045424u]);
        }
        
        /// <summary>
        /// Short counterpart of getGradeupLongAttr, using field key 1779673214u, with the same
        /// null-for-null-row rule.
        /// </summary>
        public ParameterTable.IArray<int> getGradeupShortAttr(string key) {
            ParameterTable.Map src = this.get(key);
            if ((src == null)) {
                return null;
            }
            ParameterTable.Array tmpAry = ((ParameterTable.Array)(src[1779673214u]));
            return new ParameterTable.MsgPackArray<int>(tmpAry);
        }
        
        /// <summary>
        /// Start of the keyHash overloads. They use the same field keys as the string-key getters
        /// above, but find the row with get(uint).
        /// </summary>
        public string getId(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return string.Empty;
            }
            return ((string)(src[3208210256u]));
        }
        
        public uint getTargetGradeupType(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(src[1582154654u]);
        }
        
        public byte getTargetRarity(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[2264911072u]);
        }
        
        public byte getGradeupHp(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[3216838849u]);
        }
        
        public byte getGradeupAtk(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[2399397600u]);
        }
        
        public byte getGradeupDef(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[2761980838u]);
        }
        
        public byte getGradeupSpd(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(src[1685211499u]);
        }
        
        public int getGradeupLongAtk(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[2328022979u]);
        }
        
        /// <summary>
        /// Same two-step cast-and-wrap as the string overload; null when get(keyHash) yields no
        /// row.
        /// </summary>
        public ParameterTable.IArray<int> getGradeupLongAttr(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return null;
            }
            ParameterTable.Array tmpAry = ((ParameterTable.Array)(src[2746523846u]));
            return new ParameterTable.MsgPackArray<int>(tmpAry);
        }
        
        public int getGradeupShortAtk(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(src[569045424u]);
        }
        
        /// <summary>
        /// Last getter. Any field added to the string-key family needs a matching keyHash getter
        /// here.
        /// </summary>
        public ParameterTable.IArray<int> getGradeupShortAttr(uint keyHash) {
            ParameterTable.Map src = this.get(keyHash);
            if ((src == null)) {
                return null;
            }
            ParameterTable.Array tmpAry = ((ParameterTable.Array)(src[1779673214u]));
            return new ParameterTable.MsgPackArray<int>(tmpAry);
        }
    }
}
