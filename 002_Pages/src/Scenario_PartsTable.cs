using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scenario Parts Table
/// </summary>
public class Scenario_PartsTable : ScriptableTableBase
{
	/// <summary>
	/// アセットのデータと初期化データの紐付き用
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		/// <summary>
		/// Each row maps an id, found through its CRC32, to a prefab name.
		/// </summary>
		public StringType id;
		public StringType prefab;
	}
	
	/// <summary>
	/// テーブル (Editorで作成・編集した内容のセット)
	/// </summary>
	[SerializeField]
	private Data[] data_;
	
	/// <summary>
	/// Key (string) の一覧
	/// </summary>
	public override string[] Keys
	{
		get{
			string[] keys = new string[Count];
			for(int i=0;i<data_.Length;i++){
				keys[i]= strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}
	
	/// <summary>
	/// データ数
	/// </summary>
	public override int Count
	{
		get{ return data_.Length; }
	}

	/// <summary>
	/// 初期化して使えるようにする
	/// </summary>
	void OnEnable()
	{
		// If there are no rows, nothing is indexed and the NotEditable flag is not set.
		if( data_==null || data_.Length==0 ){
			return;
		}
		keySlot_ = new Dictionary<uint, int>();
		for(int i=0;i<data_.Length;i++){
			uint hash = PMath.CRC32.compute(
				strBuffer_.Substring(data_[i].id.offset,data_[i].id.len) );
			// Add throws on a checksum that is already in the map.
			keySlot_.Add(hash, i);
		}
		this.hideFlags = HideFlags.NotEditable;
	}
	
	/// <summary>
	/// ID
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getId(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].id;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// Prefab名
	/// (拡張子、Assetsのパスなしのファイル名)
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getPrefab(uint key)
	{
		int i = -1;
		// An unknown key gives null. An existing row may still give an empty string.
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].prefab;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
}
