/*
 * Serves read-only rows of a serialized table keyed by a numeric float id. OnEnable indexes each
 * row in keySlot_ under the CRC32 (seed uint.MaxValue) of id.ToString(), so callers look rows up
 * with the hash of that same text. Each getter returns one field of the matched row, or 0 or null
 * for an unknown hash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ParameterTable;

// Class for accessing a static parameter table
public class Gacha_Exchange_PrizeTable : ScriptableTableBase
{
	[Serializable]
	struct Data
	{
		/// <summary>
		/// The id is a float; its ToString text, not the number itself, is what gets hashed.
		/// </summary>
		public float				id;
		public uint					catalogId;
		public uint					costId;
		public long					costAmount;
		public uint					movieCharaId;
		public float				sortPriority;
		public UIntArray			attachmentCatalogIds;
		public LongArray			attachmentAmounts;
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
				// The keys are the ids formatted with ToString, the same text that OnEnable
				// hashes.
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
			// Example: id 12f formats as "12", so that row's key is CRC32("12"). The formatting
			// follows the current culture, so 1.5f may become "1,5" and hash differently.
			uint	key	= PMath.CRC32.compute( data_[ i ].id.ToString(), uint.MaxValue );
			// Add throws on a repeated hash, so two rows whose ids format to the same text stop
			// the build.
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
		// An unknown key returns 0, the same value as a row whose id is 0.
		return 0;
	}
	public uint getCatalogId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].catalogId;
		}
		return 0;
	}
	public uint getCostId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].costId;
		}
		return 0;
	}
	public long getCostAmount( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].costAmount;
		}
		return 0;
	}
	public uint getMovieCharaId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].movieCharaId;
		}
		return 0;
	}
	public float getSortPriority( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].sortPriority;
		}
		return 0;
	}
	public IArray< uint > getAttachmentCatalogIds( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			// The stored field is returned typed as IArray<uint>; an unknown key gives null rather
			// than an empty array.
			return	data_[ slot ].attachmentCatalogIds;
		}
		return null;
	}
	public IArray< long > getAttachmentAmounts( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].attachmentAmounts;
		}
		return null;
	}
}
