/*
 * Loads stage definition tables into immutable Line objects and answers lookups either by uint
 * hash or by string key. The constructor loads one named table or, when given null or empty, all
 * five names in tableFileNames_g. Each name becomes a StageDataTable, which copies every row into
 * a dictionary and then releases its base data. A string key is hashed with PMath.CRC32 and handed
 * to get(uint), which asks getTable for the first loaded table holding the hash and then reads its
 * Line. Each getter pair reads a single Line field or property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class Stage_Data_TableAccessor
{
	/// <summary>
	/// Load order when no name is given; getTable returns the first table holding a hash, so a hash
	/// present in two files resolves to the earlier name.
	/// </summary>
	private static readonly string[] tableFileNames_g = { "stage_data_story", "stage_data_update", "stage_data_update_ev_sgl", "stage_data_update_ev_mlt", "stage_data_frontier" };
	private List<StageDataTable> tableCollection_ = new List<StageDataTable>();

	/// <summary>
	/// Settings for one area of a stage, built from index i of each per-area column.
	/// </summary>
	public class Area
	{
		public readonly byte mode;
		public readonly string scriptFile;
		public readonly float conditionArgNum1;
		public readonly float conditionArgNum2;
		public readonly string conditionArgStr1;
		public readonly byte zakoLevel;
		public readonly byte bossLevel;
		public readonly byte zakoRound;
		public readonly byte bossRound;
		public readonly uint map;
		public readonly string wave;
		public readonly EnemyparameterTableAccessor.WeakAttr weakAttr;
		public readonly string bgmId;

		public Area(byte mode, string script, float arg1, float arg2, string argStr1, byte zaloLv, byte bossLv, byte zakoRd, byte bossRd, uint map, string wave, EnemyparameterTableAccessor.WeakAttr weakAttribute, string bgmId)
		{
			this.mode = mode;
			this.scriptFile = script;
			this.conditionArgNum1 = arg1;
			this.conditionArgNum2 = arg2;
			this.conditionArgStr1 = argStr1;
			this.zakoLevel = zaloLv;
			this.bossLevel = bossLv;
			this.zakoRound = zakoRd;
			this.bossRound = bossRd;
			this.map = map;
			this.wave = wave;
			this.weakAttr = weakAttribute;
			this.bgmId = bgmId;
		}
	}

	/// <summary>
	/// One stage row, immutable after construction; its version bounds the Is... properties below.
	/// </summary>
	public class Line
	{
		public readonly int version;
		public readonly int stageType;
		public readonly int highDifficulty;
		public readonly bool isPractice;
		public readonly int startDemoNum;
		public readonly int stageDemoType;
		public readonly int areaResultNum;
		public readonly string ctalkCondition;
		public readonly int stageTimeScore;
		public readonly ParameterTable.IArray<uint> addtional;

		private readonly bool isDisableTimeSaving_;
		private readonly bool isEnableChangeFadeMusic_;

		/// <summary>
		/// Read-only wrapper over the array built by StageDataTable, one entry per area.
		/// </summary>
		public readonly ReadOnlyCollection<Area> areas;

		public readonly string resultBgm;

		public Line(
				  int version
				, int stageType
				, int highDifficulty
				, bool isPractice
				, int startDemoNum
				, int stageDemoType
				, int areaResultNum
				, string ctalkCondition
				, int stageTimeScore
				, ParameterTable.IArray<uint> additional
				, Area[] areas
				, string resultBgm
			)
		{
			this.version = version;
			this.stageType = stageType;
			this.highDifficulty = highDifficulty;
			this.isPractice = isPractice;
			this.startDemoNum = startDemoNum;
			this.stageDemoType = stageDemoType;
			this.areaResultNum = areaResultNum;
			this.ctalkCondition = ctalkCondition;
			this.stageTimeScore = stageTimeScore;
			addtional = additional;
			// Flag names are hashed with the same CRC32 call and seed that get(string) applies to
			// keys, and a flag is set only when its hash is in the additional list.
			uint addFuncHashKey = PMath.CRC32.compute(ADDFUNC_TIME_SAVING, UInt32.MaxValue);
			isDisableTimeSaving_ = addtional.contains(addFuncHashKey);

			addFuncHashKey = PMath.CRC32.compute(ADDFUNC_CHANGE_FADE_MUSIC, UInt32.MaxValue);
			isEnableChangeFadeMusic_ = addtional.contains(addFuncHashKey);

			this.areas = new ReadOnlyCollection<Area>(areas);
			this.resultBgm = resultBgm;
		}

		private const string ADDFUNC_TIME_SAVING = "disableTimeSaving";
		private const string ADDFUNC_CHANGE_FADE_MUSIC = "enableChangeFadeMusic";

		/// <summary>
		/// False whenever version exceeds 28; otherwise follows the global
		/// Common.Suppression.isEnablePlayStage_g flag. Example: version 29 gives false, and
		/// version 10 gives the flag's value.
		/// </summary>
		public bool IsPlayable
		{
			get
			{
				return version > 28 ? false : Common.Suppression.isEnablePlayStage_g;
			}
		}

		/// <summary>
		/// True only for versions 3 to 28 whose additional list lacks disableTimeSaving. Example:
		/// version 2 gives false, and so does version 5 with that flag present.
		/// </summary>
		public bool IsEnableTimeSaving
		{
			get
			{
				// am:バージョン指定がないもは時狭間での演出再生をしない
				return 3 <= version && version <= 28 && !isDisableTimeSaving_;
			}
		}

		/// <summary>
		/// True only for versions 15 to 28, so 14 and 29 both give false.
		/// </summary>
		public bool ISEnableResetBossPosition
		{
			//min: バージョン以上。バージョンが無効なら無効
			get
			{
				return 15 <= version && version <= 28;
			}
		}

		/// <summary>
		/// firstBGM is always true, so this is true only for versions 17 to 28 whose additional
		/// list holds enableChangeFadeMusic; version 20 without that flag gives false.
		/// </summary>
		public bool IsEnableChangeFadeMusic
		{
			get
			{
				bool firstBGM = true;
				//min: バージョン以上。バージョンが無効なら無効　&& 初期BGM && （追加関数の定義がない場合はバージョン判定にまかせる || 追加関数で使用する場合は使用可能です）
				return 17 <= version && version <= 28 && firstBGM == isEnableChangeFadeMusic_;
			}
		}

		/// <summary>
		/// Ignores the row entirely: true only when Battle.Instance converts to true and
		/// IsMarchMode is set, otherwise false.
		/// </summary>
		public bool IsEnableLevel4SetRandom
		{
			get
			{
				bool result = false;
				if (Battle.Instance && Battle.Instance.IsMarchMode)
				{
					result = true;
				}
				return result;
			}
		}
	}

	public Stage_Data_TableAccessor(string tableName)
	{
		tableCollection_.Clear();

		// A non-empty name loads only that table, as the subclasses do; null or empty falls
		// through to all five.
		if (!string.IsNullOrEmpty(tableName))
		{
			tableCollection_.Add(new StageDataTable(tableName));
			return;
		}

		for (int i = 0; i < tableFileNames_g.Length; i++)
		{
			string filename = tableFileNames_g[i];
			tableCollection_.Add(new StageDataTable(filename));
		}
	}

	/// <summary>
	/// Returns null for hash 0 or for a hash that no loaded table holds.
	/// </summary>
	public Line get(uint hash)
	{
		StageDataTable table = getTable(hash);
		return table == null ? null : table.getLine(hash);
	}

	/// <summary>
	/// This and the other uint getters dereference get(hash) directly, so an unknown hash throws
	/// NullReferenceException.
	/// </summary>
	public int getVersion(uint hash)
	{
		return get(hash).version;
	}

	public int getStageType(uint hash)
	{
		return get(hash).stageType;
	}

	public int getHighDifficulty(uint hash)
	{
		return get(hash).highDifficulty;
	}

	public bool isPlayable(uint hash)
	{
		return get(hash).IsPlayable;
	}

	public bool isPractice(uint hash)
	{
		return get(hash).isPractice;
	}

	public int getStageStartDemoNum(uint hash)
	{
		return get(hash).startDemoNum;
	}

	public int getStageDemoType(uint hash)
	{
		return get(hash).stageDemoType;
	}

	public int getAreaResultDemoNum(uint hash)
	{
		return get(hash).areaResultNum;
	}

	/// <summary>
	/// This is the only uint getter that uses ?., so an unknown hash yields null here instead of
	/// throwing.
	/// </summary>
	public string getCtalk_condition(uint hash)
	{
		return get(hash)?.ctalkCondition;
	}

	public int getAreaNum(uint hash)
	{
		return get(hash).areas.Count;
	}

	public int getStageTimeScore(uint hash)
	{
		return get(hash).stageTimeScore;
	}

	public bool isEnableTimeSaving(uint hash)
	{
		return get(hash).IsEnableTimeSaving;
	}

	public bool isEnableChangeFadeMusic(uint hash)
	{
		return get(hash).IsEnableChangeFadeMusic;
	}

	public string getResultBgm(uint hash)
	{
		return get(hash).resultBgm;
	}

	/// <summary>
	/// Hashes the key with CRC32 seeded by UInt32.MaxValue, then defers to get(uint).
	/// </summary>
	public Line get(string key)
	{
		return get(PMath.CRC32.compute(key, UInt32.MaxValue));
	}

	public int getVersion(string key)
	{
		return get(key).version;
	}

	public int getStageType(string key)
	{
		return get(key).stageType;
	}

	public int getHighDifficulty(string key)
	{
		return get(key).highDifficulty;
	}

	public bool isPlayable(string key)
	{
		return get(key).IsPlayable;
	}

	public bool isPractice(string key)
	{
		return get(key).isPractice;
	}

	public int getStageStartDemoNum(string key)
	{
		return get(key).startDemoNum;
	}

	public int getStageDemoType(string key)
	{
		return get(key).stageDemoType;
	}

	public int getAreaResultDemoNum(string key)
	{
		return get(key).areaResultNum;
	}

	/// <summary>
	/// Unlike the uint overload, this dereferences directly and throws for an unknown key.
	/// </summary>
	public string getCtalk_condition(string key)
	{
		return get(key).ctalkCondition;
	}

	public int getAreaNum(string key)
	{
		return get(key).areas.Count;
	}

	public int getStageTimeScore(string key)
	{
		return get(key).stageTimeScore;
	}

	public bool isEnableTimeSaving(string key)
	{
		return get(key).IsEnableTimeSaving;
	}

	public string getResultBgm(string key)
	{
		return get(key).resultBgm;
	}

	/// <summary>
	/// Hash 0 returns null without a warning. Otherwise tables are scanned in load order and the
	/// first holding the hash wins; if none does, a warning is issued and null is returned.
	/// </summary>
	private StageDataTable getTable(uint hash)
	{
		if (hash == 0) { return null; }
		for (int index = 0; index < tableCollection_.Count; ++index)
		{
			StageDataTable table = tableCollection_[index];
			if (table.isValid(hash)) { return table; }
		}
		Diagnostics.Error.warn("invalid stage data hash: '" + hash.ToString() + "'");
		return null;
	}

	/// <summary>
	/// Copies every row of one file into datas_ at construction and then calls release(), so all
	/// later reads come from datas_.
	/// </summary>
	private class StageDataTable : global::MsgPackTable.Stage_Data_TableAccessorBase
	{
		private Dictionary<uint, Line> datas_ = new Dictionary<uint, Line>();

		public StageDataTable(string tableName)
			: base(tableName, false)
		{
			foreach (uint hash in HashKeys)
			{
				byte areaNum = getAreaNum(hash);
				int clientVersion = getClientVersion(hash);
				byte stageType = getStageType(hash);
				// The sbyte columns widen to int in Line, so negative values are kept.
				sbyte highDifficulty = getHighDifficulty(hash);
				bool isPractice = getIsPractice(hash);
				sbyte stageStartDemoNum = getStageStartDemoNum(hash);
				sbyte stageDemoType = getStageDemoType(hash);
				sbyte resultDemoNum = getAreaResultDemoNum(hash);
				string ctalkCondition = getCtalk_condition(hash);
				int stageTimeScore = getStageTimeScore(hash);
				var mode = getMode(hash);
				var script_files = getScriptFiles(hash);
				var condition_arg_num1 = getConditionArgNum1(hash);
				var condition_arg_num2 = getConditionArgNum2(hash);
				var condition_arg_str1 = getConditionArgStr1(hash);
				var zako_level = getZakoLevel(hash);
				var boss_level = getBossLevel(hash);
				var zako_round = getZakoRound(hash);
				var boss_round = getBossRound(hash);
				var map = getMap(hash);
				var wave = getWave(hash);
				var weak_attr = getWeakAttr( hash );
				var bgm = getBgm(hash);
				var additional = getAdditional(hash);
				// areaNum comes from the row; every per-area array except bgm is indexed up to
				// areaNum - 1, so a shorter array fails the indexing.
				var areaArray = new Area[areaNum];
				for (var i = 0; i < areaNum; ++i)
				{
					// bgm may be shorter than areaNum: with 3 areas and one bgm entry, areas 1 and
					// 2 get null.
					var areaBgm = bgm.Count <= i ? null : bgm[i];
					areaArray[i] = new Area(
							mode[i]
						  , script_files[i]
						  , condition_arg_num1[i]
						  , condition_arg_num2[i]
						  , condition_arg_str1[i]
						  , zako_level[i]
						  , boss_level[i]
						  , zako_round[i]
						  , boss_round[i]
						  , map[i]
						  , wave[i]
						  , new EnemyparameterTableAccessor.WeakAttr(weak_attr[i])
						  , areaBgm
						);
				}
				var resultBgm = getResultBgm(hash);
				// Add throws if a hash repeats within this table.
				datas_.Add(hash, new Line(
						  clientVersion
						, stageType
						, highDifficulty
						, isPractice
						, stageStartDemoNum
						, stageDemoType
						, resultDemoNum
						, ctalkCondition
						, stageTimeScore
						, additional
						, areaArray
						, resultBgm
					)
				);
			}
			// Called after the loop, so every row has already been copied out.
			release();
		}

		public bool isValid(uint hash)
		{
			return (datas_.ContainsKey(hash));
		}


		public Line getLine(uint hash)
		{
			// Unknown hashes call Error.stop and then return null; because getTable checks isValid
			// first, get never reaches this path.
			if (!datas_.ContainsKey(hash))
			{
				Diagnostics.Error.stop("invalid hash key: " + hash.ToString());
				return null;
			}
			return datas_[hash];
		}
	}
}
