/*
 * Reads, for each row, the date-time at which an analysis result is switched, an analysis time and
 * three log texts. Rows are found by string key or uint keyHash through get from
 * MsgPackTableAccessorBase, after the constructor has called reset with tableName plus ".json".
 * Each getter has one overload per key kind, and both read the same fixed column constant. A
 * missing row gives string.Empty or 0f.
 */
namespace MsgPackTable
{
    /// <summary>
    /// 解析結果切り替えテーブル
    /// </summary>
    public class Analyze_Switch_TimeTableAccessorBase : MsgPackTableAccessorBase
    {
        public Analyze_Switch_TimeTableAccessorBase(string tableName, bool isResources = false)
        {
            // The file name passed to reset is tableName with ".json" appended, and the bare name
            // goes as the second argument.
            this.reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// 解析結果フラグを切り替える日時
        /// </summary>
        public string getSwitchDateTime(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            // The date-time is returned as the raw stored string; nothing here parses it. A
            // missing row yields string.Empty, which any caller that parses the value has to
            // handle.
            return (string)tb[164407913u];
        }
        /// <summary>
        /// 解析時間
        /// </summary>
        public float getAnalyzeMinute(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0f;
            // This uses the same column constant 658621437u as getAnalyzeMinute in the cube table
            // and converts it the same way, through ToSingle.
            return PMath.NumericalConvert.ToSingle( (object)tb[658621437u] );
        }
        /// <summary>
        /// 解析ログ文
        /// </summary>
        public string getDesc(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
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
        /// 解析結果フラグを切り替える日時
        /// </summary>
        public string getSwitchDateTime(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            // The uint-key overload reads the same constant 164407913u as the string-key version.
            return (string)tb[164407913u];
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
    }
}
