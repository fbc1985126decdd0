/*
 * Holds the allowed minimum and maximum for a set of skill values, loaded from the battle-defines
 * table, so callers can clamp a skill value into its range. setupSheetData must run before any
 * range field is read, since every field stays null until then. Each range is a ValueRange built
 * from a paired Min/Max table entry, and its clamp method limits a value to that pair.
 */
using UnityEngine;


namespace UnitCtrl.Skill
{
	public static class SkillValueRange
	{
		/// <summary>
		/// Immutable pair of bounds: Min and Max are set once in the constructor and have only
		/// private setters.
		/// </summary>
		public sealed class ValueRange
		{
			/// <summary>
			/// With isPercent true (the default), both bounds go through SkillDetail.percentRatio
			/// before being stored, so Min and Max hold the converted values rather than the raw
			/// table numbers. Pass false to keep the table numbers as they are.
			/// </summary>
			public ValueRange(float min, float max, bool isPercent=true)
			{
				if (isPercent)
				{
					min = SkillDetail.percentRatio (min);
					max = SkillDetail.percentRatio (max);
				}
				Min = min;
				Max = max;
			}

			public float Min { get; private set; }
			public float Max { get; private set; }

			/// <summary>
			/// Uses Unity's Mathf.Clamp with the stored bounds. For example, with Min 0 and Max 10,
			/// an input of 12 returns 10, -3 returns 0 and 5 returns 5.
			/// </summary>
			public float clamp(float val)
			{
				return Mathf.Clamp (val, Min, Max);
			}
		}

		/// <summary>
		/// Each Pct range is built with percent conversion and each Add range keeps its raw table
		/// values. Both kinds remain null until setupSheetData runs.
		/// </summary>
		public static ValueRange LongAttackPct;
		public static ValueRange LongAttackAdd;

		public static ValueRange ShortAttackPct;
		public static ValueRange ShortAttackAdd;

		public static ValueRange DefencePct;
		public static ValueRange DefenceAdd;

		public static ValueRange MoveSpeedPct;
		public static ValueRange MoveSpeedAdd;

		public static ValueRange FinallyGivenDamagePct;
		public static ValueRange FinallyGivenDamageAdd;
		public static ValueRange FinallyAttributeGivenDamagePct;

		public static ValueRange FinallyReceiveDamagePct;
		public static ValueRange FinallyReceiveDamageAdd;
		public static ValueRange FinallyAttributeReceiveDamagePct;

		public static ValueRange AttackAttributeAggressivityPct;
		public static ValueRange AttackAttributeAggressivityAdd;

		public static ValueRange MaxHitPointPct;
		public static ValueRange MaxHitPointAdd;

		public static ValueRange DetailCategoryActiveSkillEffectTimePct;
		public static ValueRange DetailCategoryActiveSkillEffectTimeAdd;

		public static ValueRange DetailCategoryActiveSkillCoolTimePct;
		public static ValueRange DetailCategoryActiveSkillCoolTimeAdd;

		/// <summary>
		/// Runs its setup only once: LongAttackPct is assigned first, so a non-null LongAttackPct
		/// makes later calls return at once without reading the table again.
		/// </summary>
		public static void setupSheetData()
		{
			if (LongAttackPct != null){
				return;
			}
			// Each range reads a skillValueRangeMin_ and a skillValueRangeMax_ entry that share
			// the same suffix. The Add ranges pass false, so their bounds stay raw.
			var tab = BattledefinesTableAccessor.Instance;
			LongAttackPct = new ValueRange(tab.getValue("skillValueRangeMin_0201"), tab.getValue("skillValueRangeMax_0201"));
			LongAttackAdd = new ValueRange(tab.getValue("skillValueRangeMin_0202"), tab.getValue("skillValueRangeMax_0202"), false);

			ShortAttackPct = new ValueRange(tab.getValue("skillValueRangeMin_0301"), tab.getValue("skillValueRangeMax_0301"));
			ShortAttackAdd = new ValueRange(tab.getValue("skillValueRangeMin_0302"), tab.getValue("skillValueRangeMax_0302"), false);

			DefencePct = new ValueRange(tab.getValue("skillValueRangeMin_0401"), tab.getValue("skillValueRangeMax_0401"));
			DefenceAdd = new ValueRange(tab.getValue("skillValueRangeMin_0402"), tab.getValue("skillValueRangeMax_0402"), false);

			MoveSpeedPct = new ValueRange(tab.getValue("skillValueRangeMin_0801"), tab.getValue("skillValueRangeMax_0801"));
			MoveSpeedAdd = new ValueRange(tab.getValue("skillValueRangeMin_0802"), tab.getValue("skillValueRangeMax_0802"), false);

			FinallyGivenDamagePct = new ValueRange(tab.getValue("skillValueRangeMin_0901"), tab.getValue("skillValueRangeMax_0901"));
			FinallyGivenDamageAdd = new ValueRange(tab.getValue("skillValueRangeMin_0902"), tab.getValue("skillValueRangeMax_0902"), false);
			FinallyAttributeGivenDamagePct = new ValueRange(tab.getValue("skillValueRangeMin_0911"), tab.getValue("skillValueRangeMax_0911"));

			FinallyReceiveDamagePct = new ValueRange(tab.getValue("skillValueRangeMin_1001"), tab.getValue("skillValueRangeMax_1001"));
			FinallyReceiveDamageAdd = new ValueRange(tab.getValue("skillValueRangeMin_1002"), tab.getValue("skillValueRangeMax_1002"), false);
			FinallyAttributeReceiveDamagePct = new ValueRange(tab.getValue("skillValueRangeMin_1011"), tab.getValue("skillValueRangeMax_1011"));

			AttackAttributeAggressivityPct = new ValueRange(tab.getValue("skillValueRangeMin_1301"), tab.getValue("skillValueRangeMax_1301"));
			AttackAttributeAggressivityAdd = new ValueRange(tab.getValue("skillValueRangeMin_1302"), tab.getValue("skillValueRangeMax_1302"), false);

			MaxHitPointPct = new ValueRange(tab.getValue("skillValueRangeMin_1401"), tab.getValue("skillValueRangeMax_1401"));
			MaxHitPointAdd = new ValueRange(tab.getValue("skillValueRangeMin_1402"), tab.getValue("skillValueRangeMax_1402"), false);

			DetailCategoryActiveSkillEffectTimePct = new ValueRange(tab.getValue("skillValueRangeMin_1502"), tab.getValue("skillValueRangeMax_1502"));
			DetailCategoryActiveSkillEffectTimeAdd = new ValueRange(tab.getValue("skillValueRangeMin_1503"), tab.getValue("skillValueRangeMax_1503"), false);
			// The cool-time Pct range is percent-converted like the other Pct ranges. Its Add
			// counterpart below keeps raw bounds.
			DetailCategoryActiveSkillCoolTimePct = new ValueRange(tab.getValue("skillValueRangeMin_1504"), tab.getValue("skillValueRangeMax_1504"));


			DetailCategoryActiveSkillCoolTimeAdd = new ValueRange(tab.getValue("skillValueRangeMin_1505"), tab.getValue("skillValueRangeMax_1505"), false);

		}

	}
}
