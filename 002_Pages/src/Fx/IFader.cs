/*
 * Contract that fades toward a target visibility over a given number of seconds; onComplete
 * defaults to null.
 */
using System;

namespace Fx
{
	public interface IFader
	{
		void play(bool tgtFaderVis, float seconds, Action onComplete = null);
	}
}
