using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

using System.Collections.Generic;
using Ionic.Zlib;

public class Player_Combination_EffectTable : ScriptableTableBase
{
	[SerializeField]
	Player_Combination_EffectTable.Data[]	data_;

	public override string[] Keys { get { 
			var keys = new string[Count];
			for( int i = 0; i < data_.Length; ++i ){
				keys[i] = strBuffer_.Substring ( data_[ i ].id.offset, data_[ i ].id.len );
			}
			return keys;
		} }
	public override int Count { get { return data_.Length; } }


	void OnEnable()
	{
		if( data_ == null || data_.Length == 0 ){ return; }

		keySlot_ = new Dictionary<uint, int>();
		for( int i = 0; i < data_.Length; ++i ){
			uint key = PMath.CRC32.compute ( strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ), uint.MaxValue);
			keySlot_.Add (key, i );
		}
		this.hideFlags = HideFlags.NotEditable;
	}

	[System.Serializable]
	struct Data
	{
		public ScriptableTableBase.StringType id;
		public uint name;
		public uint desc;
		public ScriptableTableBase.UIntArray actressIds;
		public uint passiveId;
		public byte targetRange;
		public int sec;

	}

	public string	getId( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			var str	=	data_[ i ].id;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return	null;
	}

	public uint		getName( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].name;
		}
		return	0;
	}

	public uint		getDesc( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].desc;
		}
		return	0;
	}

	public ParameterTable.IArray<uint>	getActressIds( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].actressIds;
		}
		return	null;
	}

	public uint		getPassiveId( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].passiveId;
		}
		return	0;
	}

	public byte		getTargetRange( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].targetRange;
		}
		return	0;
	}

	public int		getSec( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].sec;
		}
		return	0;
	}

}
