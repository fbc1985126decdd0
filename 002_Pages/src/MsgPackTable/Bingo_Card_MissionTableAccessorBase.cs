/*
 * Reads bingo card mission rows: a float id, a string array of values, catalog-ID and count
 * arrays, a category id and a signed-byte sprite id. Each getter takes a string key or a uint key
 * hash, looks the row up with @get and reads one fixed field. Null rows give 0, 0f or null. The
 * constructor points the base accessor at tableName plus ".json".
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Bingo_Card_MissionTableAccessorBase : MsgPackTableAccessorBase
	{
		public Bingo_Card_MissionTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}

		/// <summary>
		/// Unlike the string getId in the card and category accessors, this id is read with
		/// ToSingle as a float, though it uses the same field constant. A null row returns 0f.
		/// </summary>
		public float getId (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return 0f;
			return PMath.NumericalConvert.ToSingle(result[3208210256u]);
		}

		/// <summary>
		/// The only string-typed array among these accessors; returns null for a null row.
		/// </summary>
		public IArray<string> getValues (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[984042726u];
			return new MsgPackArray<string>(result2);
		}

		/// <summary>
		/// Catalog IDs and counts sit under separate fields, and no length check ties them together
		/// here.
		/// </summary>
		public IArray<uint> getCatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[3807003316u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getCounts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[3090617915u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Converted with ToUInt32; a null row gives 0.
		/// </summary>
		public uint getCategoryId (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToUInt32(result[2620853105u]);
		}

		/// <summary>
		/// Narrowed to sbyte by NumericalConvert.ToSByte; a null row returns 0.
		/// </summary>
		public sbyte getSpriteId (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToSByte(result[3094892490u]);
		}

		/// <summary>
		/// The hash-keyed overloads mirror the string-key ones above, field for field, including
		/// the float id.
		/// </summary>
		public float getId (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return 0f;
			return PMath.NumericalConvert.ToSingle(result[3208210256u]);
		}

		public IArray<string> getValues (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[984042726u];
			return new MsgPackArray<string>(result2);
		}

		public IArray<uint> getCatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[3807003316u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getCounts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[3090617915u];
			return new MsgPackArray<uint>(result2);
		}

		public uint getCategoryId (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToUInt32(result[2620853105u]);
		}

		public sbyte getSpriteId (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return 0;
			return PMath.NumericalConvert.ToSByte(result[3094892490u]);
		}
	}
}
