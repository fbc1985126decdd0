/*
 * Cached method call contract that takes three object arguments and returns an object.
 */
namespace ReflectionEx
{
	public interface IMethodCache3Arg
	{
		object invoke(object arg1, object arg2, object arg3);
	}
}
