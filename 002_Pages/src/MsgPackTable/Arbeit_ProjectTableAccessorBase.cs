/*
 * Reads the ID, name, description and short description of each row in a project table. The
 * constructor calls reset with tableName plus ".json". Each getter fetches the row through get, by
 * string key or uint keyHash, casts one column to string, and returns string.Empty for a missing
 * row.
 */
namespace MsgPackTable
{
    /// <summary>
    /// 絆の仕事班テーブル
    /// </summary>
    public class Arbeit_ProjectTableAccessorBase : MsgPackTableAccessorBase
    {
        public Arbeit_ProjectTableAccessorBase(string tableName, bool isResources = false)
        {
            // The bare tableName and isResources, which defaults to false, are passed on
            // unchanged.
            this.reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// 班ID
        /// </summary>
        public string getId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            // ID and name use the shared constants 3208210256u and 1579384326u, which many of
            // these tables read for their ID and name.
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// 班名
        /// </summary>
        public string getName(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
        /// <summary>
        /// 解説文
        /// </summary>
        public string getDesc(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[196455508u];
        }
        /// <summary>
        /// 解説文短
        /// </summary>
        public string getShortDesc(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            // The short description uses 2443991567u, the same constant the analysis tables use
            // for their short log text.
            return (string)tb[2443991567u];
        }
        /// <summary>
        /// 班ID
        /// </summary>
        public string getId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            // The uint-key overload reads the same column as the string-key getId.
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// 班名
        /// </summary>
        public string getName(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
        /// <summary>
        /// 解説文
        /// </summary>
        public string getDesc(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[196455508u];
        }
        /// <summary>
        /// 解説文短
        /// </summary>
        public string getShortDesc(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[2443991567u];
        }
    }
}
