/*
 * Cached method call contract that takes four object arguments and returns an object.
 */
namespace ReflectionEx
{
	public interface IMethodCache4Arg
	{
		object invoke(object arg1, object arg2, object arg3, object arg4);
	}
}
