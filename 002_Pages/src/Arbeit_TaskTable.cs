/*
 * Stores task rows holding text fields, an assign count, an aptitude id list, two score
 * thresholds, three reward ids and two ushort icon values, all found through the CRC32 of a row's
 * id. OnEnable builds keySlot_ from those hashes, and each getter reuses it to reach a single
 * column of the matching row. Text columns are cut from the shared strBuffer_ by offset and
 * length; numeric columns are returned as stored. Unknown keys give null for text and the aptitude
 * list, and zero of the matching type for numbers.
 */
using UnityEngine;
using System.Collections.Generic;

public class Arbeit_TaskTable : ScriptableTableBase
{
    [SerializeField]
    private Data[] data_;

    public override string[] Keys {
        get {
            var keys = new string[ Count ];
            for( int i = 0; i < data_.Length; ++i ) {
                keys[ i ] = strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len );
            }
            return keys;
        }
    }

    public override int Count {
        get { return data_.Length; }
    }

    void OnEnable()
    {
        if( data_ == null || data_.Length == 0 ) return;
        keySlot_ = new Dictionary< uint, int >();
        for( int i = 0; i < data_.Length; ++i ) {
            var key = PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ) );
            // Index i is kept as the row's slot, so the getters below read data_[slot] in constant
            // time once the key is found.
            keySlot_.Add( key, i );
        }
        hideFlags = HideFlags.NotEditable;
    }

    public string getId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].id;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    public string getName( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].name;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    public string getDesc( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].desc;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    public string getIcon( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].icon;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    /// <summary>
    /// assignCount is a signed byte, so stored values range from -128 to 127.
    /// </summary>
    public sbyte getAssignCount( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].assignCount;
            return param;
        }
        else return 0;
    }

    /// <summary>
    /// Hands back the row's UIntArray through the IArray interface, or null for an unknown key.
    /// </summary>
    public ParameterTable.IArray< uint > getAptitudes( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].aptitudes;
            return param;
        }
        else return null;
    }

    /// <summary>
    /// Both score thresholds are 64-bit values read as stored; the table itself does not check that
    /// one is above the other, and 0L also stands for an unknown key.
    /// </summary>
    public long getRequiredScoreForSuccess( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].requiredScoreForSuccess;
            return param;
        }
        else return 0L;
    }

    public long getRequiredScoreForGreatSuccess( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].requiredScoreForGreatSuccess;
            return param;
        }
        else return 0L;
    }

    /// <summary>
    /// The three reward ids are plain uint values; 0u is returned both for an unknown key and for a
    /// row storing 0.
    /// </summary>
    public uint getFailureRewardId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].failureRewardId;
            return param;
        }
        else return 0u;
    }

    public uint getSuccessRewardId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].successRewardId;
            return param;
        }
        else return 0u;
    }

    public uint getGreatSuccessRewardId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].greatSuccessRewardId;
            return param;
        }
        else return 0u;
    }

    /// <summary>
    /// ovIcon0 and ovIcon1 are read from separate columns of the same row, each falling back to 0
    /// when the key is absent.
    /// </summary>
    public ushort getOvIcon0( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].ovIcon0;
            return param;
        }
        else return 0;
    }

    public ushort getOvIcon1( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].ovIcon1;
            return param;
        }
        else return 0;
    }


    [System.Serializable]
    struct Data
    {
        public StringType id;
        public StringType name;
        public StringType desc;
        public StringType icon;
        public sbyte assignCount;
        public UIntArray aptitudes;
        public long requiredScoreForSuccess;
        public long requiredScoreForGreatSuccess;
        public uint failureRewardId;
        public uint successRewardId;
        public uint greatSuccessRewardId;
        public ushort ovIcon0;
        public ushort ovIcon1;
    }
}
