/// <summary>
/// Accessor opening the visual_effect_trigger table through its MsgPackTable base.
/// </summary>
public class Visual_Effect_TriggerTableAccessor : MsgPackTable.Visual_Effect_TriggerTableAccessorBase
{
	public Visual_Effect_TriggerTableAccessor()
		: base("visual_effect_trigger", false)
	{
	}
}
