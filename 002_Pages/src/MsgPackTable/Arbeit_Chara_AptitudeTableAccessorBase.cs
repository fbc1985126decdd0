/*
 * Reads one row of a character-aptitude table: its ID, character ID, a list of aptitude IDs, two
 * messages and an overlay icon number. The constructor calls reset with tableName plus ".json".
 * Every getter then fetches the row with get, by string key or uint keyHash, and reads one column
 * under a fixed constant. A missing row gives string.Empty, 0 or, for the list, null.
 */
namespace MsgPackTable
{
    /// <summary>
    /// 絆のキャラ向性テーブル
    /// </summary>
    public class Arbeit_Chara_AptitudeTableAccessorBase : MsgPackTableAccessorBase
    {
        public Arbeit_Chara_AptitudeTableAccessorBase(string tableName, bool isResources = false)
        {
            // The file name is tableName with ".json" appended. isResources defaults to false.
            this.reset(tableName + ".json", tableName, isResources);
        }
        /// <summary>
        /// キャラ向性ID
        /// </summary>
        public string getId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// キャラID
        /// </summary>
        public string getCharaId(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[2223030977u];
        }
        /// <summary>
        /// ペアリング向性ID(Uint)の配列
        /// </summary>
        public ParameterTable.IArray<uint> getAptitudes(string key)
        {
            var tb = this.get( key );
            // A missing row returns null, not an empty array, so callers must check before use.
            if ( tb == null ) return null;
            // The column is cast to ParameterTable.Array and then wrapped as uint elements. The
            // task table's getAptitudes reads the same constant 4168511562u in the same way.
            var array = (ParameterTable.Array)tb[4168511562u];
            return new ParameterTable.MsgPackArray<uint>( array );
        }
        /// <summary>
        /// 向性が合った時のメッセージ
        /// </summary>
        public string getAptitudeMatchMessage(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            // The match message and the normal message are separate columns. This getter does no
            // choosing between them.
            return (string)tb[393386317u];
        }
        /// <summary>
        /// 通常時のメッセージ
        /// </summary>
        public string getNormalMessage(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return string.Empty;
            return (string)tb[197194089u];
        }
        /// <summary>
        /// キャラのオーバーレイアイコン
        /// </summary>
        public ushort getCharaOvIcon(string key)
        {
            var tb = this.get( key );
            if ( tb == null ) return 0;
            // The value is converted to ushort by ToUInt16, so it lies between 0 and 65535. A
            // missing row gives 0.
            return PMath.NumericalConvert.ToUInt16( (object)tb[2220078373u] );
        }
        /// <summary>
        /// キャラ向性ID
        /// </summary>
        public string getId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[3208210256u];
        }
        /// <summary>
        /// キャラID
        /// </summary>
        public string getCharaId(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[2223030977u];
        }
        /// <summary>
        /// ペアリング向性ID(Uint)の配列
        /// </summary>
        public ParameterTable.IArray<uint> getAptitudes(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return null;
            // The uint-key overload builds a new MsgPackArray<uint> wrapper on each call, just as
            // the string-key version does.
            var array = (ParameterTable.Array)tb[4168511562u];
            return new ParameterTable.MsgPackArray<uint>( array );
        }
        /// <summary>
        /// 向性が合った時のメッセージ
        /// </summary>
        public string getAptitudeMatchMessage(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[393386317u];
        }
        /// <summary>
        /// 通常時のメッセージ
        /// </summary>
        public string getNormalMessage(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return string.Empty;
            return (string)tb[197194089u];
        }
        /// <summary>
        /// キャラのオーバーレイアイコン
        /// </summary>
        public ushort getCharaOvIcon(uint keyHash)
        {
            var tb = this.get( keyHash );
            if ( tb == null ) return 0;
            return PMath.NumericalConvert.ToUInt16( (object)tb[2220078373u] );
        }
    }
}
