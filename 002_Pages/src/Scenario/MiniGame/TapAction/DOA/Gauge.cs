using UnityEngine;

namespace Scenario.MiniGame.TapAction.DOA
{
	/// <summary>
	/// 操作ゲージ: a ring shrinks from MaxValue to MinValue at speed a second and starts again
	/// (PlayCount counts the passes); the tap is best when it meets the target ring at hitValue.
	/// </summary>
	public class Gauge : MonoBehaviourEx
	{
		[SerializeField] private CircleGauge target_ = null;
		[SerializeField] private CircleGauge cursor_ = null;

		/// <summary>
		/// レベルごとのデータコンテナクラス
		/// </summary>
		public class Param
		{
			public readonly float hitValue;
			public readonly float minValue;
			public readonly float maxValue;
			public readonly float speed;
			public readonly float maxDamage;
			public readonly float lineWidth;

			public Param( float hitValue, float minValue, float maxValue, float speed, float maxDamage, float lineWidth )
			{
				this.hitValue	= hitValue;
				this.minValue	= minValue;
				this.maxValue	= maxValue;
				this.speed		= speed;
				this.maxDamage	= maxDamage;
				this.lineWidth	= lineWidth;
			}
		}

		private Param[] paramList_;
		private Param param_;
		private bool isForceCutoff_;
		private bool isVis_ = true;
		private float cutoff_;

		public float Value { get; private set; }
		public float MinValue { get { return param_.minValue; } }
		public float MaxValue { get { return param_.maxValue; } }
		public int PlayCount { get; private set; }
		/// <summary>Damage of the last tap: 0 on the target, maxDamage at the far end of the gauge.</summary>
		public float LastDamage { get; private set; }
		/// <summary>How far the last tap was from the target.</summary>
		public float LastValueRange { get; private set; }

		public void setup()
		{
			// Three levels, like the balance gauge.
			paramList_ = new Param[ 3 ];
			target_.setup();
			cursor_.setup();
			cutoff_ = cursor_.Cutoff;
		}

		public void addParam( int level, float hitValue, float minValue, float maxValue, float speed, float maxDamage, float lineWidth )
		{
			paramList_[ level ] = new Param( hitValue, minValue, maxValue, speed, maxDamage, lineWidth );
		}

		/// <summary>
		/// ゲームレベルに合わせてセッティング
		/// </summary>
		public void setting( int level )
		{
			param_ = paramList_[ level ];
			target_.setValue( param_.hitValue );
			target_.setLineWidth( param_.lineWidth );
			PlayCount = 0;
			cursor_.setValue( Value = param_.maxValue );
		}

		public void update( float dt )
		{
			Value -= param_.speed * dt;
			if( Value < param_.minValue )
			{
				Value = param_.maxValue;
				++PlayCount;
			}
			cursor_.setValue( Value );
		}

		public bool isHitValue( float v )
		{
			return Mathf.Abs( v - param_.hitValue ) <= param_.lineWidth * 0.5f;
		}

		/// <summary>
		/// Takes the tap at the current value plus offset and starts the ring again.
		/// </summary>
		public void sampling( float offset )
		{
			float v = Value + offset;
			LastValueRange = Mathf.Abs( v - param_.hitValue );
			float far = Mathf.Max( param_.hitValue - param_.minValue, param_.maxValue - param_.hitValue );
			LastDamage = isHitValue( v ) ? 0f : param_.maxDamage * Mathf.Clamp01( LastValueRange / far );
			PlayCount = 0;
			cursor_.setValue( Value = param_.maxValue );
		}

		public void show() { gameObject.SetActive( true ); }
		public void hide() { gameObject.SetActive( false ); }

		/// <summary>Cut off (hidden) whatever setGaugeVis says, e.g. in auto mode.</summary>
		public void setForceCutoff( bool b )
		{
			isForceCutoff_ = b;
			refreshCutoff();
		}

		public void setGaugeVis( bool b )
		{
			isVis_ = b;
			refreshCutoff();
		}

		private void refreshCutoff()
		{
			float v = ( isVis_ && !isForceCutoff_ ) ? cutoff_ : 1f;
			target_.cutoff( v );
			cursor_.cutoff( v );
		}
	}
}
