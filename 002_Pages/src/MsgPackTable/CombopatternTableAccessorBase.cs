/*
 * Gives typed, per-column access to the rows of a combo-pattern table held in MessagePack form.
 * The constructor hands the table name to reset on MsgPackTableAccessorBase, and every getter then
 * fetches a row with @get and reads one fixed uint column key from it. Each getter comes in two
 * overloads: one takes a string key and one takes a uint keyHash. String columns are cast with
 * (string), scalar columns go through PMath.NumericalConvert, and array columns are wrapped in a
 * new MsgPackArray. When no row is found, the getter returns string.Empty, zero or null, depending
 * on its return type.
 */
namespace MsgPackTable
{
	/// <summary>
	/// Each getter in the string-key half has a uint-key twin further down that reads the same
	/// column constant. A column key changed in one half has to be changed in the other, or the two
	/// overloads will disagree.
	/// </summary>
	public class CombopatternTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// Loads the table through reset. The file name is the table name with .json appended, and
		/// the bare name is passed as well. For example, tableName "combo" gives "combo.json" and
		/// "combo". isResources is forwarded unchanged and defaults to false.
		/// </summary>
		public CombopatternTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		public string getId(string key)
		{
			// Every getter runs its own @get, so reading five columns of one row performs five
			// lookups of the same key.
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3208210256U];
		}

		/// <summary>
		/// Like getId, a missing row gives string.Empty, so an empty result cannot tell a missing
		/// row apart from an empty stored string.
		/// </summary>
		public string getComboId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[116549101U];
		}

		/// <summary>
		/// Returns a float through ToSingle, while getCommandType and getExtendCommandId return
		/// int. Callers comparing it with integer ids must convert it. A missing row gives 0f.
		/// </summary>
		public float getCommandId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[2402731589U]);
		}

		/// <summary>
		/// Returns 0 both when the row is missing and when the stored value is 0. A result of 0
		/// alone does not show that the row exists.
		/// </summary>
		public int getCommandType(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32(value[448401996U]);
		}

		public float getCommandMax(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[4036741571U]);
		}

		public string getMotionId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[499866774U];
		}

		/// <summary>
		/// Narrowed to byte by NumericalConvert.ToByte. A missing row gives 0.
		/// </summary>
		public byte getVarId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte(value[255565607U]);
		}

		/// <summary>
		/// Float columns from here on share one rule: a missing row gives 0f, which is the same
		/// value a row storing zero returns.
		/// </summary>
		public float getStep(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1136262716U]);
		}

		public float getStamina(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[999083124U]);
		}

		/// <summary>
		/// Array getters return null for a missing row, not an empty array. Callers must null-check
		/// before reading Count or indexing.
		/// </summary>
		public ParameterTable.IArray<float> getEnableInput(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			// The column is cast to ParameterTable.Array and wrapped in a new MsgPackArray<float>
			// on every call. Calling it inside a loop allocates a wrapper per iteration unless the
			// result is kept.
			var array = (ParameterTable.Array)value[2534989762U];
			return new ParameterTable.MsgPackArray<float>(array);
		}

		public float getAttackRange(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[4168664251U]);
		}

		public float getNotApproachRange(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[231011226U]);
		}

		public float getStopRange(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[3850749769U]);
		}

		public float getExitTimeRatio(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1125395930U]);
		}

		/// <summary>
		/// Read as a float even though the name suggests a state. Code treating it as a flag
		/// compares a float, and a missing row reads as 0f.
		/// </summary>
		public float getSkipDashState(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[2385644710U]);
		}

		public float getStartChaseAnimRatio(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[879479015U]);
		}

		/// <summary>
		/// Type-like columns such as this one and getEaseType come back as float through ToSingle,
		/// not as int.
		/// </summary>
		public float getChaseType(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[2095379913U]);
		}

		public float getEaseType(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[19175102U]);
		}

		public float getChaseDist(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1900442135U]);
		}

		public float getChaseSpeed(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[2950440492U]);
		}

		public float getChaseRatio(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1553621157U]);
		}

		/// <summary>
		/// The skill start and end values are read in separate calls from separate columns. Nothing
		/// in this class relates one to the other.
		/// </summary>
		public float getSkillStart(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1155307042U]);
		}

		public float getSkillEnd(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[192246051U]);
		}

		/// <summary>
		/// String column read with a (string) cast. A missing row gives string.Empty.
		/// </summary>
		public string getSkillId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3987002527U];
		}

		/// <summary>
		/// Same pattern as getEnableInput: null for a missing row, otherwise a fresh float array
		/// wrapper over the stored ParameterTable.Array.
		/// </summary>
		public ParameterTable.IArray<float> getAttackCamera(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[1757708971U];
			return new ParameterTable.MsgPackArray<float>(array);
		}

		public ParameterTable.IArray<float> getJustAttack(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[1412272560U];
			return new ParameterTable.MsgPackArray<float>(array);
		}

		public ParameterTable.IArray<float> getJustStep(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[3648138216U];
			return new ParameterTable.MsgPackArray<float>(array);
		}

		public ParameterTable.IArray<float> getCounterParams(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[3519258235U];
			return new ParameterTable.MsgPackArray<float>(array);
		}

		public string getTriggerSetId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3787067776U];
		}

		/// <summary>
		/// Unlike getCommandId, this is read with ToInt32 and returns int. A missing row gives 0.
		/// </summary>
		public int getExtendCommandId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32(value[2222985610U]);
		}

		/// <summary>
		/// The only array column in this class whose elements are typed as byte rather than float.
		/// The wrapper is MsgPackArray&lt;byte&gt; over the same kind of ParameterTable.Array.
		/// </summary>
		public ParameterTable.IArray<byte> getBlockSkill(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[79161619U];
			return new ParameterTable.MsgPackArray<byte>(array);
		}

		public ParameterTable.IArray<float> getExtra(string key)
		{
			var value = @get(key);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[1295977829U];
			return new ParameterTable.MsgPackArray<float>(array);
		}

		public string getId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3208210256U];
		}

		public string getComboId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[116549101U];
		}

		/// <summary>
		/// Same column and float return as the string-key getCommandId. A missing row gives 0f.
		/// </summary>
		public float getCommandId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[2402731589U]);
		}

		public int getCommandType(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32(value[448401996U]);
		}

		public float getCommandMax(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[4036741571U]);
		}

		public string getMotionId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[499866774U];
		}

		/// <summary>
		/// Mirrors the string-key getVarId, narrowing to byte with 0 for a missing row.
		/// </summary>
		public byte getVarId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte(value[255565607U]);
		}

		public float getStep(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1136262716U]);
		}

		public float getStamina(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[999083124U]);
		}

		/// <summary>
		/// Returns null for a missing row. Any hash-keyed caller must null-check just as with the
		/// string overload.
		/// </summary>
		public ParameterTable.IArray<float> getEnableInput(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			// A new wrapper is built per call, as in the string-key version.
			var array = (ParameterTable.Array)value[2534989762U];
			return new ParameterTable.MsgPackArray<float>(array);
		}

		public float getAttackRange(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[4168664251U]);
		}

		public float getNotApproachRange(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[231011226U]);
		}

		public float getStopRange(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[3850749769U]);
		}

		public float getExitTimeRatio(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1125395930U]);
		}

		public float getSkipDashState(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[2385644710U]);
		}

		public float getStartChaseAnimRatio(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[879479015U]);
		}

		public float getChaseType(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[2095379913U]);
		}

		public float getEaseType(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[19175102U]);
		}

		public float getChaseDist(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1900442135U]);
		}

		public float getChaseSpeed(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[2950440492U]);
		}

		public float getChaseRatio(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1553621157U]);
		}

		public float getSkillStart(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[1155307042U]);
		}

		public float getSkillEnd(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value[192246051U]);
		}

		public string getSkillId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3987002527U];
		}

		public ParameterTable.IArray<float> getAttackCamera(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[1757708971U];
			return new ParameterTable.MsgPackArray<float>(array);
		}

		public ParameterTable.IArray<float> getJustAttack(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[1412272560U];
			return new ParameterTable.MsgPackArray<float>(array);
		}

		public ParameterTable.IArray<float> getJustStep(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[3648138216U];
			return new ParameterTable.MsgPackArray<float>(array);
		}

		public ParameterTable.IArray<float> getCounterParams(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[3519258235U];
			return new ParameterTable.MsgPackArray<float>(array);
		}

		public string getTriggerSetId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value[3787067776U];
		}

		/// <summary>
		/// Int result through ToInt32, matching the string-key overload. A missing row gives 0.
		/// </summary>
		public int getExtendCommandId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32(value[2222985610U]);
		}

		/// <summary>
		/// Byte-element array as in the string-key getBlockSkill. A missing row gives null.
		/// </summary>
		public ParameterTable.IArray<byte> getBlockSkill(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[79161619U];
			return new ParameterTable.MsgPackArray<byte>(array);
		}

		/// <summary>
		/// Last array getter. It follows the null-or-new-wrapper rule of the other array columns.
		/// </summary>
		public ParameterTable.IArray<float> getExtra(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return null;
			}

			var array = (ParameterTable.Array)value[1295977829U];
			return new ParameterTable.MsgPackArray<float>(array);
		}
	}
}
