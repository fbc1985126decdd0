/*
 * Maps scenario image ids to a background texture name and a fade id. OnEnable indexes the rows in
 * keySlot_ by the CRC32 of their id text. Getters take that hash, find the row, and either slice
 * the texture name from strBuffer_ or return the fade id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scenario Image Table
/// </summary>
public class Scenario_ImageTable : ScriptableTableBase
{
	/// <summary>
	/// アセットのデータと初期化データの紐付き用
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public StringType textureName;
		/// <summary>
		/// ufadeId is a plain number, so a miss returns 0 just like a stored 0.
		/// </summary>
		public uint ufadeId;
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
		if( data_==null || data_.Length==0 ){
			return;
		}
		keySlot_ = new Dictionary<uint, int>();
		for(int i=0;i<data_.Length;i++){
			uint hash = PMath.CRC32.compute(
				strBuffer_.Substring(data_[i].id.offset,data_[i].id.len) );
			// Each id must hash to a unique value, or Dictionary.Add throws.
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
	/// 表示する背景テクスチャ名
	/// (拡張子、Assetsのパスなしのファイル名)
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getTextureName(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// Only the name is returned, and loading the texture is left to the caller.
			StringType s = data_[i].textureName;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// フェードID
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getUfadeId(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].ufadeId;
		}
		return 0;
	}
	
}
