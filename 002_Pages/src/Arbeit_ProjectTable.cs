/*
 * Serves four text columns per row, id, name, desc and shortDesc, each stored as an offset and
 * length into the inherited strBuffer_. OnEnable turns every id into a CRC32 key and records its
 * row index in keySlot_; each getter then looks the key up and cuts its substring, or returns null
 * when the key is absent. Keys lists the plain id strings in row order, the inputs a caller hashes
 * to query the getters.
 */
using UnityEngine;
using System.Collections.Generic;

public class Arbeit_ProjectTable : ScriptableTableBase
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
        // With no rows the method returns before creating keySlot_ or setting hideFlags, so
        // neither is touched for an empty asset.
        if( data_ == null || data_.Length == 0 ) return;
        keySlot_ = new Dictionary< uint, int >();
        for( int i = 0; i < data_.Length; ++i ) {
            var key = PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ) );
            keySlot_.Add( key, i );
        }
        // Set only after the index is built, this makes the asset read-only in Unity's inspector.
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

    public string getShortDesc( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].shortDesc;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }


    [System.Serializable]
    struct Data
    {
        public StringType id;
        public StringType name;
        public StringType desc;
        public StringType shortDesc;
    }
}
