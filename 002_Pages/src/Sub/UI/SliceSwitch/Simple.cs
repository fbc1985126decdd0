/*
 * Exposes the base switch's setup, its current user index and its value setter as public members.
 */
using UnityEngine;

namespace Sub.UI.SliceSwitch
{
	[AddComponentMenu("Sub/UI/SliceSwitch/Simple")]
	public sealed class Simple : Base
	{		
		public Simple()
		{
		}
		
		public int Current { get { return CurrentIndex; } }
		
		public void setup(string[] labels , int value)
		{
			setupCore( labels , value );
		}
		
		public void setValue(int index)
		{
			setCurrentIndex( index );
		}
	}
}
