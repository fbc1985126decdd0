using MsgPackTable;

public partial class EnemyparameterTableAccessor : EnemyparameterTableAccessorBase
{
	/// <summary>
	/// The attribute (Common.Attribute.Second) an enemy or a stage area is weak against; an empty
	/// one matches none.
	/// </summary>
	public class WeakAttr
	{
		readonly byte attr_;

		public WeakAttr(byte attr)
		{
			attr_ = attr;
		}

		public static WeakAttr createAsEmpty()
		{
			return new WeakAttr((byte)Common.Attribute.Second.Nothing);
		}

		public bool equal(Common.Attribute.Second attr)
		{
			return attr_ != (byte)Common.Attribute.Second.Nothing && attr_ == (byte)attr;
		}
	}

	/// <summary>
	/// Loads the "enemyparameter" table, not from Resources.
	/// </summary>
	public EnemyparameterTableAccessor()
		: base("enemyparameter", false)
	{
	}
}
