/*
 * Holds one Line per rarity, filled by a subclass through setup. Rarities count from 1, so rarity
 * r sits at index r-1.
 */
using PMath;
using System;

public abstract class RarityTableAccessorBase
{
	public class Line
	{
		public readonly byte rarity;
		readonly short[] gradeupItemRarityAmount_;

		public Line(byte rarity, short[] gradeupItemRarityAmount)
		{
			this.rarity = rarity;
			this.gradeupItemRarityAmount_ = gradeupItemRarityAmount;
		}

		public int getGradeupItemAmount(int rarity)
		{
			// Also counted from 1: rarity 1 reads element 0.
			return gradeupItemRarityAmount_[rarity - 1];
		}
	}

	Line[] lines_;

	protected RarityTableAccessorBase()
	{
	}

	public Line get(int rarity)
	{
		// Rejects zero, negatives and rarities above the count given to setup, which must run
		// first.
		if (rarity <= 0 || lines_.Length < rarity)
		{
			Diagnostics.Error.stop("invalid rarity:" + rarity);
			return null;
		}
		return lines_[rarity - 1];
	}

	protected void setup(int rarityNum, Func<byte, UInt32, Line> makeLine)
	{
		lines_ = new Line[rarityNum];

		for (var i = 0; i < rarityNum; ++i)
			lines_[i] = makeLine((byte)(i + 1), CRC32.compute((i + 1).ToString(), UInt32.MaxValue));
	}
}
