/*
 * Reads typed fields out of one MessagePack-backed parameter table, one row per key. reset in the
 * constructor binds the inherited accessor to the table. Each getter then finds the row with the
 * inherited get, falls back to a fixed value when get yields null, and otherwise reads one column
 * by a constant uint key. Scalars are converted through PMath.NumericalConvert or plain-cast, and
 * arrays are wrapped in a new MsgPackArray. The string-key and keyHash getters read identical
 * column constants and must stay paired.
 */
namespace MsgPackTable
{
	/// <summary>
	/// This class holds no fields. Every getter does a fresh row lookup through the base class.
	/// </summary>
	public class FunnelparamsTableAccessorBase : global::MsgPackTableAccessorBase
	{
		public FunnelparamsTableAccessorBase(global::System.String tableName, global::System.Boolean isResources = false)
		{
			// For a tableName of "stage" this calls reset("stage.json", "stage", isResources),
			// after the implicit base constructor has run.
			reset(tableName + ".json", tableName, isResources);
		}

		// id : string
		public global::System.String getId(global::System.String key)
		{
			// The string-key getters begin here. The row comes from the inherited get, and a null
			// row is the only case handled locally.
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			// A plain string cast, with String.Empty returned when the row is absent.
			return (global::System.String)(map[3208210256U]);
		}
		// time : float32
		public global::System.Single getTime(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			// Floats pass through NumericalConvert.ToSingle, so the stored number need not be a
			// float already. A missing row gives 0f.
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[1872009285U]);
		}
		// count : float32
		public global::System.Single getCount(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[2245608546U]);
		}
		// shotId : string
		public global::System.String getShotId(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[3471807636U]);
		}
		// openType : float32
		public global::System.Single getOpenType(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[4078095771U]);
		}
		// openValues : float32>
		public global::ParameterTable.IArray<global::System.Single> getOpenValues(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				// The array getters return null, not an empty array, when the row is missing.
				return null;
			}
			// Unlike the first file, the cast and the wrapping happen in one expression. A new
			// MsgPackArray over the stored array is made on each call.
			return new global::ParameterTable.MsgPackArray<global::System.Single>((global::ParameterTable.Array)(map[4237198666U]));
		}
		// chaseType : float32
		public global::System.Single getChaseType(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[2095379913U]);
		}
		// chaseValues : float32>
		public global::ParameterTable.IArray<global::System.Single> getChaseValues(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			// A float-typed wrapper over its own column, with null for a missing row.
			return new global::ParameterTable.MsgPackArray<global::System.Single>((global::ParameterTable.Array)(map[1543605748U]));
		}
		// shootType : float32
		public global::System.Single getShootType(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[2844766263U]);
		}
		// shootValues : float32>
		public global::ParameterTable.IArray<global::System.Single> getShootValues(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<global::System.Single>((global::ParameterTable.Array)(map[3498582451U]));
		}
		// exitType : float32
		public global::System.Single getExitType(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			// The type columns are read as floats through ToSingle. Any whole-number meaning is
			// left to the caller.
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[212848748U]);
		}
		// exitValues : float32>
		public global::ParameterTable.IArray<global::System.Single> getExitValues(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<global::System.Single>((global::ParameterTable.Array)(map[3296026964U]));
		}
		// skipShotPhase : sbyte
		public global::System.SByte getSkipShotPhase(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				// SByte columns fall back to 0 when the row is absent.
				return (global::System.SByte)0;
			}
			// Converts through NumericalConvert.ToSByte. Values outside -128 to 127 are handled by
			// that helper, not here.
			return (global::System.SByte)PMath.NumericalConvert.ToSByte(map[2677540959U]);
		}
		// shotInterval : float32
		public global::System.Single getShotInterval(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[3391585734U]);
		}
		// decoyType : byte
		public global::System.Byte getDecoyType(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Byte)0;
			}
			// Byte columns use ToByte and fall back to 0 for a missing row.
			return (global::System.Byte)PMath.NumericalConvert.ToByte(map[3306890395U]);
		}
		// decoyHpType : byte
		public global::System.Byte getDecoyHpType(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Byte)0;
			}
			return (global::System.Byte)PMath.NumericalConvert.ToByte(map[3202371113U]);
		}
		// decoyValue
		public global::System.Single getDecoyValue(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[944852967U]);
		}
		// openEffectId : string
		public global::System.String getOpenEffectId(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			// The effect and sound id columns are plain string casts with a String.Empty fallback.
			return (global::System.String)(map[1798675111U]);
		}
		// exitEffectId : string
		public global::System.String getExitEffectId(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[403946466U]);
		}
		// exitSeId : string
		public global::System.String getExitSeId(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[4257681389U]);
		}
		// commandList : sbyte>
		public global::ParameterTable.IArray<global::System.SByte> getCommandList(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			// The element type here is sbyte, so the wrapper is told to read signed bytes.
			// Changing the generic argument changes how every element is read.
			return new global::ParameterTable.MsgPackArray<global::System.SByte>((global::ParameterTable.Array)(map[3534536061U]));
		}
		// offsets : float32>
		public global::ParameterTable.IArray<global::System.Single> getOffsets(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<global::System.Single>((global::ParameterTable.Array)(map[2642679573U]));
		}
		// nodes : string>
		public global::ParameterTable.IArray<global::System.String> getNodes(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return null;
			}
			// A string-element wrapper. A missing row still gives null rather than an empty list.
			return new global::ParameterTable.MsgPackArray<global::System.String>((global::ParameterTable.Array)(map[490538492U]));
		}
		// keepWorldUp : bool
		public global::System.Boolean getKeepWorldUp(global::System.String key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return (global::System.Boolean)false;
			}
			// The double cast needs a stored bool, with no numeric coercion, and a missing row
			// gives false.
			return (global::System.Boolean)(bool)(map[2688356524U]);
		}
		// id : string
		public global::System.String getId(global::System.UInt32 keyHash)
		{
			// The keyHash overloads start here. They call get(keyHash) and otherwise mirror the
			// string-key getters column by column, in the same order.
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[3208210256U]);
		}
		// time : float32
		public global::System.Single getTime(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[1872009285U]);
		}
		// count : float32
		public global::System.Single getCount(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[2245608546U]);
		}
		// shotId : string
		public global::System.String getShotId(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[3471807636U]);
		}
		// openType : float32
		public global::System.Single getOpenType(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[4078095771U]);
		}
		// openValues : float32>
		public global::ParameterTable.IArray<global::System.Single> getOpenValues(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			// A fresh wrapper per call, or null for a missing row, as in the string-key version.
			return new global::ParameterTable.MsgPackArray<global::System.Single>((global::ParameterTable.Array)(map[4237198666U]));
		}
		// chaseType : float32
		public global::System.Single getChaseType(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[2095379913U]);
		}
		// chaseValues : float32>
		public global::ParameterTable.IArray<global::System.Single> getChaseValues(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<global::System.Single>((global::ParameterTable.Array)(map[1543605748U]));
		}
		// shootType : float32
		public global::System.Single getShootType(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[2844766263U]);
		}
		// shootValues : float32>
		public global::ParameterTable.IArray<global::System.Single> getShootValues(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<global::System.Single>((global::ParameterTable.Array)(map[3498582451U]));
		}
		// exitType : float32
		public global::System.Single getExitType(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[212848748U]);
		}
		// exitValues : float32>
		public global::ParameterTable.IArray<global::System.Single> getExitValues(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<global::System.Single>((global::ParameterTable.Array)(map[3296026964U]));
		}
		// skipShotPhase : sbyte
		public global::System.SByte getSkipShotPhase(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.SByte)0;
			}
			// The same ToSByte conversion and 0 fallback as getSkipShotPhase(string).
			return (global::System.SByte)PMath.NumericalConvert.ToSByte(map[2677540959U]);
		}
		// shotInterval : float32
		public global::System.Single getShotInterval(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[3391585734U]);
		}
		// decoyType : byte
		public global::System.Byte getDecoyType(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Byte)0;
			}
			return (global::System.Byte)PMath.NumericalConvert.ToByte(map[3306890395U]);
		}
		// decoyHpType : byte
		public global::System.Byte getDecoyHpType(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Byte)0;
			}
			return (global::System.Byte)PMath.NumericalConvert.ToByte(map[3202371113U]);
		}
		// decoyValue
		public global::System.Single getDecoyValue(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Single)0f;
			}
			return (global::System.Single)PMath.NumericalConvert.ToSingle(map[944852967U]);
		}
		// openEffectId : string
		public global::System.String getOpenEffectId(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[1798675111U]);
		}
		// exitEffectId : string
		public global::System.String getExitEffectId(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[403946466U]);
		}
		// exitSeId : string
		public global::System.String getExitSeId(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return global::System.String.Empty;
			}
			return (global::System.String)(map[4257681389U]);
		}
		// commandList : sbyte>
		public global::ParameterTable.IArray<global::System.SByte> getCommandList(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			// A signed-byte element wrapper that must match the generic argument of its string-key
			// twin.
			return new global::ParameterTable.MsgPackArray<global::System.SByte>((global::ParameterTable.Array)(map[3534536061U]));
		}
		// offsets : float32>
		public global::ParameterTable.IArray<global::System.Single> getOffsets(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			return new global::ParameterTable.MsgPackArray<global::System.Single>((global::ParameterTable.Array)(map[2642679573U]));
		}
		// nodes : string>
		public global::ParameterTable.IArray<global::System.String> getNodes(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return null;
			}
			// A string-element wrapper. Callers must null-check it.
			return new global::ParameterTable.MsgPackArray<global::System.String>((global::ParameterTable.Array)(map[490538492U]));
		}
		// keepWorldUp : bool
		public global::System.Boolean getKeepWorldUp(global::System.UInt32 keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return (global::System.Boolean)false;
			}
			// The final getter. A new column needs a matching string-key and keyHash pair that
			// shares one constant.
			return (global::System.Boolean)(bool)(map[2688356524U]);
		}

	}
}
