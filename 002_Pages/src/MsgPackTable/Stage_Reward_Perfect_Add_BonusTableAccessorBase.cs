/*
 * Reads one table row's columns through getters that ask get for the row, by string key or by uint
 * keyHash, after the constructor has called reset with the table name and its .json form. A
 * missing row gives 0 or string.Empty.
 */
namespace MsgPackTable
{
	public class Stage_Reward_Perfect_Add_BonusTableAccessorBase : global::MsgPackTableAccessorBase
	{
		public Stage_Reward_Perfect_Add_BonusTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		public int getId(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToInt32(map[3208210256u]);
		}

		/// <summary>
		/// This value is converted to uint by NumericalConvert.ToUInt32 rather than unboxed as a
		/// bool, and a missing row gives 0u.
		/// </summary>
		public uint getLoop(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0u;
			}
			return global::PMath.NumericalConvert.ToUInt32(map[2707365358u]);
		}

		public string getReward_msg(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[2724971246u];
		}

		public int getId(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0;
			}
			return global::PMath.NumericalConvert.ToInt32(map[3208210256u]);
		}

		public uint getLoop(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0u;
			}
			return global::PMath.NumericalConvert.ToUInt32(map[2707365358u]);
		}

		public string getReward_msg(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[2724971246u];
		}
	}
}
