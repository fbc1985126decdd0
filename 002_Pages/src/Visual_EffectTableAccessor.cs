/// <summary>
/// Accessor opening the visual_effect table through its MsgPackTable base.
/// </summary>
public class Visual_EffectTableAccessor : MsgPackTable.Visual_EffectTableAccessorBase
{
	public Visual_EffectTableAccessor()
		: base("visual_effect", false)
	{
	}
}
