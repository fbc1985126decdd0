/*
 * Holds a per-row id, chara id, a list of aptitude ids, two message strings and a ushort icon
 * value, all reached through the CRC32 of the row's id. Text fields are offset and length pairs
 * into strBuffer_, while the aptitude list is handed back through the ParameterTable.IArray
 * interface rather than as text. OnEnable fills keySlot_ when Unity enables the asset, and every
 * getter then looks up the row there, falling back to null or 0 for an unknown key.
 */
using UnityEngine;
using System.Collections.Generic;

public class Arbeit_Chara_AptitudeTable : ScriptableTableBase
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
            // Each row's position i is stored as the value, so a later lookup indexes data_
            // directly without searching the rows.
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

    public string getCharaId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].charaId;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    /// <summary>
    /// Returns the row's stored array through the interface type; a missing key returns null, so
    /// callers must check before reading elements.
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

    public string getAptitudeMatchMessage( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].aptitudeMatchMessage;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    public string getNormalMessage( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].normalMessage;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    /// <summary>
    /// A found row whose value is 0 and an unknown key both come back as 0.
    /// </summary>
    public ushort getCharaOvIcon( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].charaOvIcon;
            return param;
        }
        else return 0;
    }


    [System.Serializable]
    struct Data
    {
        public StringType id;
        public StringType charaId;
        public UIntArray aptitudes;
        public StringType aptitudeMatchMessage;
        public StringType normalMessage;
        public ushort charaOvIcon;
    }
}
