/*
 * Maps a hashed row id to one exchangeGroupId per row, with the id text held as an offset and
 * length into strBuffer_. OnEnable fills keySlot_ from the CRC32 of each id; getId and
 * getExchangeGroupId read through it and fall back to null or 0u for an unknown key.
 */
using UnityEngine;
using System.Collections.Generic;

public class Armament_Exchange_LimitTable : ScriptableTableBase
{
    [SerializeField]
    private Data[] data_;

    /// <summary>
    /// Allocates a new string array each time it is read, one id per row in the order of data_.
    /// </summary>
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

    public uint getExchangeGroupId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].exchangeGroupId;
            return param;
        }
        else return 0u;
    }


    [System.Serializable]
    struct Data
    {
        public StringType id;
        public uint exchangeGroupId;
    }
}
