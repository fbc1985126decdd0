using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

using System.Collections.Generic;
using Ionic.Zlib;

public class PlayershotextensionTable : ScriptableTableBase
{
	[SerializeField]
	PlayershotextensionTable.Data[]	data_;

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
		public byte usage;
		public byte comboType;
		public ScriptableTableBase.FloatArray rhythmComboRange;
		public float chargeReset;
		public ScriptableTableBase.FloatArray chargeJustRange;
		public byte reloadType;
		public int reloadVarId;
		public float energyMax;
		public ScriptableTableBase.FloatArray recoverSec;
		public float recoverDelay;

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

	public byte		getUsage( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].usage;
		}
		return	0;
	}

	public byte		getComboType( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].comboType;
		}
		return	0;
	}

	public ParameterTable.IArray<float>	getRhythmComboRange( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].rhythmComboRange;
		}
		return	null;
	}

	public float		getChargeReset( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].chargeReset;
		}
		return	0;
	}

	public ParameterTable.IArray<float>	getChargeJustRange( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].chargeJustRange;
		}
		return	null;
	}

	public byte		getReloadType( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].reloadType;
		}
		return	0;
	}

	public int		getReloadVarId( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].reloadVarId;
		}
		return	0;
	}

	public float		getEnergyMax( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].energyMax;
		}
		return	0;
	}

	public ParameterTable.IArray<float>	getRecoverSec( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].recoverSec;
		}
		return	null;
	}

	public float		getRecoverDelay( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].recoverDelay;
		}
		return	0;
	}

}
