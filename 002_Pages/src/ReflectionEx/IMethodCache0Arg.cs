/*
 * Cached method call contract that takes no arguments and returns an object.
 */
namespace ReflectionEx
{
	public interface IMethodCache0Arg
	{
		object invoke();
	}
}
