using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

using System.Collections.Generic;
using System.Linq;
using Ionic.Zlib;

public class Premise_AssetTable : ScriptableTableBase
{
	[SerializeField]
	Premise_AssetTable.Data[]	data_;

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
		public ScriptableTableBase.StringArray effect;
		public ScriptableTableBase.StringArray enemy;
		public ScriptableTableBase.StringArray spParts;

	}

	public ParameterTable.IArray<string>	getEffect( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	new ParameterTable.CSharpArray<string>( data_[ i ].effect.Select( i0 =>  strBuffer_.Substring( i0.offset, i0.len )).ToArray() );
		}
		return	null;
	}

	public ParameterTable.IArray<string>	getEnemy( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	new ParameterTable.CSharpArray<string>( data_[ i ].enemy.Select( i0 =>  strBuffer_.Substring( i0.offset, i0.len )).ToArray() );
		}
		return	null;
	}

	public ParameterTable.IArray<string>	getSpParts( uint key )
	{
		int i = -1; if( keySlot_.TryGetValue ( key, out i ) )
		{
			return	new ParameterTable.CSharpArray<string>( data_[ i ].spParts.Select( i0 =>  strBuffer_.Substring( i0.offset, i0.len )).ToArray() );
		}
		return	null;
	}

}
