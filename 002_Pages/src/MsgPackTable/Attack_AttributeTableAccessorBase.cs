/*
 * Reads the ID, name and array index of each row in an attack-attribute table. The constructor
 * calls reset with tableName plus ".json". Each getter fetches the row through get, by string key
 * or uint keyHash, and returns string.Empty or 0 when the row is missing.
 */
namespace MsgPackTable
{
    /// <summary>
    /// 攻撃属性のテーブル
    /// </summary>
    public class Attack_AttributeTableAccessorBase : MsgPackTableAccessorBase
    {
        public Attack_AttributeTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// 攻撃属性のID
        /// </summary>
        public string getId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// 攻撃属性の名前
        /// </summary>
        public string getName(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
        /// <summary>
        /// 攻撃属性の配列参照用インデックス
        /// </summary>
        public int getArrayIndex(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0;
            // The index is converted to int by ToInt32. A missing row also returns 0, which is a
            // valid-looking index, so using the result directly as an array index gives no sign
            // that the row was absent.
            return PMath.NumericalConvert.ToInt32( (object)tb[1811144390u] );
        }
        /// <summary>
        /// 攻撃属性のID
        /// </summary>
        public string getId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// 攻撃属性の名前
        /// </summary>
        public string getName(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
        /// <summary>
        /// 攻撃属性の配列参照用インデックス
        /// </summary>
        public int getArrayIndex(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0;
            return PMath.NumericalConvert.ToInt32( (object)tb[1811144390u] );
        }
    }
}
