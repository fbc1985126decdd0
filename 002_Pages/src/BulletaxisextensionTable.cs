using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ScriptableTable
/// </summary>
public class BulletaxisextensionTable : ScriptableTableBase
{

	/// <summary>
	/// One bullet path row keyed by a string id. There are always twelve position/rotation pairs,
	/// and nothing here ties nodeCount to how many of them hold data.
	/// </summary>
	[System.Serializable]
	struct Data
	{
		public ScriptableTableBase.StringType id;
		public uint nodeCount;
		public ScriptableTableBase.FloatArray pos01;
		public ScriptableTableBase.FloatArray rot01;
		public ScriptableTableBase.FloatArray pos02;
		public ScriptableTableBase.FloatArray rot02;
		public ScriptableTableBase.FloatArray pos03;
		public ScriptableTableBase.FloatArray rot03;
		public ScriptableTableBase.FloatArray pos04;
		public ScriptableTableBase.FloatArray rot04;
		public ScriptableTableBase.FloatArray pos05;
		public ScriptableTableBase.FloatArray rot05;
		public ScriptableTableBase.FloatArray pos06;
		public ScriptableTableBase.FloatArray rot06;
		public ScriptableTableBase.FloatArray pos07;
		public ScriptableTableBase.FloatArray rot07;
		public ScriptableTableBase.FloatArray pos08;
		public ScriptableTableBase.FloatArray rot08;
		public ScriptableTableBase.FloatArray pos09;
		public ScriptableTableBase.FloatArray rot09;
		public ScriptableTableBase.FloatArray pos10;
		public ScriptableTableBase.FloatArray rot10;
		public ScriptableTableBase.FloatArray pos11;
		public ScriptableTableBase.FloatArray rot11;
		public ScriptableTableBase.FloatArray pos12;
		public ScriptableTableBase.FloatArray rot12;
	}

	[SerializeField]
	Data[] data_;

	/// <summary>
	/// String ids are cut from strBuffer_. Keys keeps data_ order.
	/// </summary>
	public override string[] Keys {
		get {
			string[] keys = new string[Count];
			for (int i = 0; i < data_.Length; ++i) {
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}

	public override int Count{
		get {
			return data_.Length;
		}
	}

	/// <summary>
	/// Builds the index from the CRC32 of each id's text. It does nothing when there are no rows.
	/// </summary>
	void OnEnable()
	{
		if (data_ == null || data_.Length == 0) {
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i)
		{
			// The hash is taken over the exact substring, so keys are case and whitespace
			// sensitive.
			uint key = PMath.CRC32.compute (strBuffer_.Substring(data_[i].id.offset, data_[i].id.len));
			// Two rows with the same id, or ids whose CRC32 collides, make Add throw and leave the
			// index incomplete.
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Getter function for Id column.
	/// </summary>
	public string getId( uint key )
	{
		int slot = -1;
		// An unknown key returns null. The numeric getters instead return 0, which cannot be told
		// apart from real data.
		if( keySlot_.TryGetValue( key, out slot ) ) {
			StringType index = data_[slot].id;
			return strBuffer_.Substring(index.offset,index.len);
		}
		return null;
	}

	/// <summary>
	/// Getter function for Node Count column.
	/// </summary>
	public uint getNodeCount( uint key )
	{
		// An unknown key returns 0, the same as a row with no nodes.
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].nodeCount;
		}
		return (uint)default;
	}

	/// <summary>
	/// Getter function for Position 01 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos01( uint key )
	{
		// Each getPosNN/getRotNN returns null for an unknown key. Check for null before reading
		// elements.
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos01;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 01 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot01( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot01;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Position 02 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos02( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos02;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 02 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot02( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot02;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Position 03 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos03( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos03;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 03 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot03( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot03;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Position 04 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos04( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos04;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 04 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot04( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot04;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Position 05 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos05( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos05;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 05 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot05( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot05;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Position 06 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos06( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos06;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 06 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot06( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot06;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Position 07 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos07( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos07;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 07 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot07( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot07;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Position 08 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos08( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos08;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 08 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot08( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot08;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Position 09 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos09( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos09;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 09 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot09( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot09;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Position 10 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos10( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos10;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 10 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot10( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot10;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Position 11 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos11( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos11;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 11 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot11( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot11;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Position 12 column.
	/// </summary>
	public ParameterTable.IArray<float> getPos12( uint key )
	{
		// Twelve is the fixed maximum number of slots. Adding a thirteenth would need a new field
		// and a new getter.
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].pos12;
		}
		return null;
	}

	/// <summary>
	/// Getter function for Rotate 12 column.
	/// </summary>
	public ParameterTable.IArray<float> getRot12( uint key )
	{
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[slot].rot12;
		}
		return null;
	}
}
