/*
 * Gives typed access to the columns of a state-list table, one row at a time. The constructor
 * passes the table name, with ".json" appended, to reset from MsgPackTableAccessorBase. After
 * that, each getter fetches a row through get, by string key or by uint keyHash, and reads one
 * column under a fixed uint constant. Every column has a string-key and a uint-key overload that
 * read the same constant, so the two must be changed together. A missing row yields a default
 * value (string.Empty, 0f or false) rather than an exception.
 */
namespace MsgPackTable
{
    /// <summary>
    /// アリス動作table
    /// </summary>
    public class Alice_State_ListTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// The file name is built from tableName, so "x" becomes "x.json", and the bare name is
        /// passed as the second argument. isResources is passed through unchanged and defaults to
        /// false.
        /// </summary>
        public Alice_State_ListTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// ID
        /// </summary>
        public string getId(string key)
        {
            var tb = this.get( key );
            // A null row is the only case handled here. A row whose column holds an empty string
            // gives the same result, so callers cannot tell a missing row from an empty value.
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// カテゴリID
        /// </summary>
        public string getCategoryId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[2620853105u];
        }
        /// <summary>
        /// カテゴリ名
        /// </summary>
        public string getCategoryName(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[2528667032u];
        }
        /// <summary>
        /// ステートID
        /// </summary>
        public float getStateId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0f;
            // String columns are cast directly, but this number is boxed to object and converted
            // by PMath.NumericalConvert.ToSingle, so the stored value need not already be a float.
            return PMath.NumericalConvert.ToSingle( (object)tb[3039325167u] );
        }
        /// <summary>
        /// ループフラグ
        /// </summary>
        public bool getLoopFlag(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return false;
            // This is a direct cast with no numeric conversion, so the stored value must already
            // be a bool. A missing row returns false, the same as a stored false.
            return (bool)tb[3479867497u];
        }
        /// <summary>
        /// ステートタイプ
        /// </summary>
        public string getStateType(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[3862274916u];
        }
        /// <summary>
        /// ID
        /// </summary>
        public string getId(uint keyHash)
        {
            // This is the same read as the string-key getId but goes through the uint overload of
            // get. The column constant 3208210256u is the one every ID getter in these tables
            // reads.
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// カテゴリID
        /// </summary>
        public string getCategoryId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[2620853105u];
        }
        /// <summary>
        /// カテゴリ名
        /// </summary>
        public string getCategoryName(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[2528667032u];
        }
        /// <summary>
        /// ステートID
        /// </summary>
        public float getStateId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0f;
            return PMath.NumericalConvert.ToSingle( (object)tb[3039325167u] );
        }
        /// <summary>
        /// ループフラグ
        /// </summary>
        public bool getLoopFlag(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return false;
            return (bool)tb[3479867497u];
        }
        /// <summary>
        /// ステートタイプ
        /// </summary>
        public string getStateType(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[3862274916u];
        }
    }
}
