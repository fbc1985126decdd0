/*
 * Shared base for the tap-action mini games. It holds the tap button, a hidden collider, a
 * pointer-inside checker and a finger input, and it exposes the scenario player to helper classes.
 * Subclasses supply BinderPrefix, which they put in front of their script function names.
 */
using PMath;
using UI;
using UnityEngine;

namespace Scenario.MiniGame.TapAction
{
	/// <summary>
	/// scenarioから呼ぶメソッド
	/// スクリプト名には必ず アンダーバー（ _ ）をつけてください。
	/// </summary>
	public abstract class BodyBase : Scenario.MiniGame.Base
	{
		////////////////////////////////

		[UnityEngine.SerializeField]	protected UI.UIButtonEx						btn_;
		[UnityEngine.SerializeField]	protected UI.UIGraphicHiddenCollider		collider_;
		[UnityEngine.SerializeField]	protected UI.UIGraphicPointerInsideChecker	insideChecker_;

		[NaughtyAttributes.ShowNativeProperty] protected abstract string BinderPrefix { get; }

		////////////////////////////////

		protected InputSystem.FingerInput fInput_ = new InputSystem.FingerInput( true );

		////////////////////////////////

		public ScenarioPlayer Player { get { return player_; } }

		public override void setup( ScenarioPlayer player )
		{
			base.setup( player );
		}

		public override void delete()
		{
			base.delete();
		}
		
		/// <summary>
		/// Shows or hides the button and collider objects together and leaves the inside checker as
		/// it is; either reference may be unset.
		/// </summary>
		protected virtual void setEnableInput( bool b )
		{
			if( null != btn_ ){ btn_.gameObject.SetActive( b ); }
			if( null != collider_ ){ collider_.gameObject.SetActive( b ); }
		}
	}
}
