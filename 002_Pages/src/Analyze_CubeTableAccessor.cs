using MsgPackTable;

public class Analyze_CubeTableAccessor : Analyze_CubeTableAccessorBase
{
	public static Analyze_CubeTableAccessor Instance { get { return Singleton<Analyze_CubeTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "analyze_cube" table, not from Resources.
	/// </summary>
	public Analyze_CubeTableAccessor()
		: base("analyze_cube", false)
	{
	}
}
