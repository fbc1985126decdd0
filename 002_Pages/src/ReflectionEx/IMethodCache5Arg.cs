/*
 * Cached method call contract that takes five object arguments and returns an object.
 */
namespace ReflectionEx
{
	public interface IMethodCache5Arg
	{
		object invoke(object arg1, object arg2, object arg3, object arg4, object arg5);
	}
}
