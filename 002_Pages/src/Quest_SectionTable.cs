/*
 * Holds quest section rows: display order, names and descriptions, the normal, hard and scenario
 * quest ids, the script ids used before and after, and part and chapter ids. Rows are serialized
 * with every text field stored as an offset/length pair into strBuffer_. OnEnable indexes the rows
 * by the CRC32 of their id in keySlot_. Getters take that hash and either return a number or slice
 * a new string from the buffer; a missing key yields null, 0 or 0f.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// quest sectionマスタ
/// </summary>
public class Quest_SectionTable : ScriptableTableBase
{
	/// <summary>
	/// アセットのデータと初期化データの紐付き用
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		/// <summary>
		/// sortPriority is a float, so a fractional value can place a section between two others.
		/// No sorting happens in this class.
		/// </summary>
		public float sortPriority;
		/// <summary>
		/// titleIndex is a byte, which limits it to 0 through 255.
		/// </summary>
		public byte titleIndex;
		public StringType name;
		public StringType desc;
		/// <summary>
		/// normal, hard and scenario hold quest id text and are resolved through strBuffer_ in the
		/// same way as id.
		/// </summary>
		public StringType normal;
		public StringType hard;
		public StringType scenario;
		/// <summary>
		/// nextOpen is returned as the raw float with no conversion.
		/// </summary>
		public float nextOpen;
		public StringType beforeScriptId;
		public StringType afterScriptId;
		public uint tips;
		public uint partId;
		public uint chapterId;
		public StringType banner;
		public StringType titleStr;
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
			// Duplicate ids, or ids whose CRC32 values collide, make Dictionary.Add throw during
			// this loop.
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
	/// クエストの並び順を決める
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public float getSortPriority(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// A miss returns 0f, which sorts the same as a row stored with priority 0.
			return data_[i].sortPriority;
		}
		return 0f;
	}
	
	/// <summary>
	/// 回収率クエストの難易度の、章ごとの背景画像をアトラスで持っているので、
	/// それによって背景画像を切り替える用の識別子
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public byte getTitleIndex(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// A miss returns 0, the same value as the first index, so an unknown key selects index
			// 0.
			return data_[i].titleIndex;
		}
		return 0;
	}
	
	/// <summary>
	/// 名前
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
	/// 説明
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
	/// ノーマルクエストID
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getNormal(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].normal;
			// Each quest-id getter returns a separate Substring. A len of 0 gives an empty string,
			// which is different from the null returned on a miss.
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// ハードクエストID
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getHard(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].hard;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// シナリオクエストID
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getScenario(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].scenario;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// クエストが開放されるまでの時間
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public float getNextOpen(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].nextOpen;
		}
		return 0f;
	}
	
	/// <summary>
	/// 事前スクリプトID
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getBeforeScriptId(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// The script id text is sliced from strBuffer_, so an empty slot yields "" rather than
			// null.
			StringType s = data_[i].beforeScriptId;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// 事後スクリプトID
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getAfterScriptId(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].afterScriptId;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// T.I.Pスプレッドシートのレコード
	/// ※ブラウザで参照するhtmlのURLのGIDの数値
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getTips(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// tips is returned as the stored number, with no lookup or conversion.
			return data_[i].tips;
		}
		return 0;
	}
	
	/// <summary>
	/// パートID
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getPartId(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].partId;
		}
		return 0;
	}
	
	/// <summary>
	/// チャプターID
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public uint getChapterId(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// partId and chapterId are separate numbers, and no relation between them is checked
			// here.
			return data_[i].chapterId;
		}
		return 0;
	}
	
	/// <summary>
	/// Loginボーナスバナー名
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getBanner(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].banner;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// Loginボーナス シナリオタイトル
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getTitleStr(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// This is resolved like the other text fields, and a new string is made on each call.
			StringType s = data_[i].titleStr;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
}
