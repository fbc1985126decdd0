/*
 * Reads per-row growth values from the table loaded under tableName through the base accessor.
 * Scalar getters convert their field to short and return 0 for a missing row. getLongAttr and
 * getShortAttr return null for a missing row; otherwise they wrap the stored ParameterTable.Array
 * in a typed MsgPackArray<short>. Each getter has a text-key overload and a uint-key overload that
 * read the same field key.
 */
namespace MsgPackTable
{
	public class Quality_GrowthTableAccessorBase : MsgPackTableAccessorBase
	{
		public Quality_GrowthTableAccessorBase(string tableName, bool isResources = false)
		{
			// As in the other accessors, tableName plus ".json" is the file name passed to reset.
			reset(tableName + ".json", tableName, isResources);
		}

		public short getHp(string key)
		{
			ParameterTable.Map r = get(key);
			// Converted to short through NumericalConvert. A missing row gives 0, the same as a
			// stored 0.
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)3170402924u]);
		}

		public short getSpd(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)3424048044u]);
		}

		public short getDef(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)214229345u]);
		}

		public short getLongAtk(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)1212195107u]);
		}

		public ParameterTable.IArray<short> getLongAttr(string key)
		{
			ParameterTable.Map r = get(key);
			// Unlike the scalar getters, a missing row gives null rather than an empty array, so
			// callers must check for null.
			if(r == null)
				return null;

			// The field is cast directly to ParameterTable.Array, so it must hold an array. A new
			// MsgPackArray<short> wrapper is built on every call.
			ParameterTable.Array v = (ParameterTable.Array)r[(uint)58507472u];
			return new ParameterTable.MsgPackArray<short>(v);
		}

		public short getShortAtk(string key)
		{
			ParameterTable.Map r = get(key);
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)2166526374u]);
		}

		public ParameterTable.IArray<short> getShortAttr(string key)
		{
			ParameterTable.Map r = get(key);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)2657604943u];
			return new ParameterTable.MsgPackArray<short>(v);
		}

		public short getHp(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)3170402924u]);
		}

		public short getSpd(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)3424048044u]);
		}

		public short getDef(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)214229345u]);
		}

		public short getLongAtk(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)1212195107u]);
		}

		public ParameterTable.IArray<short> getLongAttr(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)58507472u];
			return new ParameterTable.MsgPackArray<short>(v);
		}

		public short getShortAtk(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			return r == null ? (short)0 : PMath.NumericalConvert.ToInt16(r[(uint)2166526374u]);
		}

		public ParameterTable.IArray<short> getShortAttr(uint keyHash)
		{
			ParameterTable.Map r = get(keyHash);
			if(r == null)
				return null;

			ParameterTable.Array v = (ParameterTable.Array)r[(uint)2657604943u];
			return new ParameterTable.MsgPackArray<short>(v);
		}
	}
}
