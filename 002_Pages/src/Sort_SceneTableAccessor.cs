
/// <summary>
/// Binds the generated table reader to the "sort_scene" table.
/// </summary>
public class Sort_SceneTableAccessor : global::MsgPackTable.Sort_SceneTableAccessorBase
{
	public Sort_SceneTableAccessor()
		: base("sort_scene", false)
	{
	}
}
