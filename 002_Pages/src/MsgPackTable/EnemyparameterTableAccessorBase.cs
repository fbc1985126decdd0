/*
 * Reads one enemy row at a time from a table set up by the base class and returns single typed
 * fields from that row. Every getter takes the same path. It fetches the row with the inherited
 * get and returns a fixed default if that row is null. Otherwise it indexes the row with a
 * constant uint column key and casts or converts the value. Each field has two overloads, one
 * taking a string key and one taking a uint keyHash, and both read the same column key. The
 * constructor calls reset before any getter can run.
 */
namespace MsgPackTable
{
	/// <summary>
	/// Declares no fields of its own, so all row data comes through the inherited get. The class
	/// only ties each column key to a return type and to a default for a null row.
	/// </summary>
	public class EnemyparameterTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// tableName is used twice: once with ".json" appended and once unchanged. Passing "enemy"
		/// with isResources left at its default makes the call reset("enemy.json", "enemy", false).
		/// </summary>
		public EnemyparameterTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		/// <summary>
		/// Looks the row up by its string key. The value comes from a plain cast instead of
		/// NumericalConvert, unlike the numeric getters further down.
		/// </summary>
		public string getId(string key)
		{
			var param = get(key);
			// A null row gives string.Empty instead of null, so callers can use the result without
			// a null check. They cannot, however, tell a missing row from a stored empty string.
			if (param == null) return string.Empty;
			return (string)param[3208210256];
		}

		/// <summary>
		/// Same pattern as getId with a different column key. Swapping two column keys between
		/// getters compiles fine but returns the wrong field without any error.
		/// </summary>
		public string getBaseId(string key)
		{
			var param = get(key);
			if (param == null) return string.Empty;
			return (string)param[207488699];
		}

		public string getModel(string key)
		{
			var param = get(key);
			if (param == null) return string.Empty;
			return (string)param[3616895705];
		}

		public string getIcon(string key)
		{
			var param = get(key);
			if (param == null) return string.Empty;
			return (string)param[1704208859];
		}

		public string getUdIcon(string key)
		{
			var param = get(key);
			if (param == null) return string.Empty;
			return (string)param[1652405669];
		}

		public string getName(string key)
		{
			var param = get(key);
			if (param == null) return string.Empty;
			return (string)param[1579384326];
		}

		public string getDesc(string key)
		{
			var param = get(key);
			if (param == null) return string.Empty;
			return (string)param[196455508];
		}

		public string getLimitAttackName(string key)
		{
			var param = get(key);
			if (param == null) return string.Empty;
			return (string)param[645349809];
		}

