/// <summary>
/// Accessor opening the stepParams table through its MsgPackTable base.
/// </summary>
public class StepparamsTableAccessor : MsgPackTable.StepparamsTableAccessorBase
{
    public StepparamsTableAccessor()
		: base("stepParams", false)
	{
	}
}
