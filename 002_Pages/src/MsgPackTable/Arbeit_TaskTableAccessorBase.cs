/*
 * Reads one row of a task table: its ID, name, description, icon name, assignable count, aptitude
 * ID list, two score thresholds, three reward IDs and two overlay icon numbers. The constructor
 * calls reset with tableName plus ".json". After that, each getter fetches the row through get, by
 * string key or by uint keyHash, and reads one column under a fixed uint constant. Strings are
 * cast directly, and numbers are boxed and converted by the matching PMath.NumericalConvert
 * method. A missing row yields string.Empty, 0, 0L, 0u or null, never an exception.
 */
namespace MsgPackTable
{
    /// <summary>
    /// 絆の仕事タスクテーブル
    /// </summary>
    public class Arbeit_TaskTableAccessorBase : MsgPackTableAccessorBase
    {
        public Arbeit_TaskTableAccessorBase(string tableName, bool isResources = false)
        {
            // For example, tableName "task" gives "task.json" as the first argument to reset.
            this.reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// タスクID
        /// </summary>
        public string getId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// タスク名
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
        /// アイコン名
        /// </summary>
        public string getIcon(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[1704208859u];
        }
        /// <summary>
        /// アサイン可能人数
        /// </summary>
        public sbyte getAssignCount(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0;
            // The count is narrowed to sbyte, which ranges from -128 to 127. A missing row returns
            // 0, so a caller cannot tell it apart from a stored zero.
            return PMath.NumericalConvert.ToSByte( (object)tb[536609333u] );
        }
        /// <summary>
        /// 適性指定の配列
        /// </summary>
        public ParameterTable.IArray<uint> getAptitudes(string key)
        {
            var tb = this.get( key );
            // A missing row returns null, not an empty array, so callers must check for null.
            if ( tb == null ) return null;
            // The column is cast to ParameterTable.Array and wrapped as uint elements. It uses the
            // same constant as getAptitudes in the character-aptitude table.
            var array = (ParameterTable.Array)tb[4168511562u];
            return new ParameterTable.MsgPackArray<uint>( array );
        }
        /// <summary>
        /// 成功ランクに必要なスコア
        /// </summary>
        public long getRequiredScoreForSuccess(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0L;
            // Each score threshold is converted to long by ToInt64 and read on its own. Nothing
            // here compares the success threshold with the great-success threshold.
            return PMath.NumericalConvert.ToInt64( (object)tb[3168225973u] );
        }
        /// <summary>
        /// 大成功ランクに必要なスコア
        /// </summary>
        public long getRequiredScoreForGreatSuccess(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0L;
            // This is the great-success threshold, read from constant 4062260444u. It is
            // independent of the success threshold above.
            return PMath.NumericalConvert.ToInt64( (object)tb[4062260444u] );
        }
        /// <summary>
        /// 失敗時の報酬ID
        /// </summary>
        public uint getFailureRewardId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // Each reward ID is a uint from ToUInt32. A missing row gives 0u, the same as a stored
            // zero.
            return PMath.NumericalConvert.ToUInt32( (object)tb[4038249714u] );
        }
        /// <summary>
        /// 成功時の報酬ID
        /// </summary>
        public uint getSuccessRewardId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // The success reward uses constant 778842904u, separate from the failure and
            // great-success reward columns.
            return PMath.NumericalConvert.ToUInt32( (object)tb[778842904u] );
        }
        /// <summary>
        /// 大成功時の報酬ID
        /// </summary>
        public uint getGreatSuccessRewardId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0u;
            // The great-success reward uses constant 1085320897u. The three reward getters differ
            // only in this constant.
            return PMath.NumericalConvert.ToUInt32( (object)tb[1085320897u] );
        }
        /// <summary>
        /// オーバーレイアイコン0
        /// </summary>
        public ushort getOvIcon0(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0;
            // Each overlay icon is converted to ushort, so it lies between 0 and 65535. The two
            // icons differ only in their column constants.
            return PMath.NumericalConvert.ToUInt16( (object)tb[3753219555u] );
        }
        /// <summary>
        /// オーバーレイアイコン1
        /// </summary>
        public ushort getOvIcon1(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0;
            // Overlay icon 1 uses constant 2830280053u, and overlay icon 0 uses 3753219555u.
            return PMath.NumericalConvert.ToUInt16( (object)tb[2830280053u] );
        }
        /// <summary>
        /// タスクID
        /// </summary>
        public string getId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// タスク名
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
        /// アイコン名
        /// </summary>
        public string getIcon(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[1704208859u];
        }
        /// <summary>
        /// アサイン可能人数
        /// </summary>
        public sbyte getAssignCount(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0;
            // The uint-key overload has the same constant and sbyte narrowing as the string-key
            // getAssignCount.
            return PMath.NumericalConvert.ToSByte( (object)tb[536609333u] );
        }
        /// <summary>
        /// 適性指定の配列
        /// </summary>
        public ParameterTable.IArray<uint> getAptitudes(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return null;
            var array = (ParameterTable.Array)tb[4168511562u];
            return new ParameterTable.MsgPackArray<uint>( array );
        }
        /// <summary>
        /// 成功ランクに必要なスコア
        /// </summary>
        public long getRequiredScoreForSuccess(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0L;
            // The uint-key overload of the success threshold reads the same column, 3168225973u,
            // as the string-key version.
            return PMath.NumericalConvert.ToInt64( (object)tb[3168225973u] );
        }
        /// <summary>
        /// 大成功ランクに必要なスコア
        /// </summary>
        public long getRequiredScoreForGreatSuccess(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0L;
            return PMath.NumericalConvert.ToInt64( (object)tb[4062260444u] );
        }
        /// <summary>
        /// 失敗時の報酬ID
        /// </summary>
        public uint getFailureRewardId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            return PMath.NumericalConvert.ToUInt32( (object)tb[4038249714u] );
        }
        /// <summary>
        /// 成功時の報酬ID
        /// </summary>
        public uint getSuccessRewardId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            return PMath.NumericalConvert.ToUInt32( (object)tb[778842904u] );
        }
        /// <summary>
        /// 大成功時の報酬ID
        /// </summary>
        public uint getGreatSuccessRewardId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0u;
            return PMath.NumericalConvert.ToUInt32( (object)tb[1085320897u] );
        }
        /// <summary>
        /// オーバーレイアイコン0
        /// </summary>
        public ushort getOvIcon0(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0;
            return PMath.NumericalConvert.ToUInt16( (object)tb[3753219555u] );
        }
        /// <summary>
        /// オーバーレイアイコン1
        /// </summary>
        public ushort getOvIcon1(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0;
            return PMath.NumericalConvert.ToUInt16( (object)tb[2830280053u] );
        }
    }
}
