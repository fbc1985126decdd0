/*
 * Holds quiz recipe rows, each giving a genre, a difficulty range, a question count, a life count,
 * a time limit, a message sheet id and answer options. Rows are serialized with their text stored
 * as offset/length pairs into strBuffer_. OnEnable indexes the rows by the CRC32 of their id in
 * keySlot_. Each getter takes that hash and returns one field, or a zero-like default when no row
 * matches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// クイズテーブル
/// </summary>
public class Quest_Quiz_RecipeTable : ScriptableTableBase
{
	/// <summary>
	/// アセットのデータと初期化データの紐付き用
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public uint questType;
		public uint sectionId;
		public uint genreType;
		/// <summary>
		/// difficultyMin and difficultyMax are independent fields; each getter returns its own
		/// value, and no ordering check is made between the two.
		/// </summary>
		public uint difficultyMin;
		public uint difficultyMax;
		public ushort questionsCount;
		public ushort life;
		public ushort timelimitSeconds;
		public StringType msgSheetId;
		/// <summary>
		/// answerShuffle is stored as a bool, so the 1 and 0 in the getter's comment correspond to
		/// true and false here.
		/// </summary>
		public bool answerShuffle;
		/// <summary>
		/// AnswerNumber is a signed short, so the getter returns a negative value if the table
		/// holds one.
		/// </summary>
		public short AnswerNumber;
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
			// A repeated id hash makes Dictionary.Add throw, which leaves the index holding only
			// the earlier rows.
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
	/// クエスト種別
	///
	/// 1      一般
	/// 100  期間限定
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getQuestType(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// A miss returns 0, which is neither of the listed quest type values 1 and 100, so 0
			// can be read as "no row".
			return data_[i].questType;
		}
		return 0;
	}
	
	/// <summary>
	/// 章のsectionID
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getSectionId(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].sectionId;
		}
		return 0;
	}
	
	/// <summary>
	/// 問題種別ID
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
	/// 難易度の最小値
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getDifficultyMin(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].difficultyMin;
		}
		return 0;
	}
	
	/// <summary>
	/// 難易度の最大値
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getDifficultyMax(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].difficultyMax;
		}
		return 0;
	}
	
	/// <summary>
	/// 問題数
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public ushort getQuestionsCount(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].questionsCount;
		}
		return 0;
	}
	
	/// <summary>
	/// クイズのライフ数
	/// 
	/// ミニゲーム関連はFeatureToggleが優先されるのでQuestInfoを用いる値を使うようにしています
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public ushort getLife(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// This returns the raw table value with no adjustment.
			return data_[i].life;
		}
		return 0;
	}
	
	/// <summary>
	/// クイズのタイムリミット
	///
	/// ミニゲーム関連はFeatureToggleが優先されるのでQuestInfoを用いる値を使うようにしています
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public ushort getTimelimitSeconds(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// The value is an unsigned 16-bit number of seconds, so it is at most 65535; a miss
			// returns 0.
			return data_[i].timelimitSeconds;
		}
		return 0;
	}
	
	/// <summary>
	/// メッセージシート ID
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getMsgSheetId(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].msgSheetId;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// 正解選択肢のシャッフルフラグ 1: シャッフルする、 0: シャッフルしない
	/// </summary>
	/// <returns>取得できなかったときはfalse</returns>
	public bool getAnswerShuffle(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// A miss gives false, the same result as a row that does not shuffle.
			return data_[i].answerShuffle;
		}
		return false;
	}
	
	/// <summary>
	/// 選択肢を表示する個数
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public short getAnswerNumber(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].AnswerNumber;
		}
		return 0;
	}
	
}
