/*
 * Binds the generated table reader to the table named "resource".
 */
using Container;
using Diagnostics;

public class ResourceTableAccessor : MsgPackTable.ResourceTableAccessorBase
{
	public ResourceTableAccessor()
		: base("resource", false)
	{
	}

}
