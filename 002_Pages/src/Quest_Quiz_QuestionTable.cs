/*
 * Stores quiz questions as serialized rows whose text is kept as offset/length pairs in
 * strBuffer_. OnEnable maps the CRC32 of each row id to its row index in keySlot_. Each getter
 * takes that hash, finds the row and returns one field. The correct and incorrect answer texts are
 * string arrays that are rebuilt into new arrays on each call.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// クイズクエストの出題テーブル
/// </summary>
public class Quest_Quiz_QuestionTable : ScriptableTableBase
{
	/// <summary>
	/// アセットのデータと初期化データの紐付き用
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		/// <summary>
		/// genreType and difficulty are plain numbers, and no range is checked when they are read.
		/// </summary>
		public uint genreType;
		public uint difficulty;
		public StringType sentence;
		public StringArray successes;
		public StringArray failures;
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
			// A repeated id hash makes Dictionary.Add throw, which ends the build partway through.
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
	/// クエスト問題種別ID
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getGenreType(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].genreType;
		}
		return 0;
	}
	
	/// <summary>
	/// 難易度
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getDifficulty(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// 0 is returned both for a miss and for a stored difficulty of 0.
			return data_[i].difficulty;
		}
		return 0;
	}
	
	/// <summary>
	/// 問題文
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getSentence(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].sentence;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// 正解の表示テキスト.
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public ParameterTable.IArray<string> getSuccesses(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// Each element of successes is an offset/len pair resolved against strBuffer_, so a
			// row with three entries yields a new three-string array on every call.
			return new ParameterTable.CSharpArray<string>(data_[i].successes.Select(s=> strBuffer_.Substring(s.offset, s.len)).ToArray());
		}
		return null;
	}
	
	/// <summary>
	/// 不正解の表示テキスト
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public ParameterTable.IArray<string> getFailures(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// These are resolved the same way as getSuccesses but kept as a separate list.
			return new ParameterTable.CSharpArray<string>(data_[i].failures.Select(s=> strBuffer_.Substring(s.offset, s.len)).ToArray());
		}
		return null;
	}
	
}
