/*
 * Builds a table of user levels in which datas_[i] holds level i + 1. Each row key is a decimal
 * level string: int.Parse gives the level, and its CRC32 hash reads the exp, follow and follower
 * columns. After the raw table is disposed, levels are copied in order from 1, so they must run
 * from 1 to N without gaps.
 */
using System;
using System.Collections.Generic;

public sealed class User_LevelTableAccessor 
{
	public class Line
	{
		public readonly uint id;
		public readonly int lv;
		public readonly long nextExp;
		public readonly int followMax;
		public readonly int followerMax;

		public Line(uint id, int lv, long nextExp, int followMax, int followerMax)
		{
			this.id = id;
			this.lv = lv;
			this.nextExp = nextExp;
			this.followMax = followMax;
			this.followerMax = followerMax;
		}
	}

	private readonly Line[] datas_;

	public User_LevelTableAccessor()
    {
        Dictionary<int, Line> dic = new Dictionary<int, Line>();
        var tbl = new MsgPackTable.User_LevelTableAccessorBase("user_level", false);
        foreach (var key in tbl.Keys)
        {
            var id = PMath.CRC32.compute(key, UInt32.MaxValue);
            int lv = int.Parse(key);
            dic.Add(lv, new Line(id, lv, tbl.getExp(id), tbl.getFollow(id), tbl.getFollower(id)));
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
		// Levels outside 1 to getMaxLevel call Error.stop and then return null.
		if (lv < 1 || datas_.Length < lv)
		{
			global::Diagnostics.Error.stop("invalid id:" + lv);
			return null;
		}
		return datas_[lv - 1];
	}

	public int getMaxLevel()
	{
		return datas_.Length;
	}
}