		/// <summary>
		/// The stored number passes through NumericalConvert.ToSingle and comes back as float. A
		/// null row gives 0.0f, the same as a stored zero.
		/// </summary>
		public float getCategory(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[105650625]);
		}

		/// <summary>
		/// Also returned as float, like getCategory. Code that needs a whole number must convert
		/// the result itself.
		/// </summary>
		public float getType(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2363381545]);
		}

		/// <summary>
		/// Narrowed to byte by NumericalConvert.ToByte. A null row gives 0, so 0 is both the
		/// missing-row result and a possible stored value.
		/// </summary>
		public byte getInvolveAttribute(string key)
		{
			var param = get(key);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[241266169]);
		}

		public float getMass(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1812159334]);
		}

		/// <summary>
		/// The only field read as int, through NumericalConvert.ToInt32. A null row gives 0.
		/// </summary>
		public int getSmashScore(string key)
		{
			var param = get(key);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToInt32(param[1136933106]);
		}

		public float getScoreTime(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[4117220474]);
		}

		/// <summary>
		/// Each value such as getHp comes straight from its own column. Combining it with
		/// getRisingHp or any other field is up to the caller, because nothing here adds or scales
		/// values.
		/// </summary>
		public float getHp(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3170402924]);
		}

		public float getRisingHp(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1915339589]);
		}

		public float getChargeHp(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1139632035]);
		}

		public float getRisingChargeHp(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[50603794]);
		}

		public float getSkillPointRatio(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3090454930]);
		}

		public float getAttack(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1203776827]);
		}

		public float getRisingAttack(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[257765777]);
		}

		/// <summary>
		/// getAttribute1st and getAttribute2nd read two separate columns, each narrowed to byte. A
		/// null row gives 0 for both.
		/// </summary>
		public byte getAttribute1st(string key)
		{
			var param = get(key);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[1496654447]);
		}

		public byte getAttribute2nd(string key)
		{
			var param = get(key);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[3114852430]);
		}

		public float getAttrAttack(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3533914663]);
		}

		public float getRisingAttrAttack(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1503780007]);
		}

		public float getCorrect(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3406851003]);
		}

		/// <summary>
		/// Array fields cast the stored value to ParameterTable.Array and wrap it in a new
		/// MsgPackArray on every call, so two calls return two distinct wrapper objects. A null row
		/// returns null, which callers must check before indexing.
		/// </summary>
		public ParameterTable.IArray<string> getShot(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[2869397691]);
		}

		public float getDefence(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2439505700]);
		}

		public float getRisingDefence(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2804691150]);
		}

		/// <summary>
		/// Read through NumericalConvert.ToUInt32. This field and getBonusBuffId are the only two
		/// returned as uint, and both give 0 for a null row.
		/// </summary>
		public uint getOverrideMaskId(string key)
		{
			var param = get(key);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToUInt32(param[3388441539]);
		}

		/// <summary>
		/// The element type comes only from the MsgPackArray generic argument written here. This
		/// field and getTargetRadius are the only two wrapped as float instead of string.
		/// </summary>
		public ParameterTable.IArray<float> getRegistAry(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)param[3726304532]);
		}

		public byte getWeakAttr(string key)
		{
			var param = get(key);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[2994466103]);
		}

		/// <summary>
		/// Wraps its column as strings. Nothing ties its length to the length of getRegistAry, so
		/// callers pairing the two arrays must check both counts.
		/// </summary>
		public ParameterTable.IArray<string> getRegistIcons(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[1293668113]);
		}

		public byte getLongWepResistType(string key)
		{
			var param = get(key);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[4284888914]);
		}

		public float getLongWepResist(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[4015003438]);
		}

		public byte getShortWepResistType(string key)
		{
			var param = get(key);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[439371867]);
		}

		public float getShortWepResist(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[257800324]);
		}

		/// <summary>
		/// Returned as one string through a cast, not as an array, so its null-row default is
		/// string.Empty instead of null.
		/// </summary>
		public string getBadStatusResist(string key)
		{
			var param = get(key);
			if (param == null) return string.Empty;
			return (string)param[819272022];
		}

		/// <summary>
		/// The row check comes before any indexing, so a null row makes each of the action getters
		/// return null, not an empty array.
		/// </summary>
		public ParameterTable.IArray<string> getActionSpawn(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[2047552502]);
		}

		public ParameterTable.IArray<string> getActionLeave(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[1907713217]);
		}

		public ParameterTable.IArray<string> getActionMain(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[1871439328]);
		}

		public ParameterTable.IArray<string> getActionPath(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[3690439563]);
		}

		public ParameterTable.IArray<string> getLogic(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[3568940973]);
		}

		public ParameterTable.IArray<string> getTargetNode(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[2805365876]);
		}

		/// <summary>
		/// Float array wrapped like getRegistAry. Its length is not checked against the
		/// getTargetNode array, so pairing them by index needs the caller's own bounds check.
		/// </summary>
		public ParameterTable.IArray<float> getTargetRadius(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)param[172170492]);
		}

		/// <summary>
		/// getChildIds and getChildNodes read separate columns and are wrapped separately. Each
		/// call creates its own MsgPackArray.
		/// </summary>
		public ParameterTable.IArray<string> getChildIds(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[4088718931]);
		}

		public ParameterTable.IArray<string> getChildNodes(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[887683345]);
		}

		/// <summary>
		/// Read through NumericalConvert.ToSingle with a 0.0f default for a null row, like the
		/// other scalar numeric fields.
		/// </summary>
		public float getLink(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[917281265]);
		}

		public float getChildChain(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2564285479]);
		}

		public float getSpawnLimit(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1901233643]);
		}

		/// <summary>
		/// A string field cast directly from the row. A null row gives string.Empty.
		/// </summary>
		public string getEffectNode(string key)
		{
			var param = get(key);
			if (param == null) return string.Empty;
			return (string)param[2987144846];
		}

		public float getShieldType(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[290034724]);
		}

		public float getShieldAngle(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2125311607]);
		}

		public float getCameraDist(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3801138728]);
		}

		public float getCameraStart(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2306242268]);
		}

		public float getCameraFix(string key)
		{
			var param = get(key);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3011527037]);
		}

		/// <summary>
		/// Last array field among the string-key getters. It follows the same new-wrapper-per-call
		/// and null-for-null-row rules.
		/// </summary>
		public ParameterTable.IArray<string> getDemoCameras(string key)
		{
			var param = get(key);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[556633614]);
		}

		/// <summary>
		/// Last of the string-key getters. The uint-key overloads below repeat every field in the
		/// same order.
		/// </summary>
		public uint getBonusBuffId(string key)
		{
			var param = get(key);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToUInt32(param[2761114628]);
		}

		/// <summary>
		/// The uint overloads mirror the string-key ones field by field and use the same column
		/// keys. Only the row lookup differs: it calls the get overload that takes keyHash. A
		/// column key changed in one overload must also be changed in its twin, or the two lookups
		/// will read different fields for the same row.
		/// </summary>
		public string getId(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return string.Empty;
			return (string)param[3208210256];
		}

		public string getBaseId(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return string.Empty;
			return (string)param[207488699];
		}

		public string getModel(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return string.Empty;
			return (string)param[3616895705];
		}

		public string getIcon(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return string.Empty;
			return (string)param[1704208859];
		}

		public string getUdIcon(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return string.Empty;
			return (string)param[1652405669];
		}

		public string getName(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return string.Empty;
			return (string)param[1579384326];
		}

		public string getDesc(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return string.Empty;
			return (string)param[196455508];
		}

		public string getLimitAttackName(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return string.Empty;
			return (string)param[645349809];
		}

		/// <summary>
		/// Same conversion as the string-key getCategory. Either overload yields 0.0f when its
		/// lookup returns a null row.
		/// </summary>
		public float getCategory(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[105650625]);
		}

		public float getType(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2363381545]);
		}

		public byte getInvolveAttribute(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[241266169]);
		}

		public float getMass(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1812159334]);
		}

		/// <summary>
		/// The int field through the keyHash lookup, again with NumericalConvert.ToInt32 and a 0
		/// default.
		/// </summary>
		public int getSmashScore(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToInt32(param[1136933106]);
		}

		public float getScoreTime(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[4117220474]);
		}

		/// <summary>
		/// Uses the same column key as the string-key getHp. For a row that both lookups reach, the
		/// two overloads give the same float.
		/// </summary>
		public float getHp(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3170402924]);
		}

		public float getRisingHp(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1915339589]);
		}

		public float getChargeHp(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1139632035]);
		}

		public float getRisingChargeHp(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[50603794]);
		}

		public float getSkillPointRatio(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3090454930]);
		}

		public float getAttack(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1203776827]);
		}

		public float getRisingAttack(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[257765777]);
		}

		/// <summary>
		/// The byte attribute fields keep their byte return type in the keyHash overloads too, so
		/// both overload sets agree on types.
		/// </summary>
		public byte getAttribute1st(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[1496654447]);
		}

		public byte getAttribute2nd(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[3114852430]);
		}

		public float getAttrAttack(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3533914663]);
		}

		public float getRisingAttrAttack(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1503780007]);
		}

		public float getCorrect(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3406851003]);
		}

		/// <summary>
		/// Like the string-key version, every call creates a new MsgPackArray around the row's
		/// array value. A null row returns null.
		/// </summary>
		public ParameterTable.IArray<string> getShot(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[2869397691]);
		}

		public float getDefence(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2439505700]);
		}

		public float getRisingDefence(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2804691150]);
		}

		/// <summary>
		/// uint field read through NumericalConvert.ToUInt32. A null row gives 0.
		/// </summary>
		public uint getOverrideMaskId(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToUInt32(param[3388441539]);
		}

		/// <summary>
		/// Float element type set by the generic argument, matching the string-key getRegistAry.
		/// </summary>
		public ParameterTable.IArray<float> getRegistAry(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)param[3726304532]);
		}

		public byte getWeakAttr(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[2994466103]);
		}

		public ParameterTable.IArray<string> getRegistIcons(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[1293668113]);
		}

		public byte getLongWepResistType(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[4284888914]);
		}

		public float getLongWepResist(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[4015003438]);
		}

		public byte getShortWepResistType(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToByte(param[439371867]);
		}

		public float getShortWepResist(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[257800324]);
		}

		/// <summary>
		/// String cast with a string.Empty default, the same as its string-key twin.
		/// </summary>
		public string getBadStatusResist(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return string.Empty;
			return (string)param[819272022];
		}

		/// <summary>
		/// The keyHash action getters return null for a null row, just like the string-key ones, so
		/// callers handle both overloads the same way.
		/// </summary>
		public ParameterTable.IArray<string> getActionSpawn(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[2047552502]);
		}

		public ParameterTable.IArray<string> getActionLeave(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[1907713217]);
		}

		public ParameterTable.IArray<string> getActionMain(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[1871439328]);
		}

		public ParameterTable.IArray<string> getActionPath(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[3690439563]);
		}

		public ParameterTable.IArray<string> getLogic(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[3568940973]);
		}

		public ParameterTable.IArray<string> getTargetNode(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[2805365876]);
		}

		/// <summary>
		/// Float array through the keyHash lookup, paired in column key with the string-key
		/// getTargetRadius.
		/// </summary>
		public ParameterTable.IArray<float> getTargetRadius(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)param[172170492]);
		}

		public ParameterTable.IArray<string> getChildIds(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[4088718931]);
		}

		public ParameterTable.IArray<string> getChildNodes(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[887683345]);
		}

		/// <summary>
		/// Scalar float read through NumericalConvert.ToSingle. A null row gives 0.0f.
		/// </summary>
		public float getLink(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[917281265]);
		}

		public float getChildChain(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2564285479]);
		}

		public float getSpawnLimit(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[1901233643]);
		}

		/// <summary>
		/// String field cast directly from the row. A null row gives string.Empty.
		/// </summary>
		public string getEffectNode(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return string.Empty;
			return (string)param[2987144846];
		}

		/// <summary>
		/// The shield and camera fields through keyHash all share the float pattern and its 0.0f
		/// default.
		/// </summary>
		public float getShieldType(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[290034724]);
		}

		public float getShieldAngle(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2125311607]);
		}

		public float getCameraDist(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3801138728]);
		}

		public float getCameraStart(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[2306242268]);
		}

		public float getCameraFix(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0.0f;
			return PMath.NumericalConvert.ToSingle(param[3011527037]);
		}

		/// <summary>
		/// Last array field of the keyHash set. A null row returns null.
		/// </summary>
		public ParameterTable.IArray<string> getDemoCameras(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return null;
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)param[556633614]);
		}

		/// <summary>
		/// Final getter. It mirrors the string-key getBonusBuffId with the same column key and a 0
		/// default for a null row.
		/// </summary>
		public uint getBonusBuffId(uint keyHash)
		{
			var param = get(keyHash);
			if (param == null) return 0;
			return PMath.NumericalConvert.ToUInt32(param[2761114628]);
		}
	}
}
