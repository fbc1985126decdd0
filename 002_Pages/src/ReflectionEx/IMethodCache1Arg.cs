/*
 * Cached method call contract that takes one object argument and returns an object.
 */
namespace ReflectionEx
{
	public interface IMethodCache1Arg
	{
		object invoke(object arg1);
	}
}
