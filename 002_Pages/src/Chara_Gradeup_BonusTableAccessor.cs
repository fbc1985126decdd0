using System.Collections.Generic;

/// <summary>
/// Grade-up bonuses of a character by its bonus pattern type and grade-up count. The pattern type
/// names the pattern table; each row gives the bonus from its grade-up count on.
/// </summary>
public class Chara_Gradeup_BonusTableAccessor
{
	public class BonusInfo
	{
		public readonly int cost;
		/// <summary> Percent of the base value, 100 with no bonus. </summary>
		public readonly int spPointMaxPer;
		public readonly int spStockPer;

		public BonusInfo(int cost, int spPointMaxPer, int spStockPer)
		{
			this.cost = cost;
			this.spPointMaxPer = spPointMaxPer;
			this.spStockPer = spStockPer;
		}
	}

	private readonly Dictionary<string, MsgPackTable.Chara_Gradeup_Bonus_PatternTableAccessorBase> patterns_ =
		new Dictionary<string, MsgPackTable.Chara_Gradeup_Bonus_PatternTableAccessorBase>();

	public BonusInfo get(string patternType, short upgCnt)
	{
		int cost = 0, spPointMax = 0, spStock = 0;
		short best = -1;
		if (!string.IsNullOrEmpty(patternType))
		{
			MsgPackTable.Chara_Gradeup_Bonus_PatternTableAccessorBase tbl;
			if (!patterns_.TryGetValue(patternType, out tbl))
			{
				tbl = new MsgPackTable.Chara_Gradeup_Bonus_PatternTableAccessorBase(patternType);
				patterns_.Add(patternType, tbl);
			}
			// The row with the highest grade-up count not above upgCnt applies.
			foreach (uint key in tbl.HashKeys)
			{
				short cnt = tbl.getGradeupCount(key);
				if (cnt > upgCnt || cnt <= best) continue;
				best = cnt;
				cost = tbl.getCostCapacityBonus(key);
				spPointMax = tbl.getSpPointMaxBonusPercent(key);
				spStock = tbl.getSpStockBonusPercent(key);
			}
		}
		return new BonusInfo(cost, 100 + spPointMax, 100 + spStock);
	}
}
