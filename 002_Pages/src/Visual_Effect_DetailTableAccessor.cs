/// <summary>
/// Accessor opening the visual_effect_detail table through its MsgPackTable base.
/// </summary>
public class Visual_Effect_DetailTableAccessor : MsgPackTable.Visual_Effect_DetailTableAccessorBase
{
	public Visual_Effect_DetailTableAccessor()
		: base("visual_effect_detail", false)
	{
	}
}
