/*
 * Maps a float id to a name: OnEnable indexes rows in keySlot_ by the CRC32 (seed uint.MaxValue)
 * of id.ToString(), and getName slices the matched row's name from strBuffer_, or returns null for
 * an unknown hash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ParameterTable;

// Class for accessing a static parameter table
public class Gacha_Pt_FactorTable : ScriptableTableBase
{
	[Serializable]
	struct Data
	{
		public float				id;
		public StringType			name;
	}
	[SerializeField]
	Data[]	data_;

	public override string[] Keys
	{
		get
		{
			string[]	keys	= new string[ Count ];
			for( int i = 0; i < data_.Length; ++i )
			{
				keys[ i ]	= data_[ i ].id.ToString();
			}
			return	keys;
		}
	}
	public override int Count{ get{ return data_.Length; } }

	void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}
		keySlot_	= new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i )
		{
			// Example: id 7f becomes "7" before hashing, so the caller's key must be CRC32("7").
			// Two ids that format alike make Add throw.
			uint	key	= PMath.CRC32.compute( data_[ i ].id.ToString(), uint.MaxValue );
			keySlot_.Add( key, i );
		}
		hideFlags	= HideFlags.NotEditable;
	}
	public float getId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].id;
		}
		// 0 is returned for an unknown key, which matches a real id of 0.
		return 0;
	}
	public string getName( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].name;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
}
