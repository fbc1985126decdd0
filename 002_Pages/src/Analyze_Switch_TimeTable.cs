/*
 * Serves read-only rows, each found by the CRC32 of its id text, with every text cell stored as an
 * offset and length into the shared strBuffer_ from ScriptableTableBase. OnEnable must run before
 * any getter, since it fills keySlot_, the hash-to-row map every getter uses; a missed key gives
 * null for text and 0f for the number.
 */
using UnityEngine;
using System.Collections.Generic;

public class Analyze_Switch_TimeTable : ScriptableTableBase
{
    [SerializeField]
    private Data[] data_;

    public override string[] Keys {
        get {
            // Builds a new array on each read, keys[i] being the id of data_[i]; an id at offset
            // 12 with len 5 yields the five characters from index 12 of strBuffer_.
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
            // Add throws on a repeated key, so a duplicate id or a CRC32 collision halts the build
            // at that row.
            keySlot_.Add( key, i );
        }
        hideFlags = HideFlags.NotEditable;
    }

    public string getSwitchDateTime( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].switchDateTime;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    /// <summary>
    /// 0f is returned for an unknown key as well as for a row that stores 0.
    /// </summary>
    public float getAnalyzeMinute( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].analyzeMinute;
            return param;
        }
        else return 0f;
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

    public string getShortDesc( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].shortDesc;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    public string getLineDesc( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].lineDesc;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }


    [System.Serializable]
    struct Data
    {
        public StringType id;
        public StringType switchDateTime;
        public float analyzeMinute;
        public StringType desc;
        public StringType shortDesc;
        public StringType lineDesc;
    }
}
