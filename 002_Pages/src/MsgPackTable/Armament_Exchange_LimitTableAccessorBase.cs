/*
 * Reads the ID and group ID of each row in an exchange-limit table. Rows are looked up by string
 * key or uint keyHash after the constructor has called reset with tableName plus ".json". A
 * missing row returns string.Empty or 0u.
 */
namespace MsgPackTable
{
    /// <summary>
    /// 装備の交換制限テーブル
    /// </summary>
    public class Armament_Exchange_LimitTableAccessorBase : MsgPackTableAccessorBase
    {
        public Armament_Exchange_LimitTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// 交換制限ID
        /// </summary>
        public string getId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// 交換制限グループID
        /// </summary>
        public uint getExchangeGroupId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // The group ID is boxed and converted by ToUInt32. A missing row gives 0u, the same as
            // a stored zero.
            return PMath.NumericalConvert.ToUInt32( (object)tb[2736171073u] );
        }
        /// <summary>
        /// 交換制限ID
        /// </summary>
        public string getId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// 交換制限グループID
        /// </summary>
        public uint getExchangeGroupId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            return PMath.NumericalConvert.ToUInt32( (object)tb[2736171073u] );
        }
    }
}
