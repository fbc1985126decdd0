/*
 * Read-only indexed, enumerable collection contract with a count, a membership test and conversion
 * to an array.
 */
using System.Collections;
using System.Collections.Generic;

namespace ParameterTable
{
	public interface IArray<T> : IEnumerable<T>, IEnumerable
	{
		T this[int i] { get; }

		int Count { get; }

		bool contains(T key);

		T[] toArray();
	}
}
