/*
 * Maps link ids to numeric link targets: one shared target plus separate Android and iPhone
 * targets. OnEnable indexes the rows into keySlot_ by the CRC32 of their id text. Each getter
 * takes that hash and returns one number. No choice between the shared and per-platform values is
 * made here, so callers read whichever they need.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 各プラットホーム共通
/// リンクIDマスタ
/// アプリのいろいろなところから
/// ストアのレビューやスレッドに飛ばせるようにする機能に使います。
/// </summary>
public class ReviewTable : ScriptableTableBase
{
	/// <summary>
	/// アセットのデータと初期化データの紐付き用
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		/// <summary>
		/// Targets are unsigned numbers, so the 0 returned on a miss cannot be told apart from a
		/// stored 0.
		/// </summary>
		public uint targetId;
		public uint targetIdAndroid;
		public uint targetIdIPhone;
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
			// A repeated id hash makes Dictionary.Add throw.
			keySlot_.Add(hash, i);
		}
		this.hideFlags = HideFlags.NotEditable;
	}
	
	/// <summary>
	/// IDのgetter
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
	/// 共通のリンク先
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getTargetId(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].targetId;
		}
		return 0;
	}
	
	/// <summary>
	/// Androidのリンク先
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getTargetIdAndroid(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// The value is returned as stored, with no fallback to targetId when it is 0.
			return data_[i].targetIdAndroid;
		}
		return 0;
	}
	
	/// <summary>
	/// iPhoneのリンク先
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getTargetIdIPhone(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].targetIdIPhone;
		}
		return 0;
	}
	
}
