/*
 * Gauge bar with a count-up label. The first setup overload shows a fixed ratio. The second stores
 * a src-to-dst range and an amount, which countUp then animates from Update over the given time
 * with SmoothStep easing, firing onGaugeMax_ at each whole number crossed and onEndCallback_ at
 * the end. The three-argument update instead eases the bar toward value/maxValue on each call.
 * With isRepeat_ set, values of 1 or more wrap to their fractional part.
 */
using System;
using UnityEngine;
using UI;
using UI.NumericText;
using PMath;

namespace Pages.Frame.StageResult.SubPages
{
	/// <summary>
	/// 経験値ゲージを初期化。プレイヤーレベルと経験値を初期値に。
	/// </summary>
	[AddComponentMenu("Pages/Frame/StageResult/SubPages/Gauge")]
	public class Gauge : MonoBehaviourEx
	{
		/// <summary> ゲージ最大時の色 </summary>
		[SerializeField]
		private Color gaugeMaxCol_ = Color.red;

		/// <summary> ゲージ通常時の色 </summary>
		[SerializeField]
		private Color gaugeNormalCol_ = Color.white;

		/// <summary> 経験値値のラベル </summary>
		[SerializeField]
		private CountUpFx label_;

		/// <summary> 経験値ゲージ </summary>
		[SerializeField]
		private GaugeBar gauge_;

		/// <summary> ゲージがマックスに達したら色変更するか? </summary>
		[SerializeField]
		private bool isChangeColorOnMax_ = false;


		public bool IsEnd{ get {return ! enable_; } }
		
		/// <summary>
		/// Half-life that the three-argument update uses to ease the bar toward its target.
		/// </summary>
		const float GAUGE_EASING_HL = 0.2f;

		System.Action onGaugeMax_ = null;
		System.Action onEndCallback_ = null;
		float src_;
		float dst_;
		long add_;
		float updateTime_;
		float elapsedTime_;
		/// <summary>
		/// Next whole-number threshold; once the animated value reaches it, onGaugeMax_ fires.
		/// </summary>
		int nextIndex_;
		bool enable_;
		bool isRepeat_;

		/// <summary>
		/// ゲージの値を初期化
		/// </summary>
		public void setup(long srcValue, long desValue, Action onGaugeMax = null)
		{
			onGaugeMax_ = onGaugeMax;

			if(null != label_)
			{
				label_.setTargetValue(srcValue, false);
			}
			// The divisor is at least 1, so desValue 0 shows srcValue itself, and 30 of 120 gives
			// 0.25 before clamping.
			setGaugeValue(Mathf.Abs(srcValue / Mathf.Max((float)desValue, 1.0f)));
		}

		public void setup(float src, float dst, long add, bool isRepeat = false, System.Action onGaugeMax = null, Action onEnd = null)
		{
			if(label_ == null)
			{
				return;
			}

			src_ = src;
			dst_ = dst;
			add_ = add;
			enable_ = false;
			// Example: src 2.4 makes the first threshold 3.
			nextIndex_ = Mathf.FloorToInt(src) + 1;
			onGaugeMax_ = onGaugeMax;
			onEndCallback_ = onEnd;
			isRepeat_ = isRepeat;

			// The label restarts at 0 because it counts only the added amount, add_.
			label_.setTargetValue(0, true);

			setGaugeValue(src);
			setGaugeColor();
		}

		public void countUp(float time = 1.5f)
		{
			// With add_ at zero nothing animates, and onEndCallback_ fires right away.
			enable_ = (add_ != 0);

			if(enable_)
			{
				elapsedTime_ = 0;
				updateTime_ = time;
				label_.setTargetValue(add_, false);
			}else{
				Action cb = onEndCallback_;
				if(cb != null) cb();
			}
		}

		public void forceEnd(){
			// Snaps the label to its target and then applies the end state t = 1, which also fires
			// the end callback and stops Update.
			label_.setTargetValue( label_.TargetValue, true );
			update(1f);
		}
				
		public void update(float dt, long value, long? maxValue)
		{
			
			if(null != label_)
			{
				label_.setTargetValue(value, false);
			}
				
			if(null == gauge_)
			{
				return;
			}
			
			if(maxValue.HasValue)
			{
				// Example: value 50 with maxValue 200 aims at 0.25, and each call moves the bar
				// part of the way, at a rate set by the half-life and dt. onGaugeMax_ fires on
				// every call while the bar stays full.
				var src = value / Mathf.Max((float)maxValue.Value, 1.0f);
				
				setGaugeValue( PMath.NTweener.linear(Mathf.Clamp01(src), gauge_.Value, PMath.Statics.calcRateByHalfLife(GAUGE_EASING_HL, dt)) );
				var isMax = 1.0f <= gauge_.Value;
				gauge_.setBarColor(isMax ? gaugeMaxCol_ : gaugeNormalCol_);
				if(isMax && onGaugeMax_ != null) onGaugeMax_();
			}
		}
		
		#region UnityCallback
		
		void Update(){
			if ( ! enable_ || gauge_ == null) return;

			elapsedTime_ += Time.deltaTime;

			// Progress is elapsedTime_/updateTime_, clamped to 0..1 and eased by SmoothStep.
			update( Mathf.SmoothStep(0, 1, Mathf.Clamp01(elapsedTime_ / updateTime_)) );
		}

		public void set( float value, long label ){
			setGaugeValue(value);
			if( label_ == null ) return;
			label_.setTargetValue(label, false);
		}

		public void setValue( float value ){
			setGaugeValue(value);
		}

		public void setLabel(long value){
			if( label_ == null ) return;
			label_.setTargetValue(value, false);
		}

		void update( float t ){
			label_.setTargetValue(Mathf.FloorToInt(t * add_), false);
			// Example: src 2.4, dst 4.0 and t 0.5 give 3.2, which passes threshold 3, fires
			// onGaugeMax_ once and moves the threshold to 4.
			var value = t * (dst_ - src_) + src_;
			setGaugeValue( value );

			if(nextIndex_ <= value)
			{
				nextIndex_ = Mathf.FloorToInt(value) + 1;
				if(onGaugeMax_ != null) onGaugeMax_();
			}

			setGaugeColor();
			if( 1f <= t ){
				if(onEndCallback_ != null) onEndCallback_();
				enable_ = false;
			}
		}

		void setGaugeValue(float val)
		{
			if(gauge_ == null) return;
			// Only repeating gauges wrap: 1.7 becomes 0.7 and 2.0 becomes 0. Everything else is
			// clamped to 0..1.
			if(val >= 1.0f && isRepeat_)
			{
				val = val % 1.0f;
			}
			val = Mathf.Clamp01(val);
			gauge_.setValue(val);
		}

		void setGaugeColor()
		{
			if(! isChangeColorOnMax_ || gauge_ == null){
				return;
			}
			
			var val = gauge_.Value;
			// Repeating gauges never show the max colour, because their values wrap below 1.
			if(! isRepeat_ && 1.0f <= val)
			{
				gauge_.setBarColor(gaugeMaxCol_);
			}else{
				gauge_.setBarColor(gaugeNormalCol_);
			}
		}
		
		#endregion // UnityCallback
	}
	
}
