/*
 * Reads the ID, name and task point of each row in an aptitude table. The constructor calls reset
 * with tableName plus ".json". Each getter then fetches the row with get, by string key or uint
 * keyHash, and returns string.Empty or 0 when the row is missing.
 */
namespace MsgPackTable
{
    /// <summary>
    /// 絆の仕事向性テーブル
    /// </summary>
    public class Arbeit_AptitudeTableAccessorBase : MsgPackTableAccessorBase
    {
        public Arbeit_AptitudeTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// 仕事向性ID
        /// </summary>
        public string getId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// 仕事向性ごとのタスク代
        /// </summary>
        public int getTaskPoint(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0;
            // The value is boxed and converted by ToInt32. A missing row returns 0, which is the
            // same as a stored zero.
            return PMath.NumericalConvert.ToInt32( (object)tb[1492269120u] );
        }
        /// <summary>
        /// 向性名
        /// </summary>
        public string getName(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
        /// <summary>
        /// 仕事向性ID
        /// </summary>
        public string getId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// 仕事向性ごとのタスク代
        /// </summary>
        public int getTaskPoint(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0;
            // This has the same constant and conversion as the string-key getTaskPoint.
            return PMath.NumericalConvert.ToInt32( (object)tb[1492269120u] );
        }
        /// <summary>
        /// 向性名
        /// </summary>
        public string getName(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
    }
}
