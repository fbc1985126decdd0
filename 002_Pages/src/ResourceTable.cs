/*
 * Holds resource rows, each carrying an id, a name, a description and a short description, all
 * stored as offset/length pairs into strBuffer_. OnEnable hashes every id with CRC32 and records
 * the row index in keySlot_. The four getters use that hash to find a row and slice its text out
 * of the buffer. A key with no row returns null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リソースIDマスタ : インゲームで利用されるリソースカタログの概要と数の上限値
///
/// リソースカタログの名称・説明文などをまとめたマスタです。
///
/// リソースの名称や説明文が変わった際などには、このテーブルの更新と
/// バージョンアップが必要となります。
/// </summary>
public class ResourceTable : ScriptableTableBase
{
	/// <summary>
	/// アセットのデータと初期化データの紐付き用
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		/// <summary>
		/// name, desc and shortDesc are independent slices, and shortDesc is not derived from desc.
		/// </summary>
		public StringType name;
		public StringType desc;
		public StringType shortDesc;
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
			// This throws on a repeated id hash, so each id must be unique within the table.
			keySlot_.Add(hash, i);
		}
		this.hideFlags = HideFlags.NotEditable;
	}
	
	/// <summary>
	/// idのgetter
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
	/// 名称
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getName(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].name;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// 説明文
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getDesc(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].desc;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// 省略説明文
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getShortDesc(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// An empty shortDesc comes back as an empty string, not null; null means only that no
			// row matched.
			StringType s = data_[i].shortDesc;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
}
