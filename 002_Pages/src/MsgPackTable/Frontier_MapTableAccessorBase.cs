/*
 * Reads typed fields out of one MessagePack-backed parameter table, one row per key. The
 * constructor points the inherited accessor at the table through reset. Each getter then fetches
 * the row with the inherited get, returns a fixed fallback when get yields null, and otherwise
 * reads one column by a constant uint key. Every column has two getters: one takes a string key
 * and one takes a uint keyHash. Both read the same column constant, so the two getters for a
 * column must change together or they will read different columns.
 */
namespace MsgPackTable
{
	/// <summary>
	/// All row access goes through the inherited get overloads and the indexer of
	/// ParameterTable.Map. This class holds no state of its own, so every call looks the row up
	/// again.
	/// </summary>
	public class Frontier_MapTableAccessorBase : global::MsgPackTableAccessorBase
	{
		public Frontier_MapTableAccessorBase(global::System.String tableName, global::System.Boolean isResources = false)
		{
			// Runs after the implicit parameterless base constructor. The first argument is the
			// table name with ".json" appended, the second is the bare name, and isResources is
			// passed through unchanged. For example, a tableName of "stage" gives
			// reset("stage.json", "stage", false) when the default is kept.
			reset(tableName + ".json", tableName, isResources);
		}

