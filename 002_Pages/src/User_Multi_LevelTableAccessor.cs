/*
 * Builds a table of multi levels from user_multi_level, keeping only each level's exp, with
 * datas_[i] holding level i + 1. Keys are parsed as levels and CRC32-hashed to read exp. Example:
 * keys 1, 2 and 4 give a count of 3, so copying dic[3] throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

public sealed class User_Multi_LevelTableAccessor 
{
	public class Line
	{
		public readonly uint id;
		public readonly int lv;
		public readonly long nextExp;

		public Line(uint id, int lv, long nextExp)
		{
			this.id = id;
			this.lv = lv;
			this.nextExp = nextExp;
		}
	}

	private readonly Line[] datas_;

	public User_Multi_LevelTableAccessor()
    {
        Dictionary<int, Line> dic = new Dictionary<int, Line>();
        var tbl = new MsgPackTable.User_Multi_LevelTableAccessorBase("user_multi_level", false);
        foreach (var key in tbl.Keys)
        {
            var id = PMath.CRC32.compute(key, UInt32.MaxValue);
            int lv = int.Parse(key);
            dic.Add(lv, new Line(id, lv, tbl.getExp(id)));
        }
        tbl.Dispose();
        datas_ = new Line[dic.Count];
        
        for (int i = 0; i < dic.Count; i++)
        {
            datas_[i] = dic[i + 1];
        }
	}

	public Line get(int lv)
	{
		// Levels outside 1 to getMaxMultiLevel call Error.stop and then return null.
		if (lv < 1 || datas_.Length < lv)
		{
			global::Diagnostics.Error.stop("invalid id:" + lv);
			return null;
		}
		return datas_[lv - 1];
	}

	public int getMaxMultiLevel()
	{
		return datas_.Length;
	}
}
