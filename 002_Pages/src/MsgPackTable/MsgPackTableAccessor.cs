/*
 * Provides typed, read-only access to rows of parameter tables, with one accessor class per table,
 * each built on MsgPackTableAccessorBase. Each constructor passes the table name to reset, once
 * with ".json" appended and once as is. After that, each getter looks up a row through the base
 * class's get, by either a string key or a uint keyHash, and reads one field of that row under a
 * fixed numeric field key. Scalars are converted through PMath.NumericalConvert, strings and bools
 * are cast directly, and list fields are wrapped in a new ParameterTable.MsgPackArray. When no row
 * is found, a getter returns a default value instead of reading any field.
 */
namespace MsgPackTable {

	// ( mainly equals to "Actress_Point_Reward" )
	public class Actress_Point_RewardTableAccessorBase : MsgPackTableAccessorBase {
		/// <summary>
		/// Calls reset inside the constructor, so it has run before any getter can be called. For
		/// tableName "Actress_Point_Reward", reset receives "Actress_Point_Reward.json",
		/// "Actress_Point_Reward" and the isResources flag, which defaults to false.
		/// </summary>
		public Actress_Point_RewardTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName+".json", tableName, isResources);
		}

		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(string key)
		{
			// Looks the row up by its string key through the base class. The uint overloads
			// further down look it up by keyHash and then read exactly the same field keys.
			ParameterTable.Map element = get(key);
			// On a missing row this returns string.Empty, so a missing row cannot be told apart
			// from a row whose stored id is empty.
			if (element == null)
			{
				return string.Empty;
			}
			// Takes the id with a direct cast and no conversion step. The getId of every accessor
			// class in this namespace reads this same field key.
			return (string)element[3208210256U];
		}
		/// <summary>
		/// これのレアリティがrewardの対象になるとする女優のID
		/// </summary>
		public uint getActressId(string key)
		{
			ParameterTable.Map element = get(key);
			// An unknown key returns 0U, so a caller cannot tell a missing row from a stored
			// actress id of 0.
			if (element == null)
			{
				return 0U;
			}
			// Passes the stored value through PMath.NumericalConvert.ToUInt32 rather than casting
			// it, unlike the string fields, which are cast.
			return PMath.NumericalConvert.ToUInt32(element[3090353832U]);
		}
		/// <summary>
		/// differs to pick process, use of this elements display texts
		/// referring to "ACTRESS/POINTTYPE" (0:LV, 1:ARC, 2:G, 3:SG, 4:Love)
		/// </summary>
		public byte getPointType(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				// The fallback of 0 is the first entry in the list above (0:LV), so a missing row
				// reads the same as a row of that point type.
				return 0;
			}
			// ToByte narrows the value to a byte, which is enough for the listed type codes 0
			// through 4.
			return PMath.NumericalConvert.ToByte(element[843801460U]);
		}
		/// <summary>
		/// チェックするターゲット値
		/// </summary>
		public float getTargetValue(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0f;
			}
			// Comes back as a float through ToSingle. A missing row gives 0f, the same as a stored
			// target of zero.
			return PMath.NumericalConvert.ToSingle(element[1284182426U]);
		}
		/// <summary>
		/// 報酬のキャットIDのリスト
		/// </summary>
		public ParameterTable.IArray<uint> getCatalogIds(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				// Returns null for a missing row, not an empty list, so callers must check for
				// null before they iterate.
				return null;
			}
			// Each call builds a new MsgPackArray<uint> around the row's array field.
			// Actress_ScenarioTableAccessorBase.getCatalogIds reads this same field key.
			return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)element[3807003316U]);
		}
		/// <summary>
		/// 報酬の数のリスト
		/// </summary>
		public ParameterTable.IArray<uint> getAmounts(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// Wraps the array the same way as getCatalogIds, but from a separate field, and each
			// list is read on its own.
			return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)element[2203209415U]);
		}


		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(uint keyHash)
		{
			// This overload takes the row's uint keyHash instead of its string key. Because each
			// field key is written out in both overloads, a change to a field key has to be made
			// in both places.
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// これのレアリティがrewardの対象になるとする女優のID
		/// </summary>
		public uint getActressId(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				// Returns the same 0U default as the string overload, and the same ambiguity about
				// a stored 0 applies.
				return 0U;
			}
			return PMath.NumericalConvert.ToUInt32(element[3090353832U]);
		}
		/// <summary>
		/// differs to pick process, use of this elements display texts
		/// referring to "ACTRESS/POINTTYPE" (0:LV, 1:ARC, 2:G, 3:SG, 4:Love)
		/// </summary>
		public byte getPointType(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			// Reads the same field key as the string overload, narrowed to byte, so the type codes
			// 0 to 4 apply here as well.
			return PMath.NumericalConvert.ToByte(element[843801460U]);
		}
		/// <summary>
		/// チェックするターゲット値
		/// </summary>
		public float getTargetValue(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(element[1284182426U]);
		}
		/// <summary>
		/// 報酬のキャットIDのリスト
		/// </summary>
		public ParameterTable.IArray<uint> getCatalogIds(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			// Returns a new wrapper on every call, so two calls for the same keyHash give two
			// separate MsgPackArray objects.
			return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)element[3807003316U]);
		}
		/// <summary>
		/// 報酬の数のリスト
		/// </summary>
		public ParameterTable.IArray<uint> getAmounts(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			// Returns null, not an empty list, when keyHash matches no row.
			return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)element[2203209415U]);
		}
	}

	// ( mainly equals to "Actress_Scenario" )
	public class Actress_ScenarioTableAccessorBase : MsgPackTableAccessorBase {
		public Actress_ScenarioTableAccessorBase(string tableName, bool isResources = false)
		{
			// The table name is used twice, for example "Actress_Scenario.json" as the file name
			// and "Actress_Scenario" as the table name.
			reset(tableName+".json", tableName, isResources);
		}

		/// <summary>
		/// ID
		/// </summary>
		public string getId(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// Reads the same id field key as every other getId. The value is cast directly to
			// string.
			return (string)element[3208210256U];
		}
		/// <summary>
		/// インデックス
		/// </summary>
		public int getIndex(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// Converted to a signed int through ToInt32. On a missing row it returns 0.
			return PMath.NumericalConvert.ToInt32(element[2155046657U]);
		}
		/// <summary>
		/// シナリオグループ
		/// </summary>
		public int getScenarioGroup(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// The group and the scenario number below are two separate int fields, each read on
			// its own from the same row.
			return PMath.NumericalConvert.ToInt32(element[2448018918U]);
		}
		/// <summary>
		/// シナリオ番号
		/// </summary>
		public int getScenarioNumber(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// Read from its own field key and returned as an int. A missing row gives 0, the same
			// default as the group.
			return PMath.NumericalConvert.ToInt32(element[873154479U]);
		}
		/// <summary>
		/// 発生条件コメント
		/// </summary>
		public string getName(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// Cast directly to string, with no conversion. A missing row gives string.Empty.
			return (string)element[1579384326U];
		}
		/// <summary>
		/// 必要表現力
		/// </summary>
		public long getRequiredPoint(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0L;
			}
			// Read as a long through ToInt64, so this point requirement can exceed the int range
			// that the index fields use.
			return PMath.NumericalConvert.ToInt64(element[2935616411U]);
		}
		/// <summary>
		/// 必要感度
		/// </summary>
		public long getRequiredLovePoint(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0L;
			}
			// Also a long, but stored under a different field key from getRequiredPoint. The two
			// requirements are read independently.
			return PMath.NumericalConvert.ToInt64(element[86401176U]);
		}
		/// <summary>
		/// 必要部屋解放
		/// </summary>
		public string getRequiredSections(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// Returned as one raw string rather than an array, unlike the list fields in this
			// class.
			return (string)element[2269767539U];
		}
		/// <summary>
		/// ターゲット種別
		/// </summary>
		public uint getTarget(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0U;
			}
			// A uint code read through ToUInt32. A missing row returns 0U.
			return PMath.NumericalConvert.ToUInt32(element[1181691900U]);
		}
		/// <summary>
		/// ターゲットの女優レアリティ
		/// </summary>
		public byte getTargetActressRarity(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// Narrowed to byte through ToByte. The level getter below does the same, each under
			// its own field key.
			return PMath.NumericalConvert.ToByte(element[3739809669U]);
		}
		/// <summary>
		/// ターゲットの女優レベル
		/// </summary>
		public byte getTargetActressLevel(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// A byte from a separate field. A missing row gives 0, as the rarity getter does.
			return PMath.NumericalConvert.ToByte(element[3026317696U]);
		}
		/// <summary>
		/// ターゲットユニット
		/// </summary>
		public uint getTargetUnit(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0U;
			}
			// A uint like getTarget, but read from a different field key.
			return PMath.NumericalConvert.ToUInt32(element[4277311586U]);
		}
		/// <summary>
		/// ターゲットユニットレベル
		/// </summary>
		public byte getTargetUnitLevel(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// A byte level for the unit. A missing row gives 0.
			return PMath.NumericalConvert.ToByte(element[4233258492U]);
		}
		/// <summary>
		/// actress_scenario スクリプト
		/// </summary>
		public string getActressScenarioScript(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// The script is returned as a plain string straight from the row. A missing row gives
			// string.Empty.
			return (string)element[2755728022U];
		}
		/// <summary>
		/// カタログIDリスト
		/// </summary>
		public ParameterTable.IArray<uint> getCatalogIds(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// Reads the same field key as the reward table's getCatalogIds and wraps it in a new
			// MsgPackArray<uint> on each call.
			return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)element[3807003316U]);
		}
		/// <summary>
		/// カウントリスト
		/// </summary>
		public ParameterTable.IArray<long> getCounts(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// The only list in this class typed long. It is read from its own field, apart from
			// getCatalogIds.
			return new ParameterTable.MsgPackArray<long>((ParameterTable.Array)element[3090617915U]);
		}
		/// <summary>
		/// ボタン拡張
		/// </summary>
		public string getButton(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// Cast directly to string. A missing row gives string.Empty.
			return (string)element[973515837U];
		}
		/// <summary>
		/// 更に高みを目指すための一言
		/// </summary>
		public uint getTips(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0U;
			}
			// Although the summary describes a short message, the value is a uint read through
			// ToUInt32, not a string.
			return PMath.NumericalConvert.ToUInt32(element[1680621832U]);
		}


		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			// The keyHash overloads from here on mirror the string-key getters above, field key
			// for field key and default for default.
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// インデックス
		/// </summary>
		public int getIndex(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(element[2155046657U]);
		}
		/// <summary>
		/// シナリオグループ
		/// </summary>
		public int getScenarioGroup(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(element[2448018918U]);
		}
		/// <summary>
		/// シナリオ番号
		/// </summary>
		public int getScenarioNumber(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(element[873154479U]);
		}
		/// <summary>
		/// 発生条件コメント
		/// </summary>
		public string getName(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[1579384326U];
		}
		/// <summary>
		/// 必要表現力
		/// </summary>
		public long getRequiredPoint(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0L;
			}
			// Read as a long, the same as the string overload. A missing row gives 0L.
			return PMath.NumericalConvert.ToInt64(element[2935616411U]);
		}
		/// <summary>
		/// 必要感度
		/// </summary>
		public long getRequiredLovePoint(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0L;
			}
			return PMath.NumericalConvert.ToInt64(element[86401176U]);
		}
		/// <summary>
		/// 必要部屋解放
		/// </summary>
		public string getRequiredSections(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[2269767539U];
		}
		/// <summary>
		/// ターゲット種別
		/// </summary>
		public uint getTarget(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0U;
			}
			// The uint target code again, with a default of 0U when keyHash matches no row.
			return PMath.NumericalConvert.ToUInt32(element[1181691900U]);
		}
		/// <summary>
		/// ターゲットの女優レアリティ
		/// </summary>
		public byte getTargetActressRarity(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToByte(element[3739809669U]);
		}
		/// <summary>
		/// ターゲットの女優レベル
		/// </summary>
		public byte getTargetActressLevel(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToByte(element[3026317696U]);
		}
		/// <summary>
		/// ターゲットユニット
		/// </summary>
		public uint getTargetUnit(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0U;
			}
			return PMath.NumericalConvert.ToUInt32(element[4277311586U]);
		}
		/// <summary>
		/// ターゲットユニットレベル
		/// </summary>
		public byte getTargetUnitLevel(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToByte(element[4233258492U]);
		}
		/// <summary>
		/// actress_scenario スクリプト
		/// </summary>
		public string getActressScenarioScript(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[2755728022U];
		}
		/// <summary>
		/// カタログIDリスト
		/// </summary>
		public ParameterTable.IArray<uint> getCatalogIds(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			// Builds a new wrapper around the same field key that the string overload reads.
			return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)element[3807003316U]);
		}
		/// <summary>
		/// カウントリスト
		/// </summary>
		public ParameterTable.IArray<long> getCounts(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			// A long list, the same as getCounts(string). Null is returned for a missing row.
			return new ParameterTable.MsgPackArray<long>((ParameterTable.Array)element[3090617915U]);
		}
		/// <summary>
		/// ボタン拡張
		/// </summary>
		public string getButton(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[973515837U];
		}
		/// <summary>
		/// 更に高みを目指すための一言
		/// </summary>
		public uint getTips(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0U;
			}
			// The same uint field as getTips(string). A missing row gives 0U.
			return PMath.NumericalConvert.ToUInt32(element[1680621832U]);
		}
	}

	// ( mainly equals to "Actress_Stage_Demo" )
	public class Actress_Stage_DemoTableAccessorBase : MsgPackTableAccessorBase {
		public Actress_Stage_DemoTableAccessorBase(string tableName, bool isResources = false)
		{
			// Appends ".json" to tableName for the file argument, so the caller passes the name
			// without an extension.
			reset(tableName+".json", tableName, isResources);
		}

		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// カットシーンAssetBundleファイル名
		/// </summary>
		public string getCutFile(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// The asset bundle file name is returned exactly as stored. A missing row gives
			// string.Empty.
			return (string)element[2103842121U];
		}
		/// <summary>
		/// AnimationのClip名
		/// </summary>
		public string getAnimStateName(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// The animation clip name is cast directly to string from its own field key.
			return (string)element[1120059764U];
		}
		/// <summary>
		/// Camera Animation名
		/// </summary>
		public string getCamStateName(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// The camera animation name comes from a field key separate from the clip name above.
			return (string)element[3244991209U];
		}
		/// <summary>
		/// BGM Name
		/// </summary>
		public string getBgmName(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// The BGM name string. It falls back to string.Empty on a missing row.
			return (string)element[709034120U];
		}
		/// <summary>
		/// ボイスのIDテーブル
		/// </summary>
		public ParameterTable.IArray<string> getVoiceIds(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// A string list. Force-event and situation getVoiceIds read this same field key.
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)element[950277926U]);
		}
		/// <summary>
		/// voice_idを再生開始する秒数
		/// </summary>
		public ParameterTable.IArray<float> getVoiceDelayTimes(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// A float list, per its summary the seconds before each voice_id starts. It is read
			// from its own field, separately from getVoiceIds.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)element[3274479962U]);
		}
		/// <summary>
		/// ボイスドラマ再生後の秒数
		/// </summary>
		public ParameterTable.IArray<float> getTimeAfterPlayback(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// Another float list under a third field key. Each call builds a new wrapper.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)element[4007877662U]);
		}


		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(uint keyHash)
		{
			// The keyHash overloads below read the same field keys as the string versions above.
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// カットシーンAssetBundleファイル名
		/// </summary>
		public string getCutFile(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[2103842121U];
		}
		/// <summary>
		/// AnimationのClip名
		/// </summary>
		public string getAnimStateName(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[1120059764U];
		}
		/// <summary>
		/// Camera Animation名
		/// </summary>
		public string getCamStateName(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3244991209U];
		}
		/// <summary>
		/// BGM Name
		/// </summary>
		public string getBgmName(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[709034120U];
		}
		/// <summary>
		/// ボイスのIDテーブル
		/// </summary>
		public ParameterTable.IArray<string> getVoiceIds(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			// Wraps the same voice id field as getVoiceIds(string). Null is returned when keyHash
			// matches no row.
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)element[950277926U]);
		}
		/// <summary>
		/// voice_idを再生開始する秒数
		/// </summary>
		public ParameterTable.IArray<float> getVoiceDelayTimes(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)element[3274479962U]);
		}
		/// <summary>
		/// ボイスドラマ再生後の秒数
		/// </summary>
		public ParameterTable.IArray<float> getTimeAfterPlayback(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			// The float list for time after playback. Null is returned on a missing row.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)element[4007877662U]);
		}
	}

	// ( mainly equals to "Actress_Voice" )
	public class Actress_VoiceTableAccessorBase : MsgPackTableAccessorBase {
		public Actress_VoiceTableAccessorBase(string tableName, bool isResources = false)
		{
			// Passes the table name to reset both with ".json" appended and without it.
			reset(tableName+".json", tableName, isResources);
		}

		/// <summary>
		/// ID
		/// </summary>
		public string getId(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// ボイスのAssetBundle
		/// </summary>
		public string getAssetBundle(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// getAssetBundle and getAcbFile return the general pair of strings. The battle,
			// strengthen and home pairs below each use their own field keys.
			return (string)element[3182753040U];
		}
		/// <summary>
		/// ボイスのキューシートファイル
		/// </summary>
		public string getAcbFile(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// The cue sheet file string. A missing row gives string.Empty.
			return (string)element[3503720388U];
		}
		/// <summary>
		/// バトル会話用ボイスのAssetBundle
		/// </summary>
		public string getBattleAssetBundle(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// The battle pair is read from two field keys distinct from the general pair.
			return (string)element[4075493989U];
		}
		/// <summary>
		/// バトル会話用ボイスのキューシートファイル
		/// </summary>
		public string getBattleAcbFile(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3274616874U];
		}
		/// <summary>
		/// 強化時会話用ボイスのAssetBundle
		/// </summary>
		public string getStrengthenAssetBundle(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// The strengthen pair, again under field keys of its own.
			return (string)element[3682495094U];
		}
		/// <summary>
		/// 強化時会話のキューシートファイル
		/// </summary>
		public string getStrengthenAcbFile(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[649343093U];
		}
		/// <summary>
		/// ボイスのAssetBundle
		/// </summary>
		public string getHomeAssetBundle(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// Has the same summary text as getAssetBundle but reads a different field key, so the
			// two can hold different values.
			return (string)element[699194191U];
		}
		/// <summary>
		/// ボイスのキューシートファイル
		/// </summary>
		public string getHomeAcbFile(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// The home cue sheet file, separate from getAcbFile despite the same summary text.
			return (string)element[375140454U];
		}
		/// <summary>
		/// ボイス番号
		/// </summary>
		public int getVoiceNumber(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// Converted to int through ToInt32. A missing row gives 0.
			return PMath.NumericalConvert.ToInt32(element[170409605U]);
		}
		/// <summary>
		/// ボイス識別名
		/// </summary>
		public string getVoiceIdentifier(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			// The identifier string is cast directly. A missing row gives string.Empty.
			return (string)element[99388062U];
		}


		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// ボイスのAssetBundle
		/// </summary>
		public string getAssetBundle(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3182753040U];
		}
		/// <summary>
		/// ボイスのキューシートファイル
		/// </summary>
		public string getAcbFile(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3503720388U];
		}
		/// <summary>
		/// バトル会話用ボイスのAssetBundle
		/// </summary>
		public string getBattleAssetBundle(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[4075493989U];
		}
		/// <summary>
		/// バトル会話用ボイスのキューシートファイル
		/// </summary>
		public string getBattleAcbFile(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3274616874U];
		}
		/// <summary>
		/// 強化時会話用ボイスのAssetBundle
		/// </summary>
		public string getStrengthenAssetBundle(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3682495094U];
		}
		/// <summary>
		/// 強化時会話のキューシートファイル
		/// </summary>
		public string getStrengthenAcbFile(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[649343093U];
		}
		/// <summary>
		/// ボイスのAssetBundle
		/// </summary>
		public string getHomeAssetBundle(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			// The home asset bundle by keyHash, from the same field key as
			// getHomeAssetBundle(string).
			return (string)element[699194191U];
		}
		/// <summary>
		/// ボイスのキューシートファイル
		/// </summary>
		public string getHomeAcbFile(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[375140454U];
		}
		/// <summary>
		/// ボイス番号
		/// </summary>
		public int getVoiceNumber(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(element[170409605U]);
		}
		/// <summary>
		/// ボイス識別名
		/// </summary>
		public string getVoiceIdentifier(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[99388062U];
		}
	}

	// ( mainly equals to "Actress_Voice_Force_Event" )
	public class Actress_Voice_Force_EventTableAccessorBase : MsgPackTableAccessorBase {
		public Actress_Voice_Force_EventTableAccessorBase(string tableName, bool isResources = false)
		{
			// Calls reset before any getter can run, with the file name built as tableName plus
			// ".json".
			reset(tableName+".json", tableName, isResources);
		}

		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// 強制発生する女優のID
		/// </summary>
		public uint getExactressId(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0U;
			}
			// A uint read through ToUInt32. A missing row gives 0U.
			return PMath.NumericalConvert.ToUInt32(element[4053816572U]);
		}
		/// <summary>
		/// 優先度
		/// </summary>
		public int getPriority(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// Reads the same field key as Actress_Voice_SituationTableAccessorBase.getPriority and
			// returns it as an int.
			return PMath.NumericalConvert.ToInt32(element[1655102503U]);
		}
		/// <summary>
		/// 再生毎の再生率
		/// </summary>
		public float getPlayRatio(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0f;
			}
			// A float through ToSingle. The situation table's getPlayRatio reads this same field
			// key.
			return PMath.NumericalConvert.ToSingle(element[1803622833U]);
		}
		/// <summary>
		/// 画面ロード後の再生ディレイ
		/// </summary>
		public float getDelay(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0f;
			}
			// The delay after screen load is a float from its own field. A missing row gives 0f.
			return PMath.NumericalConvert.ToSingle(element[2996469915U]);
		}
		/// <summary>
		/// ボイスのIDテーブル
		/// </summary>
		public ParameterTable.IArray<string> getVoiceIds(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// The same voice id field key as the stage demo and situation tables, wrapped as a
			// string list.
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)element[950277926U]);
		}


		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// 強制発生する女優のID
		/// </summary>
		public uint getExactressId(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0U;
			}
			return PMath.NumericalConvert.ToUInt32(element[4053816572U]);
		}
		/// <summary>
		/// 優先度
		/// </summary>
		public int getPriority(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(element[1655102503U]);
		}
		/// <summary>
		/// 再生毎の再生率
		/// </summary>
		public float getPlayRatio(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(element[1803622833U]);
		}
		/// <summary>
		/// 画面ロード後の再生ディレイ
		/// </summary>
		public float getDelay(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(element[2996469915U]);
		}
		/// <summary>
		/// ボイスのIDテーブル
		/// </summary>
		public ParameterTable.IArray<string> getVoiceIds(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			// Returns null, not an empty list, when keyHash matches no row.
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)element[950277926U]);
		}
	}

	// ( mainly equals to "Actress_Voice_Situation" )
	public class Actress_Voice_SituationTableAccessorBase : MsgPackTableAccessorBase {
		public Actress_Voice_SituationTableAccessorBase(string tableName, bool isResources = false)
		{
			// The constructor passes reset the file name (tableName + ".json"), the table name and
			// isResources.
			reset(tableName+".json", tableName, isResources);
		}

		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// シチュエーション種別
		/// </summary>
		public int getSituationType(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// The situation type is an int read through ToInt32. A missing row gives 0.
			return PMath.NumericalConvert.ToInt32(element[1276002287U]);
		}
		/// <summary>
		/// 優先度
		/// </summary>
		public int getPriority(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// Reads the same priority field key as the force-event table.
			return PMath.NumericalConvert.ToInt32(element[1655102503U]);
		}
		/// <summary>
		/// 再生毎の再生率
		/// </summary>
		public float getPlayRatio(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0f;
			}
			// The play ratio comes from the same float field key as the force-event table.
			return PMath.NumericalConvert.ToSingle(element[1803622833U]);
		}
		/// <summary>
		/// ボイスのIDテーブル
		/// </summary>
		public ParameterTable.IArray<string> getVoiceIds(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// Each call returns a new string-list wrapper, or null when no row is found.
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)element[950277926U]);
		}


		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// シチュエーション種別
		/// </summary>
		public int getSituationType(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(element[1276002287U]);
		}
		/// <summary>
		/// 優先度
		/// </summary>
		public int getPriority(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(element[1655102503U]);
		}
		/// <summary>
		/// 再生毎の再生率
		/// </summary>
		public float getPlayRatio(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0f;
			}
			return PMath.NumericalConvert.ToSingle(element[1803622833U]);
		}
		/// <summary>
		/// ボイスのIDテーブル
		/// </summary>
		public ParameterTable.IArray<string> getVoiceIds(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)element[950277926U]);
		}
	}

	// ( mainly equals to "Advantage_Chara" )
	public class Advantage_CharaTableAccessorBase : MsgPackTableAccessorBase {
		public Advantage_CharaTableAccessorBase(string tableName, bool isResources = false)
		{
			// Sets the table up through reset, which receives the name both with and without
			// ".json".
			reset(tableName+".json", tableName, isResources);
		}

		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// 確率増加キャットIDのList
		/// </summary>
		public ParameterTable.IArray<uint> getAddRatioCatalogIds(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// Casts the field into a local before wrapping it. The result is the same as the
			// one-expression form the other classes use.
			ParameterTable.Array element2 = (ParameterTable.Array)element[4151652518U];
			return new ParameterTable.MsgPackArray<uint>(element2);
		}
		/// <summary>
		/// 確率増加分のList
		/// </summary>
		public ParameterTable.IArray<int> getAddRatios(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// An int list, unlike the uint list of ids above it. It is read from its own field
			// key.
			ParameterTable.Array element2 = (ParameterTable.Array)element[3949928565U];
			return new ParameterTable.MsgPackArray<int>(element2);
		}
		/// <summary>
		/// 数加算キャットIDのList
		/// </summary>
		public ParameterTable.IArray<uint> getAddCountCatalogIds(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// A uint list of ids from a field separate from getAddRatioCatalogIds.
			ParameterTable.Array element2 = (ParameterTable.Array)element[3853406724U];
			return new ParameterTable.MsgPackArray<uint>(element2);
		}
		/// <summary>
		/// 数増加分のList
		/// </summary>
		public ParameterTable.IArray<long> getAddCounts(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return null;
			}
			// A long list, the widest element type among this class's lists.
			ParameterTable.Array element2 = (ParameterTable.Array)element[2282812752U];
			return new ParameterTable.MsgPackArray<long>(element2);
		}


		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// 確率増加キャットIDのList
		/// </summary>
		public ParameterTable.IArray<uint> getAddRatioCatalogIds(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			// The same two-step cast and wrap as the string overload, here looked up by keyHash.
			ParameterTable.Array element2 = (ParameterTable.Array)element[4151652518U];
			return new ParameterTable.MsgPackArray<uint>(element2);
		}
		/// <summary>
		/// 確率増加分のList
		/// </summary>
		public ParameterTable.IArray<int> getAddRatios(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			ParameterTable.Array element2 = (ParameterTable.Array)element[3949928565U];
			return new ParameterTable.MsgPackArray<int>(element2);
		}
		/// <summary>
		/// 数加算キャットIDのList
		/// </summary>
		public ParameterTable.IArray<uint> getAddCountCatalogIds(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			ParameterTable.Array element2 = (ParameterTable.Array)element[3853406724U];
			return new ParameterTable.MsgPackArray<uint>(element2);
		}
		/// <summary>
		/// 数増加分のList
		/// </summary>
		public ParameterTable.IArray<long> getAddCounts(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return null;
			}
			ParameterTable.Array element2 = (ParameterTable.Array)element[2282812752U];
			// The long list by keyHash. Null is returned on a missing row.
			return new ParameterTable.MsgPackArray<long>(element2);
		}
	}

	// ( mainly equals to "Age_Limit" )
	public class Age_LimitTableAccessorBase : MsgPackTableAccessorBase {
		public Age_LimitTableAccessorBase(string tableName, bool isResources = false)
		{
			// For tableName "Age_Limit", the file argument becomes "Age_Limit.json".
			reset(tableName+".json", tableName, isResources);
		}

		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// 年船確認年レンジ・開始
		/// </summary>
		public int getFromAge(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// The start and the end of the range are two separate int fields, each read on its
			// own.
			return PMath.NumericalConvert.ToInt32(element[2280802921U]);
		}
		/// <summary>
		/// 年船確認年レンジ・終了
		/// </summary>
		public int getToAge(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// Converted to int through ToInt32. A missing row gives 0, the same as getFromAge.
			return PMath.NumericalConvert.ToInt32(element[3473529095U]);
		}
		/// <summary>
		/// コミュニティ機能可か
		/// </summary>
		public bool getCommunity(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return false;
			}
			// Unlike the numeric getters, bools are cast directly instead of going through
			// NumericalConvert. A missing row gives false.
			return (bool)element[459292723U];
		}
		/// <summary>
		/// 毎日のチャージ可能か
		/// </summary>
		public bool getCharge(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return false;
			}
			// Another directly cast bool under its own field key. It is false when no row is
			// found.
			return (bool)element[1433117748U];
		}
		/// <summary>
		/// 毎日のチャージ上限
		/// </summary>
		public int getChargeLimit(string key)
		{
			ParameterTable.Map element = get(key);
			if (element == null)
			{
				return 0;
			}
			// An int limit through ToInt32. A missing row gives 0.
			return PMath.NumericalConvert.ToInt32(element[2880559776U]);
		}


		/// <summary>
		/// 識別子
		/// </summary>
		public string getId(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return string.Empty;
			}
			return (string)element[3208210256U];
		}
		/// <summary>
		/// 年船確認年レンジ・開始
		/// </summary>
		public int getFromAge(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(element[2280802921U]);
		}
		/// <summary>
		/// 年船確認年レンジ・終了
		/// </summary>
		public int getToAge(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			return PMath.NumericalConvert.ToInt32(element[3473529095U]);
		}
		/// <summary>
		/// コミュニティ機能可か
		/// </summary>
		public bool getCommunity(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return false;
			}
			// The same bool field as getCommunity(string), with the same false default.
			return (bool)element[459292723U];
		}
		/// <summary>
		/// 毎日のチャージ可能か
		/// </summary>
		public bool getCharge(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return false;
			}
			return (bool)element[1433117748U];
		}
		/// <summary>
		/// 毎日のチャージ上限
		/// </summary>
		public int getChargeLimit(uint keyHash)
		{
			ParameterTable.Map element = get(keyHash);
			if (element == null)
			{
				return 0;
			}
			// The keyHash version of getChargeLimit reads the same field key and returns 0 for a
			// missing row.
			return PMath.NumericalConvert.ToInt32(element[2880559776U]);
		}
	}
}
