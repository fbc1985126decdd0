/*
 * Reads effect and sound settings from rows of a table loaded through MsgPackTableAccessorBase.
 * These are string ids for the main, muzzle, end-of-life and hit effects, lists of uint sound ids
 * for muzzle and hit, one uint event sound id, and a status string. Each getter fetches a row by
 * string key or by uint key hash and reads one column by a fixed uint id. When get yields no row,
 * it returns string.Empty, 0U or null.
 */
namespace MsgPackTable
{
    public class BulleteffectsetTableAccessorBase : MsgPackTableAccessorBase
    {
        public BulleteffectsetTableAccessorBase(string tableName, bool isResources = false)
        {
            // The naming matches the other accessors: the base gets tableName plus .json, and then
            // the bare tableName.
            reset(tableName + ".json", tableName, isResources);
        }

		//! ID
		public string getId(string key)
		{
			var row = get(key);
			if(null == row)
				return string.Empty;
			return (string)row[3208210256U];
		}

		
		//! エフェクトID

		public string getEffectId(string key)
		{
			var row = get(key);
			if(null == row)
				return string.Empty;
			return (string)row[2336216447U];
		}

		
		//! 発射口エフェクト

		public string getMuzzleEffectId(string key)
		{
			var row = get(key);
			if(null == row)
				return string.Empty;
			return (string)row[1442013845U];
		}

		
		//! 終了時エフェクト

		public string getEndLifeTimeEffectId(string key)
		{
			var row = get(key);
			if(null == row)
				return string.Empty;
			// Effect ids stay strings, and string.Empty means either no row or an empty cell, so
			// the two cases cannot be told apart from the result.
			return (string)row[2595505208U];
		}

		
		//! 発射口SE

		public ParameterTable.IArray<uint> getMuzzleSeIds(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// Sound ids come back as a list of uint, wrapped in a new MsgPackArray on each call; a
			// missing row gives null, not an empty list.
			var array = (ParameterTable.Array)row[1745408548U];
			return new ParameterTable.MsgPackArray<uint>(array);
		}

		
		//! ヒットエフェクト

		public string getHitEffectId(string key)
		{
			var row = get(key);
			if(null == row)
				return string.Empty;
			return (string)row[373691314U];
		}

		
		//! ヒットSE

		public ParameterTable.IArray<uint> getHitSeIds(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			var array = (ParameterTable.Array)row[741124294U];
			return new ParameterTable.MsgPackArray<uint>(array);
		}

		
		//! GraphicEvent弾SE

		public uint getEventBulletSeId(string key)
		{
			var row = get(key);
			if(null == row)
				return 0U;
			// The event bullet sound is a single uint converted with ToUInt32, not a list like the
			// muzzle and hit sounds, and 0U covers a missing row.
			return PMath.NumericalConvert.ToUInt32(row[1795233112U]);
		}

		
		//! 状態異常

		public string getBadStatusWreak(string key)
		{
			var row = get(key);
			if(null == row)
				return string.Empty;
			return (string)row[2847728247U];
		}

		
		//! ID
		public string getId(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return string.Empty;
			return (string)row[3208210256U];
		}

		
		//! エフェクトID

		public string getEffectId(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return string.Empty;
			return (string)row[2336216447U];
		}

		
		//! 発射口エフェクト

		public string getMuzzleEffectId(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return string.Empty;
			return (string)row[1442013845U];
		}

		
		//! 終了時エフェクト

		public string getEndLifeTimeEffectId(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return string.Empty;
			return (string)row[2595505208U];
		}

		
		//! 発射口SE

		public ParameterTable.IArray<uint> getMuzzleSeIds(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			var array = (ParameterTable.Array)row[1745408548U];
			// The keyHash overloads reuse the column ids of the string versions exactly, so both
			// key forms read the same cells.
			return new ParameterTable.MsgPackArray<uint>(array);
		}

		
		//! ヒットエフェクト

		public string getHitEffectId(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return string.Empty;
			return (string)row[373691314U];
		}

		
		//! ヒットSE

		public ParameterTable.IArray<uint> getHitSeIds(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			var array = (ParameterTable.Array)row[741124294U];
			return new ParameterTable.MsgPackArray<uint>(array);
		}

		
		//! GraphicEvent弾SE

		public uint getEventBulletSeId(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return 0U;
			return PMath.NumericalConvert.ToUInt32(row[1795233112U]);
		}

		
		//! 状態異常

		public string getBadStatusWreak(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return string.Empty;
			return (string)row[2847728247U];
		}
	}
}
