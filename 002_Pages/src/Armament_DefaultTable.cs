/*
 * Keeps one row per id with eight uint columns, four named with Alice and four with Witch, plus
 * the id text itself, and serves each column by the CRC32 of that id. OnEnable must have built
 * keySlot_ before any getter is called, since every getter resolves its row through it. Only the
 * id is text cut from strBuffer_; the eight numeric getters return the stored value, or 0u when
 * the key is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Armament_DefaultTable : ScriptableTableBase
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
        // A new dictionary is made on every enable, so re-enabling the asset replaces any earlier
        // index instead of adding to it.
        keySlot_ = new Dictionary< uint, int >();
        for( int i = 0; i < data_.Length; ++i ) {
            // For example, a row whose id occupies offset 40, length 6 in strBuffer_ is hashed
            // from those six characters, and the hash maps to that row's index.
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

    /// <summary>
    /// A 0u result does not show whether the key was absent or the row stores 0; the same holds for
    /// the other seven getters.
    /// </summary>
    public uint getCombatAlice( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].combatAlice;
            return param;
        }
        else return 0u;
    }

    public uint getShootingAlice( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].shootingAlice;
            return param;
        }
        else return 0u;
    }

    public uint getArmAlice( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].armAlice;
            return param;
        }
        else return 0u;
    }

    public uint getLegAlice( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].legAlice;
            return param;
        }
        else return 0u;
    }

    /// <summary>
    /// The Witch getters read the second group of four columns in Data, in the same order as the
    /// Alice ones: combat, shooting, arm, leg.
    /// </summary>
    public uint getCombatWitch( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].combatWitch;
            return param;
        }
        else return 0u;
    }

    public uint getShootingWitch( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].shootingWitch;
            return param;
        }
        else return 0u;
    }

    public uint getArmWitch( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].armWitch;
            return param;
        }
        else return 0u;
    }

    public uint getLegWitch( uint key )
    {
        var slot = -1;
        if( keySlot_.TryGetValue( key, out slot ) ) {
            var param = data_[ slot ].legWitch;
            return param;
        }
        else return 0u;
    }


    [System.Serializable]
    struct Data
    {
        public StringType id;
        public uint combatAlice;
        public uint shootingAlice;
        public uint armAlice;
        public uint legAlice;
        public uint combatWitch;
        public uint shootingWitch;
        public uint armWitch;
        public uint legWitch;
    }
}
