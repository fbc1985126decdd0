using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

using System.Collections.Generic;
using Ionic.Zlib;

public class PresentTable : ScriptableTableBase
{
	[SerializeField]
	PresentTable.Data[]	data_;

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
		public ushort category;
		public int effect;
		public int likeEffect;
		public int dislikeEffect;
		public float price;
		public ScriptableTableBase.StringType name;
		public ScriptableTableBase.StringType desc;
		public ScriptableTableBase.StringType shortDesc;
		public ScriptableTableBase.StringType reading;
		public ScriptableTableBase.StringType resourceIcon;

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

	public ushort		getCategory( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].category;
		}
		return	0;
	}

	public int		getEffect( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].effect;
		}
		return	0;
	}

	public int		getLikeEffect( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].likeEffect;
		}
		return	0;
	}

	public int		getDislikeEffect( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].dislikeEffect;
		}
		return	0;
	}

	public float		getPrice( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].price;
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

	public string	getDesc( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			var str	=	data_[ i ].desc;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return	null;
	}

	public string	getShortDesc( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			var str	=	data_[ i ].shortDesc;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return	null;
	}

	public string	getReading( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			var str	=	data_[ i ].reading;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return	null;
	}

	public string	getResourceIcon( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			var str	=	data_[ i ].resourceIcon;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return	null;
	}

}
