/*
 * Computes the Animator hashes for shared UI parameter and state names once, so callers pass ints
 * instead of hashing strings on each call. Each name must match the Animator assets exactly.
 */
using UnityEngine;

namespace Common
{
	/// <summary>
	/// UI の Animator で共通に使うパラメータ・ステート名のハッシュ
	/// </summary>
	public static class AnimNHash
	{
		public static readonly int Visible	= Animator.StringToHash("Visible");
		public static readonly int Hidden	= Animator.StringToHash("Hidden");
		public static readonly int FadeIn	= Animator.StringToHash("FadeIn");
		public static readonly int FadeOut	= Animator.StringToHash("FadeOut");
		public static readonly int Idle		= Animator.StringToHash("Idle");
		public static readonly int PreWait	= Animator.StringToHash("PreWait");
		public static readonly int Begin	= Animator.StringToHash("Begin");
	}
}
