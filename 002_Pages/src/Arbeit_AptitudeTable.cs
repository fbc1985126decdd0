/*
 * Maps each hashed row id to its row and hands out that row's id, task point count and name, with
 * text cut from the shared strBuffer_ by offset and length. OnEnable builds the hash-to-row index
 * that all three getters read, so it has to run before them; unknown keys give null or 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class Arbeit_AptitudeTable : ScriptableTableBase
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
        // Keys are CRC32 hashes of the id text, so a caller must hash exactly the same string to
        // find a row.
        for( int i = 0; i < data_.Length; ++i ) {
            var key = PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ) );
            keySlot_.Add( key, i );
        }
        hideFlags = HideFlags.NotEditable;
    }

    /// <summary>
    /// Recovers the id text from its hash, or null when no row matches.
    /// </summary>
    public string getId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].id;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    public int getTaskPoint( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].taskPoint;
            return param;
        }
        else return 0;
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


    [System.Serializable]
    struct Data
    {
        public StringType id;
        public int taskPoint;
        public StringType name;
    }
}
