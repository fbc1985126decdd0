/*
 * Reads the ID, name, description and sort priority of each row in a series table. The constructor
 * calls reset with tableName plus ".json". Each getter fetches the row through get, by string key
 * or uint keyHash, and returns string.Empty or 0f when the row is missing.
 */
namespace MsgPackTable
{
    /// <summary>
    /// 装備シリーズテーブル
    /// </summary>
    public class Armament_SeriesTableAccessorBase : MsgPackTableAccessorBase
    {
        public Armament_SeriesTableAccessorBase(string tableName, bool isResources = false)
        {
            // The file name given to reset is tableName with ".json" appended.
            this.reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// ID
        /// </summary>
        public string getId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// シリーズ名
        /// </summary>
        public string getName(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
        /// <summary>
        /// シリーズ説明文
        /// </summary>
        public string getDesc(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[196455508u];
        }
        /// <summary>
        /// ソート優先度
        /// </summary>
        public float getSortPriority(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0f;
            // The sort priority is converted to float by ToSingle. A missing row yields 0f, so a
            // missing row ranks the same as a priority stored as zero.
            return PMath.NumericalConvert.ToSingle( (object)tb[1244418545u] );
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
        /// シリーズ名
        /// </summary>
        public string getName(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
        /// <summary>
        /// シリーズ説明文
        /// </summary>
        public string getDesc(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[196455508u];
        }
        /// <summary>
        /// ソート優先度
        /// </summary>
        public float getSortPriority(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0f;
            // The uint-key overload reads the same constant, 1244418545u, and applies the same
            // conversion.
            return PMath.NumericalConvert.ToSingle( (object)tb[1244418545u] );
        }
    }
}
