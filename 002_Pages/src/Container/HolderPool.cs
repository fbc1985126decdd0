/*
 * Fills each of the first count holders with a new T made through its parameterless constructor.
 */
using System;

namespace Container{
public class HolderPool<T> : StructPool<T> where T : new()
{
	public HolderPool(int count) : base( count )
	{
		for( int i=0; i<count; ++i )
		{
			holders_[i].element = Activator.CreateInstance<T>();
		}
	}
}

}
