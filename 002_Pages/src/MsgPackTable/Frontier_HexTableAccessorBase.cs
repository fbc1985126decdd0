/*
 * Reads typed fields out of the rows of a table held by MsgPackTableAccessorBase, with one getter
 * per column in two forms: a string key and a uint keyHash. The constructor passes the table name
 * to the inherited reset. Every getter fetches a whole row through the inherited get and returns a
 * fixed default if that row is null. Otherwise it indexes the row by a fixed numeric column key.
 * Numeric columns are narrowed to the return type with NumericalConvert, string and bool columns
 * are cast directly, and array columns are wrapped in a new MsgPackArray. The class keeps no
 * fields, so all row data lives in the base class.
 */
using PMath;
using ParameterTable;

namespace MsgPackTable {
	/// <summary>
	/// The constructor's only work is this reset call, which gets the table name twice: once with
	/// ".json" appended and once unchanged. For example, "Frontier_Hex" is passed as
	/// "Frontier_Hex.json" and "Frontier_Hex". isResources defaults to false and is passed through
	/// as given.
	/// </summary>
	public class Frontier_HexTableAccessorBase:MsgPackTableAccessorBase {		public Frontier_HexTableAccessorBase(string tableName, bool isResources = false) {
			reset(tableName + ".json", tableName, isResources);
		}

		/// <summary>
		/// Every getter follows the same steps: look the row up, return a default if get gives
		/// null, otherwise read one column. The default covers only a missing row, because the
		/// column read itself is unguarded. A stored empty string looks the same to a caller as a
		/// missing key.
		/// </summary>
		public string getId(string key) {
			Map _row = get(key);
			if (_row == null) {
				return string.Empty;
			}
			// Strings are cast directly instead of going through NumericalConvert as the numeric
			// columns do.
			return (string)_row[3208210256];
		}

		/// <summary>
		/// A missing row returns 0, so callers cannot tell a stored coordinate of 0 from an absent
		/// key.
		/// </summary>
		public int getX(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			// The same column key appears again in the keyHash overload below. Changing a key
			// means editing both copies.
			return NumericalConvert.ToInt32(_row[2363233923]);
		}

		public int getY(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[4225443349]);
		}

