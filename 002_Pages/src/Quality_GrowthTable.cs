using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

using System.Collections.Generic;
using Ionic.Zlib;

public class Quality_GrowthTable : ScriptableTableBase
{
	[SerializeField]
	Quality_GrowthTable.Data[]	data_;

	public override string[] Keys { get { 
			var keys = new string[Count];
			for( int i = 0; i < data_.Length; ++i ){
				keys[i] = data_[ i ].id.ToString ();
			}
			return keys;
		} }
	public override int Count { get { return data_.Length; } }


	void OnEnable()
	{
		if( data_ == null || data_.Length == 0 ){ return; }

		keySlot_ = new Dictionary<uint, int>();
		for( int i = 0; i < data_.Length; ++i ){
			uint key = PMath.CRC32.compute ( data_[i].id.ToString(), uint.MaxValue);
			keySlot_.Add (key, i );
		}
		this.hideFlags = HideFlags.NotEditable;
	}

	[System.Serializable]
	struct Data
	{
		public float id;
		public short hp;
		public short spd;
		public short def;
		public short longAtk;
		public ScriptableTableBase.ShortArray longAttr;
		public short shortAtk;
		public ScriptableTableBase.ShortArray shortAttr;

	}

	public short		getHp( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].hp;
		}
		return	0;
	}

	public short		getSpd( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].spd;
		}
		return	0;
	}

	public short		getDef( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].def;
		}
		return	0;
	}

	public short		getLongAtk( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].longAtk;
		}
		return	0;
	}

	public ParameterTable.IArray<short>	getLongAttr( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].longAttr;
		}
		return	null;
	}

	public short		getShortAtk( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].shortAtk;
		}
		return	0;
	}

	public ParameterTable.IArray<short>	getShortAttr( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	data_[ i ].shortAttr;
		}
		return	null;
	}

}
