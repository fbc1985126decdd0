/*
 * Holds attack-pattern rows that Unity deserializes into data_, and serves each column through a
 * lookup by a uint key. Text columns are stored as StringType offset and length pairs into the
 * shared strBuffer_, and getters cut the text out with Substring on every call. OnEnable must run
 * before any getter, since it fills keySlot_, which maps the CRC32 of each row's id text to that
 * row's index in data_. Every getter resolves the key through keySlot_ and returns the matching
 * row's field, or null or zero when no row has that key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 219

/// <summary>
/// 攻撃系の差し込みパターンのデータテーブル
/// </summary>
public class CombopatternTable : ScriptableTableBase {

	/// <summary>
	/// Rows in serialized order; keySlot_ holds positions in this array, so the map only matches
	/// the array OnEnable last indexed.
	/// </summary>
	[SerializeField]
	private Data[] data_;

	public CombopatternTable() {
	}

	/// <summary>
	/// Builds a new array of every id text in row order on each read, so result[i] belongs to
	/// data_[i]; for example, with strBuffer_ "atk01atk02" and ids at (0,5) and (5,5), Keys gives
	/// "atk01" and "atk02".
	/// </summary>
	public override string[] Keys {
		get {
			String[] keys = new string[Count];
			for (int i = 0; i < data_.Length; i++) {
				keys[i] = strBuffer_.Substring (data_ [i].id.offset, data_ [i].id.len);
			}
			return keys;
		}
	}

	/// <summary>
	/// Counts every serialized row, including any whose id text is empty.
	/// </summary>
	public override int Count {
		get {
			return data_.Length;
		}
	}

	/// <summary>
	/// One table row; Unity matches stored values to these fields by name, so renaming a field
	/// loses its serialized data.
	/// </summary>
	[System.Serializable]
	private struct Data {

		/// <summary>
		/// Offset and length of the row's id inside strBuffer_; the CRC32 of that text is the key
		/// every getter takes.
		/// </summary>
		public StringType id;
		public StringType comboId;
		public float commandId;
		public int commandType;
		public float commandMax;
		public StringType motionId;
		/// <summary>
		/// A byte, so the stored value can only be 0 through 255.
		/// </summary>
		public byte varId;
		public float step;
		public float stamina;
		/// <summary>
		/// getEnableInput returns this stored array through ParameterTable.IArray&lt;float&gt;, the
		/// same way the other FloatArray columns below are returned.
		/// </summary>
		public FloatArray enableInput;
		public float attackRange;
		public float notApproachRange;
		public float stopRange;
		public float exitTimeRatio;
		public float skipDashState;
		public float startChaseAnimRatio;
		public float chaseType;
		public float easeType;
		public float chaseDist;
		public float chaseSpeed;
		public float chaseRatio;
		public float skillStart;
		public float skillEnd;
		public StringType skillId;
		public FloatArray attackCamera;
		public FloatArray justAttack;
		public FloatArray justStep;
		public FloatArray counterParams;
		public StringType triggerSetId;
		public int extendCommandId;
		public FloatArray extra;
	}

	/// <summary>
	/// Unity message run when the object is enabled; it indexes rows by the CRC32 of their id text.
	/// </summary>
	private void OnEnable() {
		// With no rows it returns before keySlot_ is assigned, so keySlot_ keeps its prior value
		// and hideFlags stay untouched.
		if (data_ == null || data_.Length == 0) {
			return;
		}

		// A new dictionary replaces any earlier map, so running OnEnable again leaves no stale row
		// indices.
		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++) {
			// Callers must hash an id with PMath.CRC32.compute and the same UInt32.MaxValue
			// argument to get a key that matches; any other key finds no row.
			uint key = PMath.CRC32.compute (strBuffer_.Substring (data_ [i].id.offset, data_ [i].id.len), UInt32.MaxValue);
			// Dictionary.Add throws ArgumentException on a repeated key, so two rows with the same
			// id text, or ids whose CRC32 values collide, stop indexing partway and skip the
			// hideFlags line.
			keySlot_.Add (key, i);
		}

		// Reached only after every row is indexed; HideFlags.NotEditable keeps the asset from
		// being edited in the Unity editor.
		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// ブレンドパターンID 0
	/// </summary>
	public String getId(uint key) {
		int tmpFindIndex;

		// TryGetValue keeps unknown keys from throwing; null here means no row, since Substring on
		// a found row yields a string, at worst empty.
		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType idType = data_ [tmpFindIndex].id;
			return strBuffer_.Substring (idType.offset, idType.len);
		}
		return null;
	}
	/// <summary>
	/// 親コンボID 1
	/// </summary>
	public String getComboId(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// Sliced from strBuffer_ like the id, so an empty comboId comes back as an empty
			// string, not null.
			StringType comboIdType = data_ [tmpFindIndex].comboId;
			return strBuffer_.Substring (comboIdType.offset, comboIdType.len);
		}
		return null;
	}
	/// <summary>
	/// CommandId 2
	/// </summary>
	public float getCommandId(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// A missing key also gives 0f, so a stored 0 and an absent row look the same; check
			// getId for null when that matters.
			float tmpRV = (float)data_ [tmpFindIndex].commandId;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 積上げタイプ 3
	/// </summary>
	public int getCommandType(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			int tmpRV = (int)data_ [tmpFindIndex].commandType;
			return tmpRV;
		}
		return 0;
	}
	/// <summary>
	/// 積上げの上限 4
	/// </summary>
	public float getCommandMax(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].commandMax;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// モーションID 5
	/// </summary>
	public String getMotionId(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType motionIdType = data_ [tmpFindIndex].motionId;
			return strBuffer_.Substring (motionIdType.offset, motionIdType.len);
		}
		return null;
	}
	/// <summary>
	/// モーションVAR値 6
	/// </summary>
	public byte getVarId(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			byte tmpRV = (byte)data_ [tmpFindIndex].varId;
			return tmpRV;
		}
		return 0;
	}
	/// <summary>
	/// ステップ量 7
	/// </summary>
	public float getStep(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].step;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 消費スタミナ値 8
	/// </summary>
	public float getStamina(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].stamina;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 受付開始時間
	/// (単位：秒)  0 : 開始時間(スタート) 1 : 終了時間(エンド)
	/// 9
	/// </summary>
	public ParameterTable.IArray<float> getEnableInput(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// Null only when the key is unknown; a found row yields its stored array.
			return data_ [tmpFindIndex].enableInput;
		}
		return null;
	}
	/// <summary>
	/// 攻撃判定開始時間
	/// (単位：秒)  0 : 開始時間(スタート) 1 : 終了時間(エンド)
	/// 10
	/// </summary>
	public float getAttackRange(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].attackRange;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 待機誘導範囲
	/// (単位：m)  0 : 開始時間(スタート) 1 : 終了時間(エンド)
	/// 11
	/// </summary>
	public float getNotApproachRange(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].notApproachRange;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 停止範囲
	/// (単位：m)  0 : 開始時間(スタート) 1 : 終了時間(エンド)
	/// 12
	/// </summary>
	public float getStopRange(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].stopRange;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// ExitTime割合
	/// (単位：％) 0.99 == 99％
	/// 13
	/// </summary>
	public float getExitTimeRatio(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].exitTimeRatio;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// ステートスキップ割合
	/// (単位：％) 0.99 == 99％
	/// 14
	/// </summary>
	public float getSkipDashState(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].skipDashState;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// ダッシュ開始タイム
	/// (単位：％) 0.99 == 99％
	/// 15
	/// </summary>
	public float getStartChaseAnimRatio(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].startChaseAnimRatio;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 誘導移動タイプ
	/// 16
	/// </summary>
	public float getChaseType(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].chaseType;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 誘導イージングタイプ
	/// 17
	/// </summary>
	public float getEaseType(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].easeType;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 誘導距離
	/// (単位：m)
	/// 18
	/// </summary>
	public float getChaseDist(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].chaseDist;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 誘導速度
	/// (単位：フレーム)
	/// 19
	/// </summary>
	public float getChaseSpeed(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].chaseSpeed;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 誘導割合
	/// (単位：％)
	/// 20
	/// </summary>
	public float getChaseRatio(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].chaseRatio;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// スキル発動時間(踏み込み開始)
	/// (単位：秒)
	/// 21
	/// </summary>
	public float getSkillStart(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].skillStart;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// スキル発動時間(踏み込み終了)
	/// (単位：秒)
	/// 22
	/// </summary>
	public float getSkillEnd(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			float tmpRV = (float)data_ [tmpFindIndex].skillEnd;
			return tmpRV;
		}
		return 0f;
	}
	/// <summary>
	/// 使用スキルID
	/// 23
	/// </summary>
	public String getSkillId(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType skillIdType = data_ [tmpFindIndex].skillId;
			// Empty skillId text yields an empty string, while null means the key matched no row.
			return strBuffer_.Substring (skillIdType.offset, skillIdType.len);
		}
		return null;
	}
	/// <summary>
	/// 攻撃時カメラ
	/// 0 : SEのみ 1 : カメラ振動のみ 2 : 両方発生
	/// 24
	/// </summary>
	public ParameterTable.IArray<float> getAttackCamera(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			return data_ [tmpFindIndex].attackCamera;
		}
		return null;
	}
	/// <summary>
	/// ジャスト攻撃
	/// 0 : ON猶予時間(秒) 1 : 倍率
	/// 25
	/// </summary>
	public ParameterTable.IArray<float> getJustAttack(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			return data_ [tmpFindIndex].justAttack;
		}
		return null;
	}
	/// <summary>
	/// ジャスト近接回避
	/// 0 : 入力猶予時間(秒) 1 : 倍率
	/// 26
	/// </summary>
	public ParameterTable.IArray<float> getJustStep(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			return data_ [tmpFindIndex].justStep;
		}
		return null;
	}
	/// <summary>
	/// カウンター判定
	/// 0 : KnockBack or ConfuseNormalしか受けてない : この上限まで発動 ※１
	/// 27
	/// </summary>
	public ParameterTable.IArray<float> getCounterParams(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// Like every array getter in this table, null signals an unknown key rather than an
			// empty array.
			return data_ [tmpFindIndex].counterParams;
		}
		return null;
	}
	/// <summary>
	/// AttackTriggerRigidbodySetter用デフォ情報ID
	/// 28
	/// </summary>
	public String getTriggerSetId(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			StringType triggerSetIdType = data_ [tmpFindIndex].triggerSetId;
			return strBuffer_.Substring (triggerSetIdType.offset, triggerSetIdType.len);
		}
		return null;
	}
	/// <summary>
	/// 拡張用CommandID
	/// 29
	/// </summary>
	public int getExtendCommandId(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// An int column read straight from the row; 0 on an unknown key.
			int tmpRV = (int)data_ [tmpFindIndex].extendCommandId;
			return tmpRV;
		}
		return 0;
	}
	/// <summary>
	/// 汎用パラメータその１
	/// 30
	/// </summary>
	public ParameterTable.IArray<float> getExtra(uint key) {
		int tmpFindIndex;

		if (keySlot_.TryGetValue (key, out tmpFindIndex)) {
			// Last column of the row; returned like the other FloatArray columns, or null for an
			// unknown key.
			return data_ [tmpFindIndex].extra;
		}
		return null;
	}
}
