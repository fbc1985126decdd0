using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

using System.Collections.Generic;
using Ionic.Zlib;

public class Quest_ChapterTable : ScriptableTableBase
{
	[SerializeField]
	Quest_ChapterTable.Data[]	data_;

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
		public float sortPriority;
		public byte titleIndex;
		public ScriptableTableBase.StringType name;
		public ScriptableTableBase.StringType listBanner;
		public ScriptableTableBase.StringType topBanner;
		public ScriptableTableBase.StringType bgm;
		public uint partId;
		public uint tutoTipsId;
		public bool showShopBtn;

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

	public float	getSortPriority( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].sortPriority;
		}
		return	0;
	}

	public byte		getTitleIndex( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].titleIndex;
		}
		return	0;
	}

	public string	getName( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			var str	=	data_[ i ].name;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return	null;
	}

	public string	getListBanner( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			var str	=	data_[ i ].listBanner;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return	null;
	}

	public string	getTopBanner( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			var str	=	data_[ i ].topBanner;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return	null;
	}

	public string	getBgm( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			var str	=	data_[ i ].bgm;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return	null;
	}

	public uint		getPartId( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].partId;
		}
		return	0;
	}

	public uint		getTutoTipsId( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].tutoTipsId;
		}
		return	0;
	}

	public bool		getShowShopBtn( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].showShopBtn;
		}
		return	false;
	}

}
