/*
 * Registers the biological-clock tap-action functions under the "biologicalClock_" prefix: reset
 * as a plain call, play as a coroutine and result as a call that returns a value. reset does
 * nothing, play ends on its first step, and result returns 0 for any target.
 */
using Common.UI;
using UnityEngine;
using UI;

namespace Scenario.MiniGame.TapAction.BiologicalClock
{
	public class Body : BodyBase
	{
		protected override string BindName { get { return "MiniGame_TapAction_BiologicalClock"; } }
		protected override string BinderPrefix { get { return "biologicalClock_"; } }

		protected override void bind( ref FunctionUtil.FunctionBinder binder )
		{
			base.bind( ref binder );

			binder.bind( BinderPrefix + "reset", reset );
			binder.bindSAE( BinderPrefix + "play", play );
			binder.bindSA( BinderPrefix + "result", result );
		}

		/// <summary>
		/// 押す前の初期状態
		/// </summary>
		void reset()
		{

		}

		/// <summary>
		/// スクショやスキップ不可・タイトルに戻る
		/// </summary>
		private System.Collections.IEnumerator play()
		{
			yield break;
		}

		/// <summary>
		/// 実行結果を返す
		/// </summary>
		/// <param name="target">どの表示を返却するか</param>
		ScrArg result( ScrArg target )
		{
			return ScrArg.ret( 0 );
		}
	}
}
