/*
 * Looks up combo rows whose id is a float rather than a string, keying each row by the CRC32 of
 * that float's ToString text. The same text feeds both Keys and the index OnEnable builds, so a
 * caller should hash a value from Keys, or format the float the same way, to get a match. Name and
 * flavor text come from strBuffer_ by offset and length, and actressIds is returned through the
 * ParameterTable.IArray interface.
 */
using UnityEngine;
using System.Collections.Generic;

public class Arbeit_ComboTable : ScriptableTableBase
{
    [SerializeField]
    private Data[] data_;

    public override string[] Keys {
        get {
            var keys = new string[ Count ];
            for( int i = 0; i < data_.Length; ++i ) {
                keys[ i ] = data_[ i ].id.ToString();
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
            // float.ToString follows the current culture, so 2.5 becomes "2.5" or "2,5" and the
            // two hash differently; a whole value such as 3 becomes "3".
            var key = PMath.CRC32.compute( data_[ i ].id.ToString() );
            keySlot_.Add( key, i );
        }
        hideFlags = HideFlags.NotEditable;
    }

    /// <summary>
    /// Returns 0f for a missing key, which cannot be told apart from a row whose id is 0.
    /// </summary>
    public float getId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].id;
            return param;
        }
        else return 0f;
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

    public string getFlavorText( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].flavorText;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    public ParameterTable.IArray< uint > getActressIds( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].actressIds;
            return param;
        }
        else return null;
    }

    public sbyte getHandLowerLimit( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].handLowerLimit;
            return param;
        }
        else return 0;
    }


    [System.Serializable]
    struct Data
    {
        public float id;
        public StringType name;
        public StringType flavorText;
        public UIntArray actressIds;
        public sbyte handLowerLimit;
    }
}
