/*
 * Gives typed access to one row of an analysis table: its ID, name, three log texts of different
 * lengths, a reading text, an analysis time, a catalog ID list and a resource icon. The
 * constructor passes tableName plus ".json" to reset. Each getter then looks up the row with get,
 * by string key or by uint keyHash, and reads one column under a fixed uint constant. String
 * columns are cast directly, the time goes through PMath.NumericalConvert.ToSingle, and the ID
 * list is wrapped in a ParameterTable.MsgPackArray<string>. A missing row gives string.Empty, 0f
 * or null instead of throwing.
 */
namespace MsgPackTable
{
    /// <summary>
    /// 解析キューブテーブル
    /// </summary>
    public class Analyze_CubeTableAccessorBase : MsgPackTableAccessorBase
    {
        public Analyze_CubeTableAccessorBase(string tableName, bool isResources = false)
        {
            // For example, tableName "t" becomes "t.json" as the first argument to reset. The bare
            // name and isResources (false unless given) are passed unchanged.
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
        /// 名前
        /// </summary>
        public string getName(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
        /// <summary>
        /// 解析ログ文
        /// </summary>
        public string getDesc(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            // The desc, short-desc and line-desc columns use the constants 196455508u, 2443991567u
            // and 363276746u. The switch-time table reads the same constants in its getters of the
            // same names.
            return (string)tb[196455508u];
        }
        /// <summary>
        /// 解析ログ文短
        /// </summary>
        public string getShortDesc(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[2443991567u];
        }
        /// <summary>
        /// 解析ログ文1行
        /// </summary>
        public string getLineDesc(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[363276746u];
        }
        /// <summary>
        /// 通読時の解析ログ文
        /// </summary>
        public string getReading(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[3239771201u];
        }
        /// <summary>
        /// 解析時間
        /// </summary>
        public float getAnalyzeMinute(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0f;
            // The value is boxed and converted to float. A missing row and a stored zero both
            // return 0f.
            return PMath.NumericalConvert.ToSingle( (object)tb[658621437u] );
        }
        /// <summary>
        /// カタログIDリスト
        /// </summary>
        public ParameterTable.IArray<string> getCatalogIds(string key)
        {
            var tb = this.get( key );
            // This returns null rather than an empty array when the row is missing, so callers
            // must check for null before iterating.
            if ( tb == null ) return null;
            // The column is cast to ParameterTable.Array, and a new MsgPackArray<string> wrapper
            // is built on every call, so repeated calls return distinct wrapper objects over the
            // same data.
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)tb[3807003316u] );
        }
        /// <summary>
        /// リソースアイコン
        /// </summary>
        public string getResourceIcon(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[2828276054u];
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
        /// 名前
        /// </summary>
        public string getName(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[1579384326u];
        }
        /// <summary>
        /// 解析ログ文
        /// </summary>
        public string getDesc(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[196455508u];
        }
        /// <summary>
        /// 解析ログ文短
        /// </summary>
        public string getShortDesc(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[2443991567u];
        }
        /// <summary>
        /// 解析ログ文1行
        /// </summary>
        public string getLineDesc(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[363276746u];
        }
        /// <summary>
        /// 通読時の解析ログ文
        /// </summary>
        public string getReading(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[3239771201u];
        }
        /// <summary>
        /// 解析時間
        /// </summary>
        public float getAnalyzeMinute(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0f;
            return PMath.NumericalConvert.ToSingle( (object)tb[658621437u] );
        }
        /// <summary>
        /// カタログIDリスト
        /// </summary>
        public ParameterTable.IArray<string> getCatalogIds(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return null;
            // This is the uint-key twin of the string overload. It reads the same constant
            // 3807003316u and has the same null-on-missing-row rule.
            return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)tb[3807003316u] );
        }
        /// <summary>
        /// リソースアイコン
        /// </summary>
        public string getResourceIcon(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[2828276054u];
        }
    }
}
