/*
 * Holds attack event rows: weapon and motion ids, byte var ids, float event values, effect and
 * sound id lists, a node name and float arrays for offset, rotation, scale and repeat timing.
 * OnEnable maps the CRC32 of every id text to its row index, and each getter uses that map to read
 * one column of the row. Single text cells are sliced from strBuffer_ by offset and length; the
 * numeric arrays are returned through ParameterTable.IArray as stored, while getSeIds builds a new
 * string array on each call. Unknown keys give null for text and arrays, and 0 or 0f for numbers.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackeventTable : ScriptableTableBase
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
        // Nothing is indexed for an empty table, and hideFlags stays as it was.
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

    public string getWeaponId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].weaponId;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    public string getMotionId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].motionId;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    /// <summary>
    /// varIds is a ByteArray handed back through IArray&lt;byte&gt;; a null result comes from an
    /// unknown key.
    /// </summary>
    public ParameterTable.IArray< byte > getVarIds( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].varIds;
            return param;
        }
        else return null;
    }

    /// <summary>
    /// eventId, eventTiming and eventType are all floats; each of these getters returns 0f both for
    /// a missing key and for a stored 0.
    /// </summary>
    public float getEventId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].eventId;
            return param;
        }
        else return 0f;
    }

    public float getEventTiming( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].eventTiming;
            return param;
        }
        else return 0f;
    }

    public float getEventType( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].eventType;
            return param;
        }
        else return 0f;
    }

    /// <summary>
    /// justAttack is an sbyte read as stored, so its range is -128 to 127, and 0 also stands for an
    /// unknown key.
    /// </summary>
    public sbyte getJustAttack( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].justAttack;
            return param;
        }
        else return 0;
    }

    public string getEffectId( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].effectId;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    public ParameterTable.IArray< string > getSeIds( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            // Each call projects every StringType entry of seIds to its substring of strBuffer_
            // and copies the results into a fresh array passed to CSharpArray, so repeated calls
            // allocate anew; entries at offsets 5 and 20 with lengths 3 and 4 give a two-element
            // array of a three- and a four-character string.
            var param = new ParameterTable.CSharpArray<string>(
                System.Linq.Enumerable.ToArray(
                    System.Linq.Enumerable.Select(
                        data_[ slot ].seIds,
                        i => strBuffer_.Substring( i.offset, i.len )
                    )
                )
            );
            return param;
        }
        else return null;
    }

    public string getOverrideEffectSet( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].overrideEffectSet;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    public float getSkillPointRatio( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].skillPointRatio;
            return param;
        }
        else return 0f;
    }

    public float getAttach( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].attach;
            return param;
        }
        else return 0f;
    }

    public string getNode( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].node;
            return strBuffer_.Substring( param.offset, param.len );
        }
        else return null;
    }

    /// <summary>
    /// offset, rotation and scale are FloatArray columns returned through IArray&lt;float&gt;; the
    /// table does not check their length, so a caller must not assume three elements.
    /// </summary>
    public ParameterTable.IArray< float > getOffset( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].offset;
            return param;
        }
        else return null;
    }

    public ParameterTable.IArray< float > getRotation( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].rotation;
            return param;
        }
        else return null;
    }

    public ParameterTable.IArray< float > getScale( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].scale;
            return param;
        }
        else return null;
    }

    public float getValue( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].value;
            return param;
        }
        else return 0f;
    }

    /// <summary>
    /// Returns the row's FloatArray as IArray&lt;float&gt;, or null for an unknown key.
    /// </summary>
    public ParameterTable.IArray< float > getRepeatTiming( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].repeatTiming;
            return param;
        }
        else return null;
    }

    /// <summary>
    /// poolSize is stored as a float, not an integer, so a caller needing a count must convert it.
    /// </summary>
    public float getPoolSize( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].poolSize;
            return param;
        }
        else return 0f;
    }


    /// <summary>
    /// Every StringType field is an offset and len pair into the shared strBuffer_, read with
    /// Substring by the getters above.
    /// </summary>
    [System.Serializable]
    struct Data
    {
        public StringType id;
        public StringType weaponId;
        public StringType motionId;
        public ByteArray varIds;
        public float eventId;
        public float eventTiming;
        public float eventType;
        public sbyte justAttack;
        public StringType effectId;
        public StringArray seIds;
        public StringType overrideEffectSet;
        public float skillPointRatio;
        public float attach;
        public StringType node;
        public FloatArray offset;
        public FloatArray rotation;
        public FloatArray scale;
        public float value;
        public FloatArray repeatTiming;
        public float poolSize;
    }
}
