/*
 * Reads buff rows: a string id, a category id, a signed value, a target id, a length, a sort
 * priority and an icon name. The constructor forwards the ".json" file name, the table name and
 * the resources flag to reset. Each getter then fetches a row by string key or uint key hash and
 * converts one field found by its numeric key, or returns the type default when no Map is found.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Frontier_BuffTableAccessorBase : MsgPackTableAccessorBase
	{
		public Frontier_BuffTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}
		public string getId(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)3208210256u];
		}
		/// <summary>
		/// The category id is read as a uint, while Frontier_Buff_CategoryTableAccessorBase returns
		/// its own id as a string.
		/// </summary>
		public uint getCategoryId(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)2620853105u]);
		}
		/// <summary>
		/// The value is a signed int, so negative amounts fit, and a missing row gives 0.
		/// </summary>
		public int getValue(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(int);
			}
			return PMath.NumericalConvert.ToInt32(data[(uint)494360628u]);
		}
		public uint getTargetId(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)962958965u]);
		}
		/// <summary>
		/// Length is narrowed with ToSByte, so only -128 to 127 fit the return type.
		/// </summary>
		public sbyte getLength(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(sbyte);
			}
			return PMath.NumericalConvert.ToSByte(data[(uint)25009842u]);
		}
		/// <summary>
		/// Sort priority shares its numeric key and ToSingle conversion with
		/// FrontierTableAccessorBase.
		/// </summary>
		public float getSortPriority(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(data[(uint)1244418545u]);
		}
		public string getIcon(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1704208859u];
		}
		/// <summary>
		/// The uint key hash overloads mirror the string ones, field key and conversion alike.
		/// </summary>
		public string getId(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)3208210256u];
		}
		public uint getCategoryId(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)2620853105u]);
		}
		public int getValue(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(int);
			}
			return PMath.NumericalConvert.ToInt32(data[(uint)494360628u]);
		}
		public uint getTargetId(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(uint);
			}
			return PMath.NumericalConvert.ToUInt32(data[(uint)962958965u]);
		}
		public sbyte getLength(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(sbyte);
			}
			return PMath.NumericalConvert.ToSByte(data[(uint)25009842u]);
		}
		public float getSortPriority(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(data[(uint)1244418545u]);
		}
		public string getIcon(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1704208859u];
		}
	}
}