		// id : string
		public global::System.String getId(global::System.String key)
		{
			// The string-key getters start with this lookup, and their keyHash twins further down
			// use get(keyHash) instead. What get returns for an unknown or null key is decided in
			// the base class. This code only handles the null result.
			global::ParameterTable.Map map = get(key);
			// A null row is the only failure these getters handle themselves. A row that exists
			// but lacks the column, or holds a value of another type, is passed on to the indexer
			// and cast below.
			if (map == null)
			{
				// String columns fall back to String.Empty rather than null, so callers cannot
				// tell a missing row from an empty cell by the result alone.
				return global::System.String.Empty;
			}
			// String columns use a plain cast on the indexer result, unlike the numeric columns,
			// which go through PMath.NumericalConvert. The stored value has to be usable as a
			// string as it is.
			return (global::System.String)(map[3208210256U]);
		}
		// sortPriority : float
		public global::System.Single getSortPriority(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				// A missing row reads as 0f. That value can also be a real cell value, so it does
				// not by itself show that the row was absent.
				return (global::System.Single)0f;
			}
			// The numeric column goes through PMath.NumericalConvert.ToSingle before the float
			// cast, so the stored number does not have to be a float already.
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[1244418545U]);
		}
		// titleIndex : System.Byte
		public global::System.Byte getTitleIndex(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				// Byte columns fall back to 0 when the row is absent.
				return (global::System.Byte)0;
			}
			// The same conversion route as the float columns, here through ToByte. What happens
			// for a stored value outside 0 to 255 is decided by NumericalConvert, not by this
			// code.
			return (global::System.Byte)PMath.NumericalConvert.ToByte(map[1464722017U]);
		}
		// msgTableName : string
		public global::System.String getMsgTableName(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1203000537U]);
		}
		// name : string
		public global::System.String getName(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1579384326U]);
		}
		// bgm : string
		public global::System.String getBgm(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[2913806041U]);
		}
		// isFinalMap : bool
		public global::System.Boolean getIsFinalMap(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				// Boolean columns fall back to false for a missing row.
				return (global::System.Boolean)false;
			}
			// Booleans get no conversion helper: the double cast needs the stored value to be a
			// real bool, so a numeric 0 or 1 in the table is not turned into false or true here.
			return (global::System.Boolean)(bool)(map[1165440933U]);
		}
		// showTotalHexNum : bool
		public global::System.Boolean getShowTotalHexNum(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Boolean)false;
			}
			// Same boolean pattern as the column above, with its own column key.
			return (global::System.Boolean)(bool)(map[346646744U]);
		}
		// canGiveUp : bool
		public global::System.Boolean getCanGiveUp(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Boolean)false;
			}
			return (global::System.Boolean)(bool)(map[1439776540U]);
		}
		// giveUpGemCost
		public global::System.Single getGiveUpGemCost(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			// The float-valued cost and ratio columns here and below all use the ToSingle route,
			// and a missing row gives 0f.
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[1571064844U]);
		}
		// giveUpCost
		public global::System.Single getGiveUpCost(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[2936088192U]);
		}
		// subcontractRatio
		public global::System.Single getSubcontractRatio(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[1173916823U]);
		}
		// bgPrefab : string
		public global::System.String getBgPrefab(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[2845399981U]);
		}
		// frontierId : uint32
		public global::System.UInt32 getFrontierId(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				// Unsigned id columns fall back to 0u when the row is absent.
				return (global::System.UInt32)0u;
			}
			// Goes through NumericalConvert.ToUInt32, so the stored integer form may differ from
			// uint32.
			return (global::System.UInt32)PMath.NumericalConvert.ToUInt32(map[119325268U]);
		}
		// clearRewardCatalogIds : uint32>
		public global::ParameterTable.IArray<global::System.UInt32> getClearRewardCatalogIds(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				// Array getters return null for a missing row, unlike the scalar getters, which
				// return 0, false or String.Empty. Callers must null-check before reading the
				// result.
				return null;
			}
			// The column value is cast to ParameterTable.Array with no conversion step.
			global::ParameterTable.Array array = (global::ParameterTable.Array)(map[1288702662U]);
			// A new MsgPackArray wrapper is built on each call around the stored array, typed here
			// as uint.
			return new global::ParameterTable.MsgPackArray<global::System.UInt32>(array);
		}
		// clearRewardCounts : int32>
		public global::ParameterTable.IArray<global::System.Int32> getClearRewardCounts(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array array = (global::ParameterTable.Array)(map[4239083226U]);
			// The same wrapping pattern, with int as the element type. The clear and complete
			// reward columns come as separate id and count arrays, so matching them by position is
			// left to the caller.
			return new global::ParameterTable.MsgPackArray<global::System.Int32>(array);
		}
		// completeRewardCatalogIds : uint32>
		public global::ParameterTable.IArray<global::System.UInt32> getCompleteRewardCatalogIds(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array array = (global::ParameterTable.Array)(map[576016040U]);
			// A uint-typed wrapper around its own column, built fresh on each call.
			return new global::ParameterTable.MsgPackArray<global::System.UInt32>(array);
		}
		// completeRewardCounts : int32>
		public global::ParameterTable.IArray<global::System.Int32> getCompleteRewardCounts(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array array = (global::ParameterTable.Array)(map[3923880462U]);
			// An int-typed wrapper. A missing row gives null, not an empty array.
			return new global::ParameterTable.MsgPackArray<global::System.Int32>(array);
		}
		// tutoTipsId : uint32
		public global::System.UInt32 getTutoTipsId(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.UInt32)0u;
			}
			return (global::System.UInt32)PMath.NumericalConvert.ToUInt32(map[2787708973U]);
		}
		// hitokoeId : uint32
		public global::System.UInt32 getHitokoeId(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.UInt32)0u;
			}
			// Like the other uint columns, this one converts through ToUInt32 and falls back to
			// 0u.
			return (global::System.UInt32)PMath.NumericalConvert.ToUInt32(map[2269920506U]);
		}
		// hintMesIdFirst : string
		public global::System.String getHintMesIdFirst(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			// Each of the three hint-message columns is a separate string column. They read
			// independently and share only the String.Empty fallback.
			return (global::System.String)(map[3771347753U]);
		}
		// hintMesIdClear : string
		public global::System.String getHintMesIdClear(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[2534026360U]);
		}
		// hintMesIdComplete : string
		public global::System.String getHintMesIdComplete(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1949123677U]);
		}
		// itemName0 : string
		public global::System.String getItemName0(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			// The numbered item name and image columns, 0 through 5, each have their own constant
			// key. The number in a getter's name does not take part in the lookup, so no loop or
			// index can reach them.
			return (global::System.String)(map[1228030606U]);
		}
		// itemImg0 : string
		public global::System.String getItemImg0(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[558645212U]);
		}
		// itemName1 : string
		public global::System.String getItemName1(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1043690008U]);
		}
		// itemImg1 : string
		public global::System.String getItemImg1(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1447759690U]);
		}
		// itemName2 : string
		public global::System.String getItemName2(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[2805736354U]);
		}
		// itemImg2 : string
		public global::System.String getItemImg2(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[3477233392U]);
		}
		// itemName3 : string
		public global::System.String getItemName3(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[3493532468U]);
		}
		// itemImg3 : string
		public global::System.String getItemImg3(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[3091557990U]);
		}
		// itemName4 : string
		public global::System.String getItemName4(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1314883223U]);
		}
		// itemImg4 : string
		public global::System.String getItemImg4(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[639761349U]);
		}
		// itemName5 : string
		public global::System.String getItemName5(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[962115073U]);
		}
		// itemImg5 : string
		public global::System.String getItemImg5(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			// This is the last of the string-key getters. The keyHash overloads that follow repeat
			// each column in the same order.
			return (global::System.String)(map[1361496915U]);
		}
		// id : string
		public global::System.String getId(global::System.UInt32 keyHash)
		{
			// From here on the getters take a uint keyHash and call get(keyHash). Fallbacks, casts
			// and column constants match their string-key twins exactly. Only the row lookup
			// differs.
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			// This must be the same column constant as getId(string) so that both overloads read
			// one column.
			return (global::System.String)(map[3208210256U]);
		}
		// sortPriority : float
		public global::System.Single getSortPriority(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			// The same ToSingle conversion and 0f fallback as the string-key overload.
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[1244418545U]);
		}
		// titleIndex : System.Byte
		public global::System.Byte getTitleIndex(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Byte)0;
			}
			// Byte conversion through ToByte, matching the string-key version.
			return (global::System.Byte)PMath.NumericalConvert.ToByte(map[1464722017U]);
		}
		// msgTableName : string
		public global::System.String getMsgTableName(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1203000537U]);
		}
		// name : string
		public global::System.String getName(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1579384326U]);
		}
		// bgm : string
		public global::System.String getBgm(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[2913806041U]);
		}
		// isFinalMap : bool
		public global::System.Boolean getIsFinalMap(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Boolean)false;
			}
			// The double cast needs a stored bool here too, with no numeric coercion.
			return (global::System.Boolean)(bool)(map[1165440933U]);
		}
		// showTotalHexNum : bool
		public global::System.Boolean getShowTotalHexNum(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Boolean)false;
			}
			return (global::System.Boolean)(bool)(map[346646744U]);
		}
		// canGiveUp : bool
		public global::System.Boolean getCanGiveUp(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Boolean)false;
			}
			return (global::System.Boolean)(bool)(map[1439776540U]);
		}
		// giveUpGemCost
		public global::System.Single getGiveUpGemCost(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[1571064844U]);
		}
		// giveUpCost
		public global::System.Single getGiveUpCost(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[2936088192U]);
		}
		// subcontractRatio
		public global::System.Single getSubcontractRatio(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[1173916823U]);
		}
		// bgPrefab : string
		public global::System.String getBgPrefab(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[2845399981U]);
		}
		// frontierId : uint32
		public global::System.UInt32 getFrontierId(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.UInt32)0u;
			}
			// Converts through ToUInt32 and gives 0u for a missing row, the same as the string-key
			// version.
			return (global::System.UInt32)PMath.NumericalConvert.ToUInt32(map[119325268U]);
		}
		// clearRewardCatalogIds : uint32>
		public global::ParameterTable.IArray<global::System.UInt32> getClearRewardCatalogIds(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				// Returns null here as well, so callers of either overload need the same null
				// check.
				return null;
			}
			global::ParameterTable.Array array = (global::ParameterTable.Array)(map[1288702662U]);
			// Each call allocates a new wrapper. Callers reading several elements should keep the
			// returned object rather than call the getter again.
			return new global::ParameterTable.MsgPackArray<global::System.UInt32>(array);
		}
		// clearRewardCounts : int32>
		public global::ParameterTable.IArray<global::System.Int32> getClearRewardCounts(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array array = (global::ParameterTable.Array)(map[4239083226U]);
			return new global::ParameterTable.MsgPackArray<global::System.Int32>(array);
		}
		// completeRewardCatalogIds : uint32>
		public global::ParameterTable.IArray<global::System.UInt32> getCompleteRewardCatalogIds(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array array = (global::ParameterTable.Array)(map[576016040U]);
			return new global::ParameterTable.MsgPackArray<global::System.UInt32>(array);
		}
		// completeRewardCounts : int32>
		public global::ParameterTable.IArray<global::System.Int32> getCompleteRewardCounts(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			global::ParameterTable.Array array = (global::ParameterTable.Array)(map[3923880462U]);
			// The last array column, an int-typed wrapper over its own key.
			return new global::ParameterTable.MsgPackArray<global::System.Int32>(array);
		}
		// tutoTipsId : uint32
		public global::System.UInt32 getTutoTipsId(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.UInt32)0u;
			}
			return (global::System.UInt32)PMath.NumericalConvert.ToUInt32(map[2787708973U]);
		}
		// hitokoeId : uint32
		public global::System.UInt32 getHitokoeId(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.UInt32)0u;
			}
			return (global::System.UInt32)PMath.NumericalConvert.ToUInt32(map[2269920506U]);
		}
		// hintMesIdFirst : string
		public global::System.String getHintMesIdFirst(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			// Hint-message strings, read by a plain cast with a String.Empty fallback.
			return (global::System.String)(map[3771347753U]);
		}
		// hintMesIdClear : string
		public global::System.String getHintMesIdClear(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[2534026360U]);
		}
		// hintMesIdComplete : string
		public global::System.String getHintMesIdComplete(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1949123677U]);
		}
		// itemName0 : string
		public global::System.String getItemName0(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			// The item name and image columns repeat here for the keyHash lookup, each with the
			// same constant as in the string-key set.
			return (global::System.String)(map[1228030606U]);
		}
		// itemImg0 : string
		public global::System.String getItemImg0(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[558645212U]);
		}
		// itemName1 : string
		public global::System.String getItemName1(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1043690008U]);
		}
		// itemImg1 : string
		public global::System.String getItemImg1(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1447759690U]);
		}
		// itemName2 : string
		public global::System.String getItemName2(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[2805736354U]);
		}
		// itemImg2 : string
		public global::System.String getItemImg2(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[3477233392U]);
		}
		// itemName3 : string
		public global::System.String getItemName3(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[3493532468U]);
		}
		// itemImg3 : string
		public global::System.String getItemImg3(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[3091557990U]);
		}
		// itemName4 : string
		public global::System.String getItemName4(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1314883223U]);
		}
		// itemImg4 : string
		public global::System.String getItemImg4(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[639761349U]);
		}
		// itemName5 : string
		public global::System.String getItemName5(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[962115073U]);
		}
		// itemImg5 : string
		public global::System.String getItemImg5(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			// The final getter. Any column added to the table needs a matching pair of getters,
			// string and keyHash, sharing one constant.
			return (global::System.String)(map[1361496915U]);
		}

	}
}
