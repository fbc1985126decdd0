/*
 * Reads one row of a combo table: its numeric ID, name, flavor text, a list of uint IDs and a
 * lower limit. The constructor calls reset with tableName plus ".json". Each getter then fetches
 * the row with get, by string key or by uint keyHash, and reads one column under a fixed constant.
 * A missing row yields 0f, string.Empty, null or 0.
 */
namespace MsgPackTable
{
    /// <summary>
    /// 絆の仕事コンボテーブル
    /// </summary>
    public class Arbeit_ComboTableAccessorBase : MsgPackTableAccessorBase
    {
        public Arbeit_ComboTableAccessorBase(string tableName, bool isResources = false)
        {
            // The first reset argument is tableName plus ".json"; for example, "c" becomes
            // "c.json".
            this.reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// ID
        /// </summary>
        public float getId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0f;
            // The column constant 3208210256u is the same one the other tables use for their ID,
            // but here the value is converted to float by ToSingle instead of being cast to
            // string.
            return PMath.NumericalConvert.ToSingle( (object)tb[3208210256u] );
        }
        /// <summary>
        /// コンボ名
        /// </summary>
        public string getName(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
        /// <summary>
        /// フレーバーテキスト
        /// </summary>
        public string getFlavorText(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[3599823360u];
        }
        /// <summary>
        /// 少女IDリスト
        /// </summary>
        public ParameterTable.IArray<uint> getActressIds(string key)
        {
            var tb = this.get( key );
            // A missing row returns null rather than an empty list.
            if ( tb == null ) return null;
            // The list is cast to ParameterTable.Array, and each call wraps it in a new
            // MsgPackArray<uint>.
            var array = (ParameterTable.Array)tb[3283867615u];
            return new ParameterTable.MsgPackArray<uint>( array );
        }
        /// <summary>
        /// 手札下限
        /// </summary>
        public sbyte getHandLowerLimit(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0;
            // ToSByte narrows the value to sbyte, which ranges from -128 to 127. A missing row
            // gives 0, the same as a stored zero.
            return PMath.NumericalConvert.ToSByte( (object)tb[3672932236u] );
        }
        /// <summary>
        /// ID
        /// </summary>
        public float getId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0f;
            return PMath.NumericalConvert.ToSingle( (object)tb[3208210256u] );
        }
        /// <summary>
        /// コンボ名
        /// </summary>
        public string getName(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
        /// <summary>
        /// フレーバーテキスト
        /// </summary>
        public string getFlavorText(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[3599823360u];
        }
        /// <summary>
        /// 少女IDリスト
        /// </summary>
        public ParameterTable.IArray<uint> getActressIds(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return null;
            var array = (ParameterTable.Array)tb[3283867615u];
            return new ParameterTable.MsgPackArray<uint>( array );
        }
        /// <summary>
        /// 手札下限
        /// </summary>
        public sbyte getHandLowerLimit(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0;
            // This has the same constant and conversion as the string-key getHandLowerLimit.
            return PMath.NumericalConvert.ToSByte( (object)tb[3672932236u] );
        }
    }
}
