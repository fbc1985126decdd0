/*
 * Contract for an array with a size, an IntPtr array and one further IntPtr, plus resize and
 * clear.
 */
using System;

namespace Container
{
	public interface IUnmanagedSharedObjectArray
	{
		int Size { get; }

		IntPtr[] Ptrs { get; }

		IntPtr PtrsPtr { get; }

		void resize(int count);

		void clear();
	}
}
