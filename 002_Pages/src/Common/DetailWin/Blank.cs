/*
 * Spacer row component that adds nothing to its base.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;

namespace Common.DetailWin
{
	/// 空隙
	public sealed class Blank : DetailCompenent
	{
		public Blank() : base() { }
	}
}
