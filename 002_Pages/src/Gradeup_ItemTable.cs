/*
 * Serves read-only rows holding four text fields and one numeric id, with the text kept as slices
 * of strBuffer_. OnEnable indexes each row in keySlot_ under the CRC32 (seed uint.MaxValue) of its
 * id text. Each getter resolves a hash to the row and either slices the text or returns the
 * number. An unknown hash gives null or 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ParameterTable;

// Class for accessing a static parameter table
public class Gradeup_ItemTable : ScriptableTableBase
{
	[Serializable]
	struct Data
	{
		public StringType			id;
		public StringType			name;
		public StringType			desc;
		public StringType			shortDesc;
		public uint					actressId;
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
				// Id strings are sliced from strBuffer_ on each call, in row order.
				keys[ i ]	= strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len );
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
			// Example: an id slice "item" is stored under CRC32("item"); any difference in case or
			// spacing gives a different key.
			uint	key	= PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ), uint.MaxValue );
			// Duplicate ids, or colliding hashes, make Add throw partway through the build.
			keySlot_.Add( key, i );
		}
		hideFlags	= HideFlags.NotEditable;
	}
	public string getId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].id;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		// Unknown hashes give null for the text fields.
		return null;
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
	public string getDesc( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].desc;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public string getShortDesc( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].shortDesc;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public uint getActressId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].actressId;
		}
		// An unknown key returns 0, the same as a row storing 0.
		return 0;
	}
}
