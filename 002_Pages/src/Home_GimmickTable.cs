/*
 * Serves read-only rows whose fields, apart from the id, are lists of strings; each list is stored
 * as a StringArray of offset and length slices into strBuffer_. OnEnable indexes rows in keySlot_
 * by the CRC32 (seed uint.MaxValue) of the id text. Each list getter finds the row for a hash and
 * builds a fresh string array from its slices, wrapped in CSharpArray. An unknown hash gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ParameterTable;

// Class for accessing a static parameter table
public class Home_GimmickTable : ScriptableTableBase
{
	/// <summary>
	/// The lists are stored independently and nothing here checks that their lengths match, so any
	/// pairing of elements by index is left to the caller.
	/// </summary>
	[Serializable]
	struct Data
	{
		public StringType			id;
		public StringArray			prefabName;
		public StringArray			nodeId;
		/// <summary>
		/// Dates stay raw strings; this class never parses them.
		/// </summary>
		public StringArray			startDate;
		public StringArray			endDate;
		public StringArray			conditions;
		public StringArray			removePrefabName;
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
				// Ids are sliced from strBuffer_ on every call, in row order.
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
			// Example: an id slice "h1" is stored under CRC32("h1") with seed uint.MaxValue.
			uint	key	= PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ), uint.MaxValue );
			// A repeated id or colliding hash makes Add throw and halts indexing.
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
	public IArray< string > getPrefabName( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			// Allocates a new array on every call, so repeated calls return separate arrays, and
			// changing one leaves strBuffer_ untouched.
			return	new CSharpArray< string >( data_[ slot ].prefabName.Select(
					(i)=>strBuffer_.Substring( i.offset, i.len )
				).ToArray() );
		}
		// null means the key is unknown; a row with an empty list returns an empty array.
		return null;
	}
	public IArray< string > getNodeId( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	new CSharpArray< string >( data_[ slot ].nodeId.Select(
					(i)=>strBuffer_.Substring( i.offset, i.len )
				).ToArray() );
		}
		return null;
	}
	public IArray< string > getStartDate( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	new CSharpArray< string >( data_[ slot ].startDate.Select(
					(i)=>strBuffer_.Substring( i.offset, i.len )
				).ToArray() );
		}
		return null;
	}
	public IArray< string > getEndDate( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	new CSharpArray< string >( data_[ slot ].endDate.Select(
					(i)=>strBuffer_.Substring( i.offset, i.len )
				).ToArray() );
		}
		return null;
	}
	public IArray< string > getConditions( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			return	new CSharpArray< string >( data_[ slot ].conditions.Select(
					(i)=>strBuffer_.Substring( i.offset, i.len )
				).ToArray() );
		}
		return null;
	}
	public IArray< string > getRemovePrefabName( uint key )
	{
		int	slot	= -1;
		if( keySlot_.TryGetValue( key, out slot ) )
		{
			// The same slicing as the other list getters, applied to this row's removal list.
			return	new CSharpArray< string >( data_[ slot ].removePrefabName.Select(
					(i)=>strBuffer_.Substring( i.offset, i.len )
				).ToArray() );
		}
		return null;
	}
}
