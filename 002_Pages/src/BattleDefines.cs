using System.Collections.Generic;

/// <summary>
/// The battle's constants (the battleDefines table), by name; setup keeps the ones the battle
/// reads every frame in fields, each under its own name with a lower-case first letter.
/// </summary>
public class BattleDefines
{
	public float QuestRemainingTimeAlert { get; private set; }
	public int VanishBulletSPCount { get; private set; }
	public float VanishBulletSPUp { get; private set; }
	/// <summary>Damage factor of the n-th member of a linked group hit by one bullet.</summary>
	public float[] LinkDamageList { get; private set; }
	public float ShortAttackHitEffectCameraOffset { get; private set; }

	public float testBallisticsCorrectEndRangeStartTime;
	public float ballisticsCorrectEndRangeStartDist;
	public int isSetSharedMaterials;
	public float hitPushVectorAdjustAngleThreshold;
	public float lockTargetYAdjustHorizontalToYRatio;
	public float lockTargetYAdjustForwardRatio;
	public float lockTargetYAdjustBackDistanceThreshold;
	public float lockTargetYAdjustBackRatioS;
	public float lockTargetYAdjustBackRatioE;
	public LockTargetYAdjustApplyRangeType lockTargetYAdjustApplyRangeType;
	public float lockTargetGroundYAdjustRatio;
	public float lockTargetYAdjustMovableHeightMargin;

	private static BattledefinesTableAccessor Table { get { return Singleton<BattledefinesTableAccessor>.Instance; } }

	public void setup()
	{
		QuestRemainingTimeAlert = getValue("questRemainingTimeAlert");
		VanishBulletSPCount = (int)getValue("vanishBulletSPCount");
		VanishBulletSPUp = getValue("vanishBulletSPUp");
		ShortAttackHitEffectCameraOffset = getValue("shortAttackHitEffectCameraOffset");
		// A comma-separated row, first member first; one factor of 1 when the row is missing.
		var ratios = new List<float>();
		foreach (var s in getString("linkDamageList").Split(',')) {
			float f;
			if (float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f)) {
				ratios.Add(f);
			}
		}
		LinkDamageList = (0 < ratios.Count) ? ratios.ToArray() : new float[] { 1.0f };

		testBallisticsCorrectEndRangeStartTime = getValue("testBallisticsCorrectEndRangeStartTime");
		ballisticsCorrectEndRangeStartDist = getValue("ballisticsCorrectEndRangeStartDist");
		isSetSharedMaterials = (int)getValue("isSetSharedMaterials");
		hitPushVectorAdjustAngleThreshold = getValue("hitPushVectorAdjustAngleThreshold");
		lockTargetYAdjustHorizontalToYRatio = getValue("lockTargetYAdjustHorizontalToYRatio");
		lockTargetYAdjustForwardRatio = getValue("lockTargetYAdjustForwardRatio");
		lockTargetYAdjustBackDistanceThreshold = getValue("lockTargetYAdjustBackDistanceThreshold");
		lockTargetYAdjustBackRatioS = getValue("lockTargetYAdjustBackRatioS");
		lockTargetYAdjustBackRatioE = getValue("lockTargetYAdjustBackRatioE");
		lockTargetYAdjustApplyRangeType = (LockTargetYAdjustApplyRangeType)(int)getValue("lockTargetYAdjustApplyRangeType");
		lockTargetGroundYAdjustRatio = getValue("lockTargetGroundYAdjustRatio");
		lockTargetYAdjustMovableHeightMargin = getValue("lockTargetYAdjustMovableHeightMargin");
	}

	/// <summary>The number under that name; 0 when the table has no such row.</summary>
	public float getValue(string key)
	{
		return Table.getValue(key);
	}

	/// <summary>The text under that name; empty when the table has no such row.</summary>
	public string getString(string key)
	{
		return Table.getStr(key) ?? string.Empty;
	}
}
