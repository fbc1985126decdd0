/*
 * Loads the weapon_base table and keeps, for each row hash, a small Line holding its Short or Long
 * category and its two-part attribute. The constructor walks every hash once to fill datas_, and
 * get reads that dictionary, while other columns are read from the MsgPack base on demand.
 * getWeaponBase copies a full row into a mutable WeaponBase. A shared instance is reached through
 * Singleton, and create builds it explicitly.
 */
using System.Collections.Generic;

public partial class Weapon_BaseTableAccessor : MsgPackTable.Weapon_BaseTableAccessorBase, Armament_TableAccessor
{
	public static Weapon_BaseTableAccessor Instance { get { return Singleton<Weapon_BaseTableAccessor>.Instance; } }
	public static Weapon_BaseTableAccessor InstanceOrNull { get { return Singleton<Weapon_BaseTableAccessor>.InstanceOrNull; } }
	public static void create() { Singleton<Weapon_BaseTableAccessor>.create(); }
	/// <summary>
	/// Enum values 0 and 1 differ from the table's codes 1 and 2; the constructor maps one onto the
	/// other.
	/// </summary>
	public enum Category
	{
		Short = 0,
		Long = 1,
	}

	public class Line
	{
		public readonly Attribute attribute;
		public readonly Category category;

		public Line(Category cat, Attribute attr)
		{
			category = cat;
			attribute = attr;
		}
	}

	/// <summary>
	/// Mutable field-by-field copy of one table row, filled only by getWeaponBase; its array
	/// columns are copied with toArray.
	/// </summary>
	public class WeaponBase
	{
		public uint id;
		public string name;
		public string desc;
		public string reading;
		public string shortDesc;
		public string attachmentId;
		public string shotId;
		public string attackId;
		public string comboId;
		public uint armaSeriesId;
		public byte type;

		public string[] passiveSkills;
		public ushort[] passiveSkillsOpenLevel;

		public int defMax;
		public int spdMin;
		public int spdMax;
		public int longAtkMin;
		public int longAtkMax;
		public int[] longAttrMin;
		public int[] longAttrMax;
		public int shortAtkMin;
		public int shortAtkMax;
		public int[] shortAttrMin;
		public int[] shortAttrMax;

		public float spPoint;
		public uint gradeupType;
		public uint gradeupItem;
		public int cost;
		public byte memocaSlotCount;

		public bool isDefault;

		public int maxLv;
		public ushort materialExp;
		public float enhanceCostScale;
		public uint company;
	}

	/// <summary>
	/// Maps each row hash to its Line; filled once in the constructor and read by get.
	/// </summary>
	private Dictionary<uint, Line> datas_ = new Dictionary<uint, Line>();

	public Weapon_BaseTableAccessor()
		: base("weapon_base", false)
	{
		foreach (uint hash in HashKeys)
		{
			Category cat;
			// Uses base. so the table's column is read instead of the obsolete getCategory
			// overload declared below, which only stops.
			byte categoryNum = base.getCategory(hash);
			// Example: column value 1 gives Short and 2 gives Long, while 0 or 3 warns and falls
			// back to Short.
			switch (categoryNum)
			{
				case 1: cat = Category.Short; break;
				case 2: cat = Category.Long; break;
				default:
					Diagnostics.Error.warn("invalid category:" + categoryNum);
					cat = Category.Short;
					break;
			}

			// The two raw columns are cast directly to Common.Attribute.First and Second, with no
			// range check.
			Attribute attr = new Attribute(
				(Common.Attribute.First)getAttribute1st(hash),
				(Common.Attribute.Second)getAttribute2nd(hash)
			);

			// Add throws ArgumentException if HashKeys yields the same hash twice.
			datas_.Add(hash, new Line(cat, attr));
		}

	}

