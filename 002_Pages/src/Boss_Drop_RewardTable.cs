/*
 * Looks up boss drop reward rows by the CRC32 hash of each row's float id written as text.
 * OnEnable builds the hash-to-row map that every getter depends on. Scalar columns come straight
 * from the row. String and string-list columns are cut out of the shared strBuffer_ by offset and
 * length. An unknown key yields 0 or null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ScriptableTable
/// </summary>
public class Boss_Drop_RewardTable : ScriptableTableBase
{

	[System.Serializable]
	struct Data
	{
		public float id;
		public ScriptableTableBase.StringType enemyId;
		public float level;
		public ScriptableTableBase.StringArray catalogIds;
		public ScriptableTableBase.FloatArray counts;
		public ScriptableTableBase.FloatArray ratios;
		public ScriptableTableBase.StringArray groups;
	}

	[SerializeField]
	Data[] data_;

	public override string[] Keys {
		get {
			string[] keys = new string[Count];
			for (int i = 0; i < data_.Length; ++i) {
				keys[i] = data_[i].id.ToString();
			}
			return keys;
		}
	}

	public override int Count{
		get {
			return data_.Length;
		}
	}

	void OnEnable()
	{
		// An unassigned or empty table skips building keySlot_ here and leaves that field as the
		// base class holds it.
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i)
		{
			uint key = PMath.CRC32.compute (data_ [i].id.ToString());
			// If two rows' id text gives the same hash, Add throws and the map build stops
			// partway.
			keySlot_.Add(key, i);
		}
		// Marks the asset read-only in the Unity inspector once the map is built.
		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Getter function for Id column.
	/// </summary>
	public float getId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].id;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for EnemyId column.
	/// </summary>
	public string getEnemyId( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].enemyId;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for Level column.
	/// </summary>
	public float getLevel( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].level;
		}
		return (float)default;
	}

	/// <summary>
	/// Getter function for CatalogID column.
	/// </summary>
	public ParameterTable.IArray<string> getCatalogIds( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// Each call builds a new string array by cutting every entry out of strBuffer_, so a
			// row with two catalog entries yields a fresh two-element array each time.
			return new ParameterTable.CSharpArray<string>( data_[slot].catalogIds.Select( i => strBuffer_.Substring( i.offset, i.len )).ToArray() );
		}
		return null;
	}

	/// <summary>
	/// Getter function for Count column.
	/// </summary>
	public ParameterTable.IArray<float> getCounts( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].counts;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Ratio column.
	/// </summary>
	public ParameterTable.IArray<float> getRatios( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].ratios;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Group column.
	/// </summary>
	public ParameterTable.IArray<string> getGroups( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			// Uses the same per-call extraction from strBuffer_ as getCatalogIds.
			return new ParameterTable.CSharpArray<string>( data_[slot].groups.Select( i => strBuffer_.Substring( i.offset, i.len )).ToArray() );
		}
		return null;
	}
}
