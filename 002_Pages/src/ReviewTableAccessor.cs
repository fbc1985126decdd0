
/// <summary>
/// Binds the generated table reader to the table named "review".
/// </summary>
public class ReviewTableAccessor : global::MsgPackTable.ReviewTableAccessorBase
{
	public ReviewTableAccessor()
		: base("review", false)
	{
	}
}
