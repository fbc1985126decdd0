/*
 * Holds the rows of one combo, read from a parameter table, in a list indexed by command id.
 * getComboPatterns loads row 0 under the key "comboId_0". It then uses that row's commandMax to
 * load rows 1 to commandMax − 1. A missing row is skipped, so any later rows move down one
 * position. Each row is copied field by field from the table accessor into a ComboPattern. Lookups
 * treat any id below the list count as present.
 */
using System.Collections.Generic;
using ParameterTable;
using System.Linq;

public sealed class ComboPatterns
{
	/// <summary>
	/// One table row, copied out of the accessor. The defaults apply only to an instance that is
	/// never filled.
	/// </summary>
	public sealed class ComboPattern // DataTable Element.
	{
		public uint id;
		public int commandId;
		public int commandType;
		public int commandMax;

		public string motionId = string.Empty;

		public byte varId;

		public bool step;
		public float stamina;
		public List<int> enableInput = new List<int>();

		public float attackRange;
		public float notApproachRange;
		public float stopRange;
		public float exitTimeRatio = 1.0f;
		public bool skipDashState;
		public float startChaseAnimRatio;
		public AttackDefine.ChaseType chaseType;
		public AttackDefine.EaseType easeType;
		public float chaseDist = 5.0f;
		public float chaseSpeed = 1.0f;
		public float chaseRatio;
		public float skillStart;
		public float skillEnd;
		public string skillId = string.Empty;

		public List<float> attackCamera = new List<float>();
		public List<float> justAttack = new List<float>();
		public List<float> justStep = new List<float>();
		public List<float> counterParams = new List<float>();
		public List<float> extraValues = new List<float>();
		public string triggerSetId = string.Empty;
		public int extendCommandId;

		public byte[] blockSkill = new byte[3];

		/// <summary>
		/// A just attack is enabled only when at least two values are set.
		/// </summary>
		public bool hasJustAttack()
		{
			return 2 <= justAttack.Count;
		}

		/// <summary>
		/// Indexed by the InputDir value. A direction past the end of the list returns 0, meaning
		/// no command. For example, a direction with value 5 against three entries returns 0.
		/// </summary>
		public int getEnableInput(AttackDefine.InputDir inputDir)
		{
			int elementNo = (int)inputDir;
			return elementNo >= enableInput.Count ? 0 : enableInput[elementNo];
		}
	}

	public List<ComboPattern> patternList = new List<ComboPattern>();

	/// <summary>
	/// The command id is used directly as the list index. Ids at or above the count give null.
	/// </summary>
	public ComboPattern getComboPattern(int commandId)
	{
		if (commandId < patternList.Count)
		{
			return patternList[commandId];
		}
		return null;
	}

	/// <summary>
	/// Uses the same bound as getComboPattern, so true here means getComboPattern returns a row.
	/// </summary>
	public bool isExistCommand(int commandId)
	{
		if (commandId < patternList.Count)
		{
			return true;
		}
		return false;
	}
}

public static class ComboPatternExtension
{
	public static ComboPatterns getComboPatterns(this CombopatternTableAccessor acc, string comboId)
	{
		// If row 0 is absent, an empty set is returned. A commandMax of 0 or 1 loads only row 0.
		var comboPatterns = new ComboPatterns();

		var comboPattern = acc.getComboPattern(comboId, 0);
		if (comboPattern != null)
		{
			comboPatterns.patternList.Add(comboPattern);

			var commandMax = comboPattern.commandMax;

			for (int index = 1; index < commandMax; index++)
			{
				var comboPatternData = acc.getComboPattern(comboId, index);
				if (comboPatternData != null)
				{
					comboPatterns.patternList.Add(comboPatternData);
				}
			}
		}

		return comboPatterns;
	}

	public static ComboPatterns.ComboPattern getComboPattern(this CombopatternTableAccessor acc, string comboId, int commandId)
	{
		var comboPattern = new ComboPatterns.ComboPattern();

		// For comboId "sword" and commandId 3, the key is "sword_3".
		var key = comboId + "_" + commandId;
		if (acc.containsKey(key))
		{
			var hash = acc.getHashFromKey(key);
			comboPattern.id = hash;
			comboPattern.commandId = (int)acc.getCommandId(hash);
			comboPattern.commandType = acc.getCommandType(hash);
			comboPattern.commandMax = (int)acc.getCommandMax(hash);

			comboPattern.motionId = acc.getMotionId(hash);

			comboPattern.varId = acc.getVarId(hash);

			// step is true only for the exact table value 1.0, while skipDashState is true for any
			// non-zero value.
			comboPattern.step = 1.0f == acc.getStep(hash);
			comboPattern.stamina = acc.getStamina(hash);
			//入力
			var iArr = acc.getEnableInput(hash);
			for (int index = 0; index < iArr.Count; index++)
			{
				comboPattern.enableInput.Add((int)iArr[index]);
			}
			comboPattern.attackRange = acc.getAttackRange(hash);
			comboPattern.notApproachRange = acc.getNotApproachRange(hash);
			comboPattern.stopRange = acc.getStopRange(hash);
			comboPattern.exitTimeRatio = acc.getExitTimeRatio(hash);
			comboPattern.skipDashState = 0.0f != acc.getSkipDashState(hash);
			comboPattern.startChaseAnimRatio = acc.getStartChaseAnimRatio(hash);
			comboPattern.chaseType = (AttackDefine.ChaseType)acc.getChaseType(hash);
			comboPattern.easeType = (AttackDefine.EaseType)acc.getEaseType(hash);
			comboPattern.chaseDist = acc.getChaseDist(hash);
			comboPattern.chaseSpeed = acc.getChaseSpeed(hash);
			comboPattern.chaseRatio = acc.getChaseRatio(hash);
			comboPattern.skillStart = acc.getSkillStart(hash);
			comboPattern.skillEnd = acc.getSkillEnd(hash);
			comboPattern.skillId = acc.getSkillId(hash);

			// ToList and ToArray give each pattern its own collections.
			comboPattern.attackCamera = acc.getAttackCamera(hash).ToList();
			comboPattern.justAttack = acc.getJustAttack(hash).ToList();
			comboPattern.justStep = acc.getJustStep(hash).ToList();
			comboPattern.counterParams = acc.getCounterParams(hash).ToList();
			comboPattern.extraValues = acc.getExtra(hash).ToList();
			comboPattern.triggerSetId = acc.getTriggerSetId(hash);
			comboPattern.extendCommandId = acc.getExtendCommandId(hash);

			comboPattern.blockSkill = acc.getBlockSkill(hash).ToArray();
			
			return comboPattern;
		}
		// A missing key gives null, and the partly built pattern is discarded.
		return null;
	}
}
