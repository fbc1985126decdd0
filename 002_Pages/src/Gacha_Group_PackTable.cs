/*
 * Serves read-only rows of a small serialized table holding an id, two text fields and a flag.
 * OnEnable maps the CRC32 (seed uint.MaxValue) of each row's id text to its row index in keySlot_.
 * The getters look a hash up there and slice the text from strBuffer_, or return null or false for
 * an unknown hash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ParameterTable;

// Class for accessing a static parameter table
public class Gacha_Group_PackTable : ScriptableTableBase
{
	[Serializable]
	struct Data
	{
		public StringType			id;
		public StringType			banner;
		public StringType			bannerInside;
		public bool					menuDefaultOpen;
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
				// Each id is rebuilt from its offset and length slice on every access.
				keys[ i ]	= strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len );
			}
			return	keys;
		}
	}
	public override int Count{ get{ return data_.Length; } }

	void OnEnable()
	{
		// With no rows, indexing and the read-only flag are both skipped.
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}
		keySlot_	= new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i )
		{
			uint	key	= PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ), uint.MaxValue );
			// Add throws on a duplicate hash, so id texts must be unique.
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
		return null;
	}
	public string getBanner( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].banner;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public string getBannerInside( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].bannerInside;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public bool getMenuDefaultOpen( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].menuDefaultOpen;
		}
		// An unknown key yields false, the same as a stored false.
		return false;
	}
}
