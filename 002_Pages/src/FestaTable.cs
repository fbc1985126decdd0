/*
 * Holds per-festa data: a name, several banner strings, bgm, script and prologue script names, a
 * body prefab, two flags and a float mode. Rows are looked up by the CRC32 hash of their id text.
 * OnEnable builds keySlot_ from hash to row index and locks the asset. Each getter resolves the
 * hash to a row and slices text fields out of strBuffer_ by offset and length. Misses give null
 * for strings, false for flags and 0 for mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class FestaTable : ScriptableTableBase {
	/// <summary>
	/// Key order follows data_, and the strings are cut fresh from strBuffer_ on each read.
	/// </summary>
	public override string[]	Keys	{ get { var a = new string[Count]; for( int i = 0; i < data_.Length; ++i ) { a[ i ] = strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ); } return a; } }
	public override int			Count	{ get { return data_.Length; } }

	private void OnEnable() {
		// Skips indexing for a null or empty array, so lookups then depend on keySlot_ as the base
		// class left it.
		if( data_ == null || data_.Length == 0 ) { return; }

		keySlot_ = new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i ) {
			uint key = PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ), uint.MaxValue );
			// A duplicate id throws here from Dictionary.Add, leaving later rows unindexed and the
			// asset editable.
			keySlot_.Add( key, i );
		}
		hideFlags = HideFlags.NotEditable;
	}

	public string getId( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].id;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getName( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].name;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	/// <summary>
	/// The banner getters differ only in which StringType they read; a zero-length entry yields an
	/// empty string rather than null, so only null signals an unknown key.
	/// </summary>
	public string getStoryBanner( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].storyBanner;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getMainFroBanner( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].mainFroBanner;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getHomeBanner( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].homeBanner;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getTopBanner( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].topBanner;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getBgm( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].bgm;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getScriptName( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].scriptName;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getPrologueScriptName( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].prologueScriptName;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public bool getShowShopButton( uint key ) {
		int slot = -1;
		// Short-circuit evaluation keeps data_ from being indexed on a miss, so an unknown festa
		// reads as not showing the shop button.
		return keySlot_.TryGetValue( key, out slot ) && data_[ slot ].showShopButton;
	}
	public bool getEnableFestaReward( uint key ) {
		int slot = -1;
		return keySlot_.TryGetValue( key, out slot ) && data_[ slot ].enableFestaReward;
	}
	public string getBodyPrefab( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].bodyPrefab;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	/// <summary>
	/// mode is stored as a float; 0 is returned both for a miss and for a stored 0.
	/// </summary>
	public float getMode( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].mode;
		}
		return 0;
	}

	[System.Serializable]
	private struct Data {
		public StringType	id;
		public StringType	name;
		public StringType	storyBanner;
		public StringType	mainFroBanner;
		public StringType	homeBanner;
		public StringType	topBanner;
		public StringType	bgm;
		public StringType	scriptName;
		public StringType	prologueScriptName;
		public bool			showShopButton;
		public bool			enableFestaReward;
		public StringType	bodyPrefab;
		public float		mode;
	}
	[SerializeField]
	private Data[]	data_;
}
