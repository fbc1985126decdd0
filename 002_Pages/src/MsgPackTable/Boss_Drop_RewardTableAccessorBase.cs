/*
 * Reads typed values from rows of a table loaded through MsgPackTableAccessorBase: an enemy id, a
 * level, and lists of item ids, counts, ratios and groups. The constructor points the base class
 * at the table. Each getter fetches a row with the base get, by string key or by uint key hash,
 * and reads one column by a fixed uint id. When get yields null, the getter returns 0f, an empty
 * string or null.
 */
namespace MsgPackTable
{
    public class Boss_Drop_RewardTableAccessorBase : MsgPackTableAccessorBase
    {
        public Boss_Drop_RewardTableAccessorBase(string tableName, bool isResources = false)
        {
            // Only the first argument gets the .json suffix, so tableName "t" becomes
            // reset("t.json", "t", false) unless isResources is passed.
            reset(tableName + ".json", tableName, isResources);
        }

		//! ID
		public float getId(string key)
		{
			var row = get(key);
			if(null == row)
				return 0f;
			// ToSingle turns the ID cell into a float, while the other accessors cast the same
			// column id to string; a missing row and a stored 0 both give 0f.
			return PMath.NumericalConvert.ToSingle(row[3208210256U]);
		}

		
		//! 敵ID

		public string getEnemyId(string key)
		{
			var row = get(key);
			if(null == row)
				return string.Empty;
			return (string)row[3737519911U];
		}

		
		//! レベル

		public float getLevel(string key)
		{
			var row = get(key);
			if(null == row)
				return 0f;
			return PMath.NumericalConvert.ToSingle(row[2599078931U]);
		}

		
		//! アイテムのIdのリスト

		public ParameterTable.IArray<string> getCatalogIds(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// A new MsgPackArray<string> is built around the cell on every call, and callers must
			// test for null because a missing row yields no array at all.
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)row[3807003316U]);
		}

		
		//! 個数のリスト

		public ParameterTable.IArray<float> getCounts(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[3090617915U]);
		}

		
		//! 排出率のリスト

		public ParameterTable.IArray<float> getRatios(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[3678978846U]);
		}

		
		//! グループのリスト

		public ParameterTable.IArray<string> getGroups(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)row[4033689968U]);
		}

		
		//! ID
		public float getId(uint keyHash)
		{
			// The keyHash overloads read the same column ids as the string ones, so a column id
			// edited in one half must be edited in the other.
			var row = get(keyHash);
			if(null == row)
				return 0f;
			return PMath.NumericalConvert.ToSingle(row[3208210256U]);
		}

		
		//! 敵ID

		public string getEnemyId(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return string.Empty;
			return (string)row[3737519911U];
		}

		
		//! レベル

		public float getLevel(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return 0f;
			return PMath.NumericalConvert.ToSingle(row[2599078931U]);
		}

		
		//! アイテムのIdのリスト

		public ParameterTable.IArray<string> getCatalogIds(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)row[3807003316U]);
		}

		
		//! 個数のリスト

		public ParameterTable.IArray<float> getCounts(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[3090617915U]);
		}

		
		//! 排出率のリスト

		public ParameterTable.IArray<float> getRatios(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[3678978846U]);
		}

		
		//! グループのリスト

		public ParameterTable.IArray<string> getGroups(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)row[4033689968U]);
		}
	}
}
