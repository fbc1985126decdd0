/*
 * Serves read-only rows keyed by a float id, each holding a numeric id, a byte code, a float
 * priority and five text fields sliced from strBuffer_. OnEnable indexes rows in keySlot_ by the
 * CRC32 (seed uint.MaxValue) of id.ToString(). Each getter takes that hash and returns the
 * matching row's field. For an unknown hash it returns 0 or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ParameterTable;

// Class for accessing a static parameter table
public class Hanger_MotionTable : ScriptableTableBase
{
	[Serializable]
	struct Data
	{
		/// <summary>
		/// The id is a float whose ToString text is hashed, so callers must build keys from the
		/// same text.
		/// </summary>
		public float				id;
		public uint					exActressId;
		/// <summary>
		/// A raw byte code, returned unchanged; this class attaches no meaning to it.
		/// </summary>
		public byte					mode;
		public float				priority;
		public StringType			name;
		public StringType			ruleWepShort;
		public StringType			ruleWepLong;
		public StringType			ruleArmEquip;
		public StringType			ruleLegEquip;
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
				// Keys are formatted with ToString, the same text OnEnable hashes.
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
			// Example: id 4f formats as "4", so the row's key is CRC32("4"). Ids like 4.5f depend
			// on the current culture's decimal separator.
			uint	key	= PMath.CRC32.compute( data_[ i ].id.ToString(), uint.MaxValue );
			// Two ids producing the same text make Add throw.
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
		// 0 is returned for an unknown key, matching a real id of 0.
		return 0;
	}
	public uint getExActressId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].exActressId;
		}
		return 0;
	}
	public byte getMode( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].mode;
		}
		return 0;
	}
	public float getPriority( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].priority;
		}
		// An unknown key gives a priority of 0, indistinguishable from a stored 0.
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
	public string getRuleWepShort( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].ruleWepShort;
			// Each rule string is cut from strBuffer_ with the row's own offset and length.
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public string getRuleWepLong( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].ruleWepLong;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public string getRuleArmEquip( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].ruleArmEquip;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public string getRuleLegEquip( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].ruleLegEquip;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
}
