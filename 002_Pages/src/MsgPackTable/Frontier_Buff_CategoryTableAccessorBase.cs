/*
 * Reads buff category rows: a string id, paired up and down names and descriptions, and a sign.
 * The constructor forwards the ".json" file name, the table name and the resources flag to reset.
 * Every getter looks its row up by string key or uint key hash, giving string.Empty or 0 when no
 * Map comes back.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Frontier_Buff_CategoryTableAccessorBase : MsgPackTableAccessorBase
	{
		public Frontier_Buff_CategoryTableAccessorBase(string tableName, bool isResources = false)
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
		/// The up and down variants are separate fields with their own numeric keys, and nothing
		/// here chooses between them.
		/// </summary>
		public string getNameUp(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)938962764u];
		}
		public string getNameDown(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)4122160657u];
		}
		public string getDescUp(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)3618092788u];
		}
		public string getDescDown(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)648052865u];
		}
		/// <summary>
		/// The sign is converted with ToInt32 and returned unchanged. A missing row gives 0, which
		/// is neither positive nor negative.
		/// </summary>
		public int getBuffSign(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(int);
			}
			return PMath.NumericalConvert.ToInt32(data[(uint)2674591829u]);
		}
		/// <summary>
		/// The uint key hash overloads read the same fields with the same conversions as the
		/// string-key ones above.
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
		public string getNameUp(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)938962764u];
		}
		public string getNameDown(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)4122160657u];
		}
		public string getDescUp(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)3618092788u];
		}
		public string getDescDown(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return string.Empty;
			}
			return (string)data[(uint)648052865u];
		}
		public int getBuffSign(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(int);
			}
			return PMath.NumericalConvert.ToInt32(data[(uint)2674591829u]);
		}
	}
}
