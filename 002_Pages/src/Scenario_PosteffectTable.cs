/*
 * Holds post-effect settings for each scenario id: a LUT texture name, bloom values, a vignetting
 * value, a motion blur amount and two text parameters. OnEnable indexes the rows by the CRC32 of
 * their id in keySlot_. Each getter takes that hash, finds the row, and either returns one float
 * or slices one string out of strBuffer_. A missing key returns 0f for every float, so reading an
 * unknown key gives all-zero settings.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scenario Posteffect Table
/// </summary>
public class Scenario_PosteffectTable : ScriptableTableBase
{
	/// <summary>
	/// アセットのデータと初期化データの紐付き用
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public StringType postExLUTTex;
		/// <summary>
		/// The five float fields are returned as stored with no clamping.
		/// </summary>
		public float bloomThreshold;
		public float bloomIntensity;
		public float bloomBlurSize;
		public float vacaVignetting;
		public float motionBlurAmount;
		/// <summary>
		/// distortionParam and feedbackBlurParam are single strings, and any parsing into numbers
		/// is left to callers.
		/// </summary>
		public StringType distortionParam;
		public StringType feedbackBlurParam;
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
			// Duplicate or colliding id hashes make Dictionary.Add throw here.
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
	/// ポストエフェクトで使用する色補正用LUTテクスチャ名
	/// (現在は楽ロボンのみ)
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getPostExLUTTex(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].postExLUTTex;
			// An empty LUT name comes back as "", while null means no row matched.
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// ブルームされるデモ表示の閾値
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public float getBloomThreshold(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].bloomThreshold;
		}
		return 0f;
	}
	
	/// <summary>
	/// ブルーム強度
	/// デモの強さ
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public float getBloomIntensity(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].bloomIntensity;
		}
		return 0f;
	}
	
	/// <summary>
	/// ブルームのブラしパラメータ
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public float getBloomBlurSize(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].bloomBlurSize;
		}
		return 0f;
	}
	
	/// <summary>
	/// バカ用ビネッティング（楽ロボンで使用）
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public float getVacaVignetting(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			return data_[i].vacaVignetting;
		}
		return 0f;
	}
	
	/// <summary>
	/// モーションブラー強度
	/// (0〜1で動的に変更することを想定)
	/// </summary>
	/// <returns>取得できなかったときは0</returns>
	public float getMotionBlurAmount(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			// The value is not clamped to 0..1, so a stored 1.5 is returned as 1.5.
			return data_[i].motionBlurAmount;
		}
		return 0f;
	}
	
	/// <summary>
	/// 画面のゆがみのパラメータ
	/// (現在は楽ロボンのみ)
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getDistortionParam(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].distortionParam;
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
	/// <summary>
	/// フィードバックブラーShader用のパラメータ
	/// </summary>
	/// <returns>取得できなかったときはnull</returns>
	public string getFeedbackBlurParam(uint key)
	{
		int i = -1;
		if(keySlot_.TryGetValue(key, out i)){
			StringType s = data_[i].feedbackBlurParam;
			// The raw text is returned on each call, and no parsed values are cached.
			return strBuffer_.Substring(s.offset, s.len);
		}
		return null;
	}
	
}
