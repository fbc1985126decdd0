/*
 * Cached method call contract that takes two object arguments and returns an object.
 */
namespace ReflectionEx
{
	public interface IMethodCache2Arg
	{
		object invoke(object arg1, object arg2);
	}
}
