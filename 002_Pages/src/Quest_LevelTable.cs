/*
 * Holds quest rows for each difficulty in a serialized array of Data records, where each text
 * field is an offset and a length into the shared string strBuffer_. OnEnable builds keySlot_,
 * which maps the CRC32 of each row's id text to that row's index. Every getter takes that hash as
 * its key, looks up the index and reads one field of that row. String fields are sliced out of
 * strBuffer_ on each call, and string arrays are rebuilt into new arrays on each call. A key with
 * no row returns null, 0 or 0f instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// クエストのサーバ側 難易度別マスタ
/// </summary>
public class Quest_LevelTable : ScriptableTableBase
{
	/// <summary>
	/// アセットのデータと初期化データの紐付き用
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		/// <summary>
		/// Text fields such as id store a position in strBuffer_ rather than characters; for
		/// example, offset 120 with len 6 resolves to the six characters starting at index 120.
		/// </summary>
		public StringType id;
		public float clearCount;
		public StringType questId;
		public uint stageMission1;
		public uint stageMission2;
		public uint stageMission3;
		public UIntArray firstRewardCatalogIds;
		public UIntArray firstRewardCounts;
		public short supportType;
		public ushort recomLv;
		/// <summary>
		/// Each element of a StringArray is itself an offset/len pair, and getCommonDropCatalogIds
		/// and getCommonDropGroups resolve the elements one by one.
		/// </summary>
		public StringArray commonDropCatalogIds;
		/// <summary>
		/// commonDropCounts and commonDropRatios are stored apart from commonDropCatalogIds, and
		/// each getter returns its array on its own. Pairing them by index relies on the table data
		/// giving them equal lengths.
		/// </summary>
		public FloatArray commonDropCounts;
		public FloatArray commonDropRatios;
		public StringArray commonDropGroups;
		public StringType dropReward;
		public StringType stageReward;
		public UIntArray completeRewardCatalogIds;
		public UIntArray completeRewardCounts;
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
			// The array is sized by Count, which is data_.Length, so keys[i] lines up with row i
			// and with the index that keySlot_ stores for that row.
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
		// With no rows the index is not built and hideFlags is left unchanged; every getter below
		// reads keySlot_, which is only filled past this point.
		if( data_==null || data_.Length==0 ){
			return;
		}
		keySlot_ = new Dictionary<uint, int>();
		for(int i=0;i<data_.Length;i++){
			// The key is the CRC32 of the id text, so a caller must pass PMath.CRC32.compute of
			// the same id string to every getter.
			uint hash = PMath.CRC32.compute(
				strBuffer_.Substring(data_[i].id.offset,data_[i].id.len) );
			// Dictionary.Add throws ArgumentException on a repeated hash, so two rows with the
			// same id, or ids whose CRC32 values collide, stop the build at that row.
			keySlot_.Add(hash, i);
		}
		// This is set only after the whole index is built, and it marks the asset as not editable
		// in the Unity editor.
		this.hideFlags = HideFlags.NotEditable;
	}
	
	/// <summary>
	/// idのgetter
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getId(uint key)
	{
		int i = -1;
		// On a hit, TryGetValue writes the row index into i, and on a miss it writes 0. The
		// starting -1 is therefore overwritten, and i is read only inside the hit branch.
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].id;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// clear_countのgetter
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public float getClearCount(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// A miss returns 0f, which is the same value as a row whose clearCount is stored as 0,
			// so the value alone cannot tell the two apart.
			return data_[i].clearCount;
		}
		return 0f;
	}
	
	/// <summary>
	/// quest_idのgetter
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getQuestId(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].questId;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// ステージミッション1のid
	/// クエスト難易度マスタの「ミッション内容」文字列を解決するのに使われる。
	///
	/// <表示例>
	/// 過去の戦績が影響。下記のような内容
	/// 前回の「500」よりも多いコインを獲得しよう
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getStageMission1(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// The mission id is returned as stored; 0 also comes back when key has no row.
			return data_[i].stageMission1;
		}
		return 0;
	}
	
	/// <summary>
	/// ステージミッション2のid
	/// クエスト難易度マスタの「ミッション内容」文字列を解決するのに使われる。
	///
	/// <表示例>
	/// 過去の戦績が影響。下記のような内容
	/// これまでの最高得点「500万点」に迫ろう！
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getStageMission2(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].stageMission2;
		}
		return 0;
	}
	
	/// <summary>
	/// ステージミッション3のid
	/// クエスト難易度マスタの「ミッション内容」文字列を解決するのに使われる。
	///
	/// <表示例>
	/// 過去の戦績が影響。下記のような内容
	/// いつもパートナーに助けられてきた。今日はしっかり助けよう
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getStageMission3(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].stageMission3;
		}
		return 0;
	}
	
	/// <summary>
	/// クリア時一度だけ発生する報酬のカタログID
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public ParameterTable.IArray<uint> getFirstRewardCatalogIds(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// Catalog ids and their counts are kept as two separate arrays, and
			// getFirstRewardCounts reads the other one with the same key.
			return data_[i].firstRewardCatalogIds;
		}
		return null;
	}
	
	/// <summary>
	/// クリア時一度だけ発生する報酬の数値
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public ParameterTable.IArray<uint> getFirstRewardCounts(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].firstRewardCounts;
		}
		return null;
	}
	
	/// <summary>
	/// サポート種別
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public short getSupportType(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].supportType;
		}
		return 0;
	}
	
	/// <summary>
	/// 推奨レベル 0なら記載しない。
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public ushort getRecomLv(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// A miss also yields 0, which is the value the rule above treats as "do not display",
			// so an unknown key shows no recommended level.
			return data_[i].recomLv;
		}
		return 0;
	}
	
	/// <summary>
	/// 通常ドロップアイテム
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public ParameterTable.IArray<string> getCommonDropCatalogIds(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// A new string array is built on every call with one Substring per element. For
			// example, entries (0,3) and (3,5) become the 3-character slice at 0 and the
			// 5-character slice at 3, wrapped in a CSharpArray.
			return new ParameterTable.CSharpArray<string>(data_[i].commonDropCatalogIds.Select(s=> strBuffer_.Substring(s.offset, s.len)).ToArray());
		}
		return null;
	}
	
	/// <summary>
	/// 通常ドロップアイテム
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public ParameterTable.IArray<float> getCommonDropCounts(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].commonDropCounts;
		}
		return null;
	}
	
	/// <summary>
	/// 通常ドロップ抽選確率
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public ParameterTable.IArray<float> getCommonDropRatios(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].commonDropRatios;
		}
		return null;
	}
	
	/// <summary>
	/// 通常ドロップグループ
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public ParameterTable.IArray<string> getCommonDropGroups(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// This is resolved the same way as getCommonDropCatalogIds and also produces a fresh
			// array on each call.
			return new ParameterTable.CSharpArray<string>(data_[i].commonDropGroups.Select(s=> strBuffer_.Substring(s.offset, s.len)).ToArray());
		}
		return null;
	}
	
	/// <summary>
	/// ドロップ報酬リスト
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getDropReward(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// dropReward is returned as one string, and no splitting is done here.
			StringType s = data_[i].dropReward;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// ステージリスト
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getStageReward(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].stageReward;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// クエスト完了報酬のカタログID
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public ParameterTable.IArray<uint> getCompleteRewardCatalogIds(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// The stored completion catalog ids are returned for the row; their counts come from
			// getCompleteRewardCounts with the same key.
			return data_[i].completeRewardCatalogIds;
		}
		return null;
	}
	
	/// <summary>
	/// クエスト完了報酬
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public ParameterTable.IArray<uint> getCompleteRewardCounts(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].completeRewardCounts;
		}
		return null;
	}
	
}
