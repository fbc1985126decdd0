using MsgPackTable;

public class Festa_ProductTableAccessor : Festa_ProductTableAccessorBase
{
	public static Festa_ProductTableAccessor Instance { get { return Singleton<Festa_ProductTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "festa_product" table, not from Resources.
	/// </summary>
	public Festa_ProductTableAccessor()
		: base("festa_product", false)
	{
	}
}