		public int getHexType(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[3104231184]);
		}

		public int getTerminationHex(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[136138171]);
		}

		/// <summary>
		/// Array getters return null for a missing row. Scalar getters fall back to 0, false or
		/// string.Empty instead, so callers must null-check only the array results.
		/// </summary>
		public IArray<uint> getPremiseHex(string key) {
			Map _row = get(key);
			if (_row == null) {
				return null;
			}
			// Each call builds a new MsgPackArray over the row's Array. Two calls for the same key
			// therefore return two distinct wrapper objects.
			Array rowValue = (Array)_row[475069551];
			return new MsgPackArray<uint>(rowValue);
		}

		/// <summary>
		/// This getter has the same shape as getPremiseHex, but its elements are byte, while the
		/// buff, premise and reward lists use uint.
		/// </summary>
		public IArray<byte> getRequireMapItems(string key) {
			Map _row = get(key);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[397102960];
			return new MsgPackArray<byte>(rowValue);
		}

		/// <summary>
		/// A missing row reads as false, which is the same result as a row whose stored flag is
		/// false.
		/// </summary>
		public bool getCanGiveUp(string key) {
			Map _row = get(key);
			if (_row == null) {
				return false;
			}
			return (bool)_row[1439776540];
		}

		public int getGiveUpCost(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[2936088192]);
		}

		/// <summary>
		/// The lock, unlock and clear buff lists come from three separate columns, and each call
		/// repeats the row lookup.
		/// </summary>
		public IArray<uint> getLockBuffs(string key) {
			Map _row = get(key);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[1172012378];
			return new MsgPackArray<uint>(rowValue);
		}

		public IArray<uint> getUnlockBuffs(string key) {
			Map _row = get(key);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[2282623594];
			return new MsgPackArray<uint>(rowValue);
		}

		public IArray<uint> getClearBuffs(string key) {
			Map _row = get(key);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[1477369923];
			return new MsgPackArray<uint>(rowValue);
		}

		public string getQuestId(string key) {
			Map _row = get(key);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[2623077981];
		}

		public ushort getRecomLv(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt16(_row[2798708270]);
		}

		/// <summary>
		/// The four offset getters convert with ToInt16, so they can return negative values. A
		/// missing row gives 0.
		/// </summary>
		public short getZakoLevelOffset(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt16(_row[1207059662]);
		}

		public short getBossLevelOffset(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt16(_row[3767834444]);
		}

		public short getZakoRoundOffset(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt16(_row[4216870206]);
		}

		public short getBossRoundOffset(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt16(_row[1547601596]);
		}

		/// <summary>
		/// The two attr getters use unsigned ToUInt32, unlike the signed offsets above them.
		/// </summary>
		public uint getZakoAttr(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[2301253971]);
		}

		public uint getBossAttr(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[1021244133]);
		}

		public ushort getSupportType(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt16(_row[2050648133]);
		}

		/// <summary>
		/// The two script-id getters and getScenario return string.Empty for a missing row, the
		/// same as a stored empty string.
		/// </summary>
		public string getBeforeScriptId(string key) {
			Map _row = get(key);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[2940423136];
		}

		public string getAfterScriptId(string key) {
			Map _row = get(key);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[1552065297];
		}

		public string getScenario(string key) {
			Map _row = get(key);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[1044760792];
		}

		public uint getHitokoeId(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[2269920506]);
		}

		public bool getShowHitokoeAgain(string key) {
			Map _row = get(key);
			if (_row == null) {
				return false;
			}
			return (bool)_row[3622181648];
		}

		public string getName(string key) {
			Map _row = get(key);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[1579384326];
		}

		public string getDesc(string key) {
			Map _row = get(key);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[196455508];
		}

		public uint getMapId(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[462417370]);
		}

		public uint getTips(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[1680621832]);
		}

		/// <summary>
		/// This float column is read through ToSingle. A missing row gives 0, indistinguishable
		/// from a stored priority of 0.
		/// </summary>
		public float getSortPriority(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToSingle(_row[1244418545]);
		}

		/// <summary>
		/// ToByte narrows the stored value to the byte return type.
		/// </summary>
		public byte getTitleIndex(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToByte(_row[1464722017]);
		}

		/// <summary>
		/// Catalog ids and counts live in separate columns. Reading both means two calls and two
		/// row lookups.
		/// </summary>
		public IArray<uint> getFirstRewardCatalogIds(string key) {
			Map _row = get(key);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[1061580078];
			return new MsgPackArray<uint>(rowValue);
		}

		public IArray<uint> getFirstRewardCounts(string key) {
			Map _row = get(key);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[2315698185];
			return new MsgPackArray<uint>(rowValue);
		}

		/// <summary>
		/// This byte-element array is built the same way as getRequireMapItems.
		/// </summary>
		public IArray<byte> getItemHintIndexes(string key) {
			Map _row = get(key);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[1090286946];
			return new MsgPackArray<byte>(rowValue);
		}

		/// <summary>
		/// The two open-level getters read separate columns and convert both to int.
		/// </summary>
		public int getOpenPlayerLv(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[3961722622]);
		}

		public int getOpenPlayerMultiLv(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[3057952009]);
		}

		public uint getPartId(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[3877112585]);
		}

		public uint getChapterId(string key) {
			Map _row = get(key);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[2595353692]);
		}

		/// <summary>
		/// getBuff is a uint list kept in its own column, apart from the lock, unlock and clear
		/// buff lists.
		/// </summary>
		public IArray<uint> getBuff(string key) {
			Map _row = get(key);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[1965507171];
			return new MsgPackArray<uint>(rowValue);
		}

		/// <summary>
		/// Each getter from here on repeats one above but finds the row with a uint keyHash through
		/// the get(uint) overload. Column keys, conversions and defaults match the string-key
		/// versions one for one, so the two halves must be kept in step.
		/// </summary>
		public string getId(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[3208210256];
		}

		public int getX(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[2363233923]);
		}

		public int getY(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[4225443349]);
		}

		public int getHexType(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[3104231184]);
		}

		public int getTerminationHex(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[136138171]);
		}

		/// <summary>
		/// As in the string-key form, a missing row gives null here rather than an empty array.
		/// </summary>
		public IArray<uint> getPremiseHex(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[475069551];
			return new MsgPackArray<uint>(rowValue);
		}

		public IArray<byte> getRequireMapItems(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[397102960];
			return new MsgPackArray<byte>(rowValue);
		}

		/// <summary>
		/// The direct bool cast is unchanged from the string-key form. Only a missing row falls
		/// back to false.
		/// </summary>
		public bool getCanGiveUp(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return false;
			}
			return (bool)_row[1439776540];
		}

		public int getGiveUpCost(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[2936088192]);
		}

		public IArray<uint> getLockBuffs(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[1172012378];
			return new MsgPackArray<uint>(rowValue);
		}

		public IArray<uint> getUnlockBuffs(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[2282623594];
			return new MsgPackArray<uint>(rowValue);
		}

		public IArray<uint> getClearBuffs(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[1477369923];
			return new MsgPackArray<uint>(rowValue);
		}

		public string getQuestId(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[2623077981];
		}

		public ushort getRecomLv(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt16(_row[2798708270]);
		}

		/// <summary>
		/// This is a signed short through ToInt16, matching the string-key version. Zero comes back
		/// for a missing row.
		/// </summary>
		public short getZakoLevelOffset(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt16(_row[1207059662]);
		}

		public short getBossLevelOffset(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt16(_row[3767834444]);
		}

		public short getZakoRoundOffset(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt16(_row[4216870206]);
		}

		public short getBossRoundOffset(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt16(_row[1547601596]);
		}

		public uint getZakoAttr(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[2301253971]);
		}

		public uint getBossAttr(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[1021244133]);
		}

		public ushort getSupportType(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt16(_row[2050648133]);
		}

		public string getBeforeScriptId(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[2940423136];
		}

		public string getAfterScriptId(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[1552065297];
		}

		public string getScenario(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[1044760792];
		}

		public uint getHitokoeId(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[2269920506]);
		}

		/// <summary>
		/// A missing row returns false, the same as a stored false.
		/// </summary>
		public bool getShowHitokoeAgain(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return false;
			}
			return (bool)_row[3622181648];
		}

		public string getName(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[1579384326];
		}

		public string getDesc(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return string.Empty;
			}
			return (string)_row[196455508];
		}

		public uint getMapId(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[462417370]);
		}

		public uint getTips(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[1680621832]);
		}

		/// <summary>
		/// A missing row returns 0 here as well, matching a stored zero priority.
		/// </summary>
		public float getSortPriority(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToSingle(_row[1244418545]);
		}

		public byte getTitleIndex(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToByte(_row[1464722017]);
		}

		/// <summary>
		/// This getter creates a fresh MsgPackArray on every call, just like its string-key twin.
		/// </summary>
		public IArray<uint> getFirstRewardCatalogIds(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[1061580078];
			return new MsgPackArray<uint>(rowValue);
		}

		public IArray<uint> getFirstRewardCounts(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[2315698185];
			return new MsgPackArray<uint>(rowValue);
		}

		public IArray<byte> getItemHintIndexes(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[1090286946];
			return new MsgPackArray<byte>(rowValue);
		}

		public int getOpenPlayerLv(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[3961722622]);
		}

		public int getOpenPlayerMultiLv(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToInt32(_row[3057952009]);
		}

		public uint getPartId(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[3877112585]);
		}

		public uint getChapterId(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return 0;
			}
			return NumericalConvert.ToUInt32(_row[2595353692]);
		}

		/// <summary>
		/// This is the last keyHash getter. It mirrors getBuff(string key) with the same column key
		/// and the same null result for a missing row.
		/// </summary>
		public IArray<uint> getBuff(uint keyHash) {
			Map _row = get(keyHash);
			if (_row == null) {
				return null;
			}
			Array rowValue = (Array)_row[1965507171];
			return new MsgPackArray<uint>(rowValue);
		}
	}
}
