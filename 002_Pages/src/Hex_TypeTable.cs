/*
 * Serves read-only rows holding an id text, a byte code and two int costs. OnEnable indexes each
 * row in keySlot_ by the CRC32 (seed uint.MaxValue) of its id text. The getters resolve a hash to
 * the row and return a field, or null or 0 for an unknown hash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ParameterTable;

// Class for accessing a static parameter table
public class Hex_TypeTable : ScriptableTableBase
{
	[Serializable]
	struct Data
	{
		public StringType			id;
		public byte					code;
		public int					giveUpCost;
		public int					giveUpTicketCost;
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
				// Id strings are rebuilt from strBuffer_ slices on every access.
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
			uint	key	= PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ), uint.MaxValue );
			// Add throws on duplicate id text, so each id must be unique.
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
	public byte getCode( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].code;
		}
		// An unknown key returns 0, the same as a stored code of 0.
		return 0;
	}
	public int getGiveUpCost( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].giveUpCost;
		}
		// An unknown key yields a cost of 0, so a missing row reads as free.
		return 0;
	}
	public int getGiveUpTicketCost( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].giveUpTicketCost;
		}
		return 0;
	}
}
