/*
 * Reads frontier rows: a string id, a float sort priority, a name, a banner and a flag. The
 * constructor sends reset the table name with ".json" added, the name and the resources flag. Each
 * getter fetches a row by string key or uint key hash, falling back to a default when no Map is
 * found.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class FrontierTableAccessorBase : MsgPackTableAccessorBase
	{
		public FrontierTableAccessorBase(string tableName, bool isResources = false)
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
		/// Priority is converted to float with ToSingle, and a missing row gives 0.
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
		public string getName(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1579384326u];
		}
		public string getBanner(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1872607463u];
		}
		/// <summary>
		/// The flag is unboxed directly, so the stored value must be a boxed bool or the cast
		/// throws. A missing row gives false.
		/// </summary>
		public bool getShowShopBtn(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(bool);
			}
			return (bool)data[(uint)4290281592u];
		}
		/// <summary>
		/// These uint key hash overloads repeat the string-key getters with the same field keys.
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
		public float getSortPriority(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(data[(uint)1244418545u]);
		}
		public string getName(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1579384326u];
		}
		public string getBanner(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)1872607463u];
		}
		public bool getShowShopBtn(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(bool);
			}
			return (bool)data[(uint)4290281592u];
		}
	}
}
