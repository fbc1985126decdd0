/*
 * Abstract base with only a protected parameterless constructor, so only subclasses can be
 * instantiated.
 */
namespace Scenario
{
	public abstract class OptionParam
	{
		protected OptionParam()
		{
		}
	}
}
