using MsgPackTable;

public class Actress_Stage_DemoTableAccessor : Actress_Stage_DemoTableAccessorBase
{
	/// <summary>
	/// Table name comes from the caller (the start and the end demo tables).
	/// </summary>
	public Actress_Stage_DemoTableAccessor(string name)
		: base(name, false)
	{
	}

	public enum DemoMotionType
	{
		SPECIAL = 1,
	}

	/// <summary>
	/// An actress with a row of her own (keyed by her ex-actress id) has a special demo.
	/// </summary>
	public bool isSpecialDemo(uint exActressId)
	{
		return get(exActressId) != null;
	}
}