	/// <summary>
	/// Returns null when acc lacks the string id. Otherwise it resolves the id to its hash with
	/// getHashFromKey and copies every column, so the result's id field holds that hash rather than
	/// the string.
	/// </summary>
	public static WeaponBase getWeaponBase(Weapon_BaseTableAccessor acc, string id)
	{
		WeaponBase line = null;
		if (acc.containsKey(id))
		{
			line = new WeaponBase();
			uint hash = acc.getHashFromKey(id);
			line.id = hash;
			line.name = acc.getName(hash);
			line.desc = acc.getDesc(hash);
			line.reading = acc.getReading(hash);
			line.shortDesc = acc.getShortDesc(hash);
			line.attachmentId = acc.getAttachmentId(hash);
			line.shotId = acc.getShotId(hash);
			line.attackId = acc.getAttackId(hash);
			line.comboId = acc.getComboId(hash);
			line.armaSeriesId = acc.getArmaSeriesId(hash);
			line.type = acc.getType(hash);
			line.passiveSkills = acc.getPassiveSkills(hash).toArray();
			line.passiveSkillsOpenLevel = acc.getPassiveSkillsOpenLevel(hash).toArray();
			line.defMax = acc.getDefMax(hash);
			line.spdMin = acc.getSpdMin(hash);
			line.spdMax = acc.getSpdMax(hash);
			line.longAtkMin = acc.getLongAtkMin(hash);
			line.longAtkMax =acc.getLongAtkMax(hash);
			line.longAttrMin = acc.getLongAttrMin(hash).toArray();
			line.longAttrMax = acc.getLongAttrMax(hash).toArray();
			line.shortAtkMin = acc.getShortAtkMin(hash);
			line.shortAtkMax = acc.getShortAtkMax(hash);
			line.shortAttrMin = acc.getShortAttrMin(hash).toArray();
			line.shortAttrMax = acc.getShortAttrMax(hash).toArray();
			line.spPoint = acc.getSpPoint(hash);
			line.gradeupType = acc.getGradeupType(hash);
			line.gradeupItem = acc.getGradeupItem(hash);
			line.cost = acc.getCost(hash);
			line.memocaSlotCount = acc.getMemocaSlotCount(hash);
			line.isDefault = acc.getIsDefault(hash);
			line.maxLv = acc.getMaxLv(hash);
			line.materialExp = acc.getMaterialExp(hash);
			line.enhanceCostScale = acc.getEnhanceCostScale(hash);
			line.company = acc.getCompany(hash);
		}
		return line;
	}

	/// <summary>
	/// Unknown ids call Diagnostics.Error.stop and then return null, so callers reaching the return
	/// must handle null.
	/// </summary>
	public Line get(uint id)
	{
		Line line;

		if (!datas_.TryGetValue(id, out line))
		{
			Diagnostics.Error.stop("invalid id:" + id);
			return null;
		}

		return line;
	}

	/// <summary>
	/// Reads the row's series id and resolves it through the static
	/// Armament_SeriesTableAccessor.getSeries.
	/// </summary>
	public Armament_SeriesTableAccessor.Series getArmaSeries(uint id)
	{
		return Armament_SeriesTableAccessor.getSeries( getArmaSeriesId( id ) );
	}

	/// <summary>
	/// Both getCategory overloads call Error.stop with an empty message and return 0; the category
	/// is available as Line.category from get.
	/// </summary>
	[System.Obsolete]
	public byte getCategory(string id)
	{
		Diagnostics.Error.stop("");
		return 0;
	}

	[System.Obsolete]
	public byte getCategory(uint id)
	{
		Diagnostics.Error.stop("");
		return 0;
	}

	/// <summary>
	/// Pairs a row's two attribute columns; stored as Line.attribute.
	/// </summary>
	public class Attribute
	{
		public readonly Common.Attribute.First fst;
		public readonly Common.Attribute.Second snd;

		public Attribute(Common.Attribute.First fst, Common.Attribute.Second snd)
		{
			this.fst = fst;
			this.snd = snd;
		}
	}
}
