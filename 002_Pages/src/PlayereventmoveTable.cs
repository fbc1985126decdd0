using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

using System.Collections.Generic;
using Ionic.Zlib;

public class PlayereventmoveTable : ScriptableTableBase
{
	[SerializeField]
	PlayereventmoveTable.Data[]	data_;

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
		public byte type;
		public ScriptableTableBase.FloatArray direction;
		public ScriptableTableBase.FloatArray offset;
		public float range;
		public float force;
		public byte easeInType;
		public byte easeOutType;
		public float easeInTime;
		public float easeKeepTime;
		public float easeOutTime;
		public float timeOut;
		public byte decEvType;
		public ScriptableTableBase.IntArray decEvValues;
		public bool useCameraLerp;
		public ScriptableTableBase.FloatArray cameraLerpScale;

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

	public byte		getType( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].type;
		}
		return	0;
	}

	public ParameterTable.IArray<float>	getDirection( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].direction;
		}
		return	null;
	}

	public ParameterTable.IArray<float>	getOffset( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].offset;
		}
		return	null;
	}

	public float		getRange( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].range;
		}
		return	0;
	}

	public float		getForce( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].force;
		}
		return	0;
	}

	public byte		getEaseInType( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].easeInType;
		}
		return	0;
	}

	public byte		getEaseOutType( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].easeOutType;
		}
		return	0;
	}

	public float		getEaseInTime( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].easeInTime;
		}
		return	0;
	}

	public float		getEaseKeepTime( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].easeKeepTime;
		}
		return	0;
	}

	public float		getEaseOutTime( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].easeOutTime;
		}
		return	0;
	}

	public float		getTimeOut( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].timeOut;
		}
		return	0;
	}

	public byte		getDecEvType( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].decEvType;
		}
		return	0;
	}

	public ParameterTable.IArray<int>	getDecEvValues( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].decEvValues;
		}
		return	null;
	}

	public bool		getUseCameraLerp( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].useCameraLerp;
		}
		return	false;
	}

	public ParameterTable.IArray<float>	getCameraLerpScale( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].cameraLerpScale;
		}
		return	null;
	}

}
