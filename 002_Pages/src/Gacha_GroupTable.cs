/*
 * Serves read-only rows of a wide serialized table that mixes text slices, raw byte codes, numeric
 * ids, flags and one list of strings. OnEnable hashes each row's id text with CRC32 (seed
 * uint.MaxValue) into keySlot_, which maps the hash to the row index. Every getter takes such a
 * hash and resolves the row through keySlot_. It then either returns a plain value field or
 * rebuilds text from strBuffer_. On an unknown hash the getters return null, 0 or false, depending
 * on the field type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ParameterTable;

// Class for accessing a static parameter table
public class Gacha_GroupTable : ScriptableTableBase
{
	/// <summary>
	/// Text fields are StringType slices, and movieMotList is a StringArray of such slices; all of
	/// them are resolved against strBuffer_.
	/// </summary>
	[Serializable]
	struct Data
	{
		public StringType			id;
		public StringType			name;
		public StringType			desc;
		public StringType			music;
		public StringType			warnGem;
		public StringType			warnItem;
		/// <summary>
		/// Raw byte codes, returned exactly as stored; no code in this class interprets them.
		/// </summary>
		public byte					type;
		public byte					inform;
		public StringType			vcrPrefab;
		public uint					captionId;
		public byte					bulkBehavior;
		public byte					attachmentBehavior;
		public StringType			prize;
		public uint					promoTicketId;
		public StringType			stageAsset;
		public StringType			banner;
		public StringArray			movieMotList;
		public bool					showGemBtn;
		public bool					isForFesta;
		public uint					groupPackId;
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
				// Id strings are sliced fresh on every access, in the same order as data_.
				keys[ i ]	= strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len );
			}
			return	keys;
		}
	}
	public override int Count{ get{ return data_.Length; } }

	void OnEnable()
	{
		// An empty or missing row array leaves keySlot_ without a rebuild and skips the read-only
		// flag.
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}
		keySlot_	= new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i )
		{
			// Example: an id slice reading "g01" is indexed under CRC32("g01") with seed
			// uint.MaxValue; getters only find the row when given that exact hash.
			uint	key	= PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ), uint.MaxValue );
			// A repeated id, or a hash collision, makes Add throw and ends indexing at that row.
			keySlot_.Add( key, i );
		}
		hideFlags	= HideFlags.NotEditable;
	}
	public string getId( uint key )
	{
		// Every getter follows the same pattern: TryGetValue on the hash, then read the field of
		// data_[slot].
		int	slot	= -1;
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
	public string getWarnGem( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].warnGem;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public string getWarnItem( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			var data	= data_[ slot ].warnItem;
			return	strBuffer_.Substring( data.offset, data.len );
		}
		return null;
	}
	public byte getType( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].type;
		}
		// 0 also serves as the result for an unknown key, so callers cannot separate a missing row
		// from a stored code of 0.
		return 0;
	}
	public byte getInform( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].inform;
		}
		return 0;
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
	public uint getCaptionId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].captionId;
		}
		return 0;
	}
	public byte getBulkBehavior( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].bulkBehavior;
		}
		return 0;
	}
	public byte getAttachmentBehavior( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].attachmentBehavior;
		}
		return 0;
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
	public uint getPromoTicketId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].promoTicketId;
		}
		return 0;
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
	public IArray< string > getMovieMotList( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			// Builds a new string array on each call by slicing strBuffer_ for every element in
			// stored order, and wraps it in CSharpArray. An empty list gives an empty array, not
			// null.
			return	new CSharpArray< string >( data_[ slot ].movieMotList.Select(
					(i)=>strBuffer_.Substring( i.offset, i.len )
				).ToArray() );
		}
		// null here means only that the key is not indexed.
		return null;
	}
	public bool getShowGemBtn( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].showGemBtn;
		}
		// An unknown key gives false, the same as a row stored as false.
		return false;
	}
	public bool getIsForFesta( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].isForFesta;
		}
		return false;
	}
	public uint getGroupPackId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	data_[ slot ].groupPackId;
		}
		return 0;
	}
}
