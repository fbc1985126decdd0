/*
 * Serves read-only rows of a serialized table whose text fields are stored as offset and length
 * slices of the shared string buffer strBuffer_. OnEnable must run first: it hashes each row's id
 * text with CRC32 (seed uint.MaxValue) and records hash to row index in keySlot_. Every getter
 * takes such a hash, finds the row through keySlot_ and cuts the requested field out of
 * strBuffer_. An unknown hash gives null, or false for the flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ParameterTable;

// Class for accessing a static parameter table
public class Gacha_ExchangeTable : ScriptableTableBase
{
	/// <summary>
	/// One row of the table; each StringType holds an offset and a length into strBuffer_ rather
	/// than the text itself.
	/// </summary>
	[Serializable]
	struct Data
	{
		public StringType			id;
		public StringType			name;
		public StringType			desc;
		public StringType			music;
		public StringType			vcrPrefab;
		public StringType			prize;
		public StringType			ticketId;
		public StringType			stageAsset;
		public StringType			banner;
		public bool					isDirectDelivery;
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
				// Rebuilds every id string on each call by slicing strBuffer_ in row order, so
				// entry i always matches row i of data_.
				keys[ i ]	= strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len );
			}
			return	keys;
		}
	}
	public override int Count{ get{ return data_.Length; } }

	void OnEnable()
	{
		// With no rows the index is not rebuilt and the asset is not marked read-only.
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}
		keySlot_	= new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i )
		{
			// Example: a row whose id slice reads "abc" is stored under CRC32("abc") with seed
			// uint.MaxValue, so callers must hash exactly the same text, with the same case and
			// spaces, to find it.
			uint	key	= PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ), uint.MaxValue );
			// Dictionary.Add throws on a key already present, so two rows with the same id text,
			// or two ids whose hashes collide, stop the index build at the second row.
			keySlot_.Add( key, i );
		}
		// Makes the asset not editable in the Unity Inspector, and only once the index has been
		// built.
		hideFlags	= HideFlags.NotEditable;
	}
	public string getId( uint key )
	{
		int	slot	= -1;
		// A hash missing from keySlot_ skips the slice and falls through to null.
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].id;
			return	strBuffer_.Substring( data.offset, data.len );
		}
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
	public string getMusic( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].music;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public string getVcrPrefab( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].vcrPrefab;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public string getPrize( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].prize;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public string getTicketId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].ticketId;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public string getStageAsset( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].stageAsset;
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
	public bool getIsDirectDelivery( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			// An unknown key gives false, which cannot be told apart from a row stored as false.
			return	data_[ slot ].isDirectDelivery;
		}
		return false;
	}
}
