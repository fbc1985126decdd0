/*
 * Shows a balance value in 0..1 whose color and visibility follow two thresholds set through
 * balanceBorderSetting. setup creates three level slots, which addParam fills, and setting picks
 * the drain per second for a level. The owner calls update each frame to drain the value while
 * recovery is on, and addValue or setValue to raise it. Each change clamps the value and repaints
 * through refreshUI. show and hide only change the outer canvas group alpha.
 */
using Common.UI;
using PMath;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.TapAction.DOA
{
	/// <summary>
	/// バランスゲージ
	/// </summary>
	public class BalanceGauge : MonoBehaviourEx
	{
		/*
		 * 参照
		 */
		[SerializeField] private CanvasGroup cg_;
		[SerializeField] private CanvasGroup vis_;
		[SerializeField] private UIImageEx[] image_;


		/// <summary>
		/// デバック用
		/// </summary>
		public UITextEx debug_;


		/// <summary>
		/// レベルごとのデータコンテナクラス
		/// </summary>
		public class Param
		{
			public readonly float recovery;

			public Param( float recovery )
			{
				this.recovery = recovery;
			}
		}


		public class Border
		{
			/// <summary>
			/// getColor uses l as the danger threshold and s as the warning threshold; the default
			/// constructor makes both 0.
			/// </summary>
			public readonly float l;
			public readonly float s;

			public Border()
			{
				l = s = 0f;
			}

			public Border( float l, float s )
			{
				this.l = l;
				this.s = s;
			}
		}


		/// <summary>
		/// レベルごとのデータの入れ物
		/// </summary>
		private Param[] paramList_;

		/// <summary>
		/// 回復量
		/// </summary>
		private float recovery_;

		[SerializeField] private Color warnCol_ = Color.white;
		[SerializeField] private Color dngrCol_ = Color.white;

		private Border balanceBorder_ = new Border();


		/// <summary>
		/// 現在の値
		/// </summary>
		public float Value { get; private set; }

		/// <summary>
		/// 一つ前の値
		/// </summary>
		public float LastValue { get; private set; }


		/// <summary>
		/// 自動回復するか
		/// </summary>
		private bool isRecovery_ = true;

		/// <summary>
		/// 表示中か
		/// </summary>
		public bool IsShow { get; private set; }

		public void setup()
		{
			// Only levels 0 to 2 fit. setting reads the slot directly, so a level must be added
			// before it is selected.
			paramList_ = new Param[ 3 ];

			refreshUI();
		}
		public void reset()
		{
			Value = 0f;
			LastValue = 0f;

			refreshUI();
		}


		public void addParam( int level, float recovery )
		{
			paramList_[ level ] = new Param( recovery );
		}


		/// <summary>
		/// ゲームレベルに合わせてセッティング
		/// </summary>
		public void setting( int level )
		{
			recovery_ = paramList_[ level ].recovery;
		}

		public void balanceBorderSetting( Border balanceBorder )
		{
			balanceBorder_ = balanceBorder;
		}

		/// <summary>
		/// こいつを呼んでる前提で update( dt ) を呼び出す
		/// </summary>
		public void update( float dt )
		{
			// Value drains by recovery per second and is clamped to 0..1. Draining only happens
			// while auto recovery is on.
			if( isRecovery_ )
			{
				// Example: recovery 0.2 and dt 0.5 take 0.1 off the value.
				Value -= recovery_ * dt;
			}
			Value = Mathf.Clamp01( Value );

			refreshUI();

			if( null != debug_ )
			{
				debug_.text = string.Format( "balance break = {0:0.000}%", Value * 100.0f );
			}
		}


		public void sampling()
		{
			// Stores the current value as LastValue without repainting.
			LastValue = Value;

			if( null != debug_ )
			{
				debug_.text = string.Format( "balance break = {0:0.000}%", Value * 100.0f );
			}
		}


		public void setValue( float value )
		{
			Value = value;
			Value = Mathf.Clamp01( Value );

			refreshUI();
		}

		public void addValue( float value )
		{
			Value += value;
			Value = Mathf.Clamp01( Value );

			refreshUI();
		}

		/// <summary>
		/// Clamps to 0..maxValue, so a maxValue above 1 lets the value go past 1 until the next
		/// update or single-argument addValue clamps it to 0..1.
		/// </summary>
		public void addValue( float value, float maxValue )
		{
			Value += value;
			Value = Mathf.Clamp( Value, 0f, maxValue );

			refreshUI();
		}


		/// <summary>
		/// 自動回復を使うか
		/// </summary>
		public void useRecovery( bool v )
		{
			isRecovery_ = v;
		}


		public void show()
		{
			IsShow = true;

			cg_.alpha = 1.0f;

			refreshUI();
		}
		public void hide()
		{
			IsShow = false;

			cg_.alpha = 0.0f;

			refreshUI();
		}


		/// <summary>
		/// 値にあわせてゲージの表示色を変える
		/// </summary>
		private void refreshUI()
		{
			// Below the warning threshold the inner group is hidden entirely.
			vis_.alpha = Value < balanceBorder_.s ? 0f : 1f;

			var color = getColor( Value );
			foreach( var img in image_ )
			{
				img.color = color;
			}
		}

		private Color getColor( float v )
		{
			// Example: with l 0.8 and s 0.5, a value of 0.9 gives the danger color, 0.6 the
			// warning color and 0.3 clear. With the default border both thresholds are 0, so every
			// value shows the danger color.
			if( v >= balanceBorder_.l ) { return dngrCol_; }
			if( v >= balanceBorder_.s ) { return warnCol_; }

			// 余計な色が表示されないように透明に
			return Color.clear;
		}
	}
}
