/*
 * Fades the battle UI's overlay layers: one colour image and two blur layers. Each fade is a Task
 * that lerps one Graphic's colour between two values over time, and Update advances it. There is
 * at most one image task and one blur task. Starting a play ends the current tasks early through
 * onRemove, which runs their callbacks. stop fades every visible layer to transparent and calls
 * its callback once, after the last of them finishes. collider_ is active whenever any layer is
 * active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UI;
using Common;

namespace BattleUI.Fx
{
	public class BattleFxFader
		: MonoBehaviourEx
	{
		[SerializeField]
		GameObject collider_;

		[SerializeField]
		UIImageEx img_;

		[SerializeField]
		Common.Fx.Body blur_;

		[SerializeField]
		UIImageEx imgPlaneAlterBlur_;

		const float DEFAULT_FADE_TIME = 0.2f;

		Task imgTask_;
		Task blurTask_;

		/// <summary>
		/// One colour tween on a single Graphic; a null g_ means the task is finished or was never
		/// started.
		/// </summary>
		class Task
		{
			UnityEngine.UI.Graphic	g_;
			float		time_;
			Color		endColor_ = Color.clear;
			Color		beginColor_ = Color.clear;
			float		endTime_;
			Action		callback_;
			bool		isInactiveOnZero_ = true;

			public Task( Graphic gra, Color begin, Color end, float time, Action callback, bool isInactiveOnZero ){
				// With no graphic the task does nothing, and its first update returns false so
				// Update drops it.
				if ( gra == null ) return;
				g_                    = gra;
				isInactiveOnZero_     = isInactiveOnZero;
				this.callback_        = callback;
				this.g_.gameObject.SetActive( true );
				this.beginColor_      = begin;
				this.endColor_        = end;
				this.endTime_         = time;
				this.time_            = 0;
				// If the graphic already shows the end colour, the task finishes inside the
				// constructor: the callback runs at once and a transparent graphic is hidden.
				if ( g_.color == end ) {
					this.onEnd();
				} else {
					this.g_.color = begin;
				}
			}
			public bool update( float dt ){
				if ( g_ == null ) return false;
				time_ += dt; 
				// Example: endTime_ 0.2 and time_ 0.1 give t = 0.5, halfway between the colours. A
				// zero or negative duration jumps to the end colour on the first update.
				float t = Mathf.Min( 1, (endTime_ <= 0) ? 1 : (time_/endTime_) );
				g_.color = Color.Lerp( beginColor_, endColor_, t );
				if ( t == 1 ) {
					onEnd();
					return false;
				}
				return true;
			}
			public void onEnd() {
				if ( g_ == null ) return;
				this.time_ = 0;
				this.endTime_ = 0;
				// The callback is cleared after running and g_ is nulled, so repeated onEnd calls
				// do nothing and a callback runs at most once.
				if ( callback_ != null ) callback_();
				callback_ = null;
				if ( isInactiveOnZero_ && g_ != null ) {
					// Hides only when alpha is exactly zero, so an opaque end colour leaves the
					// layer visible.
					if ( g_.color.a == 0 ) {
						g_.gameObject?.SetActive( false );
					}
				}
				g_ = null;
			}
		}
		/// <summary>
		/// Ends both tasks where they stand. Callbacks run at the current colour, not after the
		/// fade completes.
		/// </summary>
		public void onRemove() {
			if ( imgTask_ != null ) { imgTask_.onEnd(); }
			imgTask_ = null;
			if ( blurTask_ != null ) { blurTask_.onEnd(); }
			blurTask_ = null;
		}

		public void play( Color color, float time = DEFAULT_FADE_TIME, Action callback = null, bool isForceCutOff = false, bool isInActiveOnZero = true ) {
			onRemove();
			img_.ForceCutoffRaycast = isForceCutOff;
			// Starts from the image's present colour, so a new fade continues smoothly from
			// wherever an interrupted one stopped.
			imgTask_ = new Task( img_, img_.color, color, time, callback, isInActiveOnZero );
		}

		public void play( Color beginColor, Color endColor, float time = DEFAULT_FADE_TIME, Action callback = null, bool isForceCutOff = false, bool isInActiveOnZero = true ) {
			onRemove();
			img_.ForceCutoffRaycast = isForceCutOff;
			imgTask_ = new Task( img_, beginColor, endColor, time, callback, isInActiveOnZero );
		}

		public void playBlur( Color color, Action callback = null ) {
			onRemove();
			Color c = imgPlaneAlterBlur_.color;
			// Fades only the blur plane's alpha, from 0 to 0.5, keeping its own RGB.
			blurTask_ = new Task( imgPlaneAlterBlur_, new Color( c.r, c.g, c.b, 0.0f ), new Color( c.r, c.g, c.b, 0.5f ), DEFAULT_FADE_TIME, callback, true );
			if ( callback != null ) callback();
		}

		public void stop( float time = DEFAULT_FADE_TIME, Action callback = null ) {
			// Counts the visible layers; each finishing fade calls cb, which decrements the count.
			// For example, with the image and blur plane visible the count is 2, and callback runs
			// after the second finishes. A task already at its end colour calls cb synchronously
			// in its constructor.
			int stopCnt = 0;
			if( img_.gameObject.activeSelf   ) stopCnt ++;
			if( blur_.gameObject.activeSelf  ) stopCnt ++;
			if( imgPlaneAlterBlur_.gameObject.activeSelf ) stopCnt ++;
			System.Action cb = () => { if( ( -- stopCnt ) != 0 ) return; callback?.Invoke(); };
			if( stopCnt == 0 ) {
				onRemove();
				callback?.Invoke();
			}
			if( img_.gameObject.activeSelf  ) {
				if ( imgTask_ != null ) { imgTask_.onEnd(); }
				imgTask_ = new Task( img_, img_.color, Color.clear, time, cb, true );
			}
			if( blur_.gameObject.activeSelf ) {
				if ( blurTask_ != null ) { blurTask_.onEnd(); }
				// blur_ fades to transparent white and is then deactivated explicitly before
				// counting down.
				blurTask_ = new Task( blur_, blur_.color, new Color( 1, 1, 1, 0 ), time, () => {
					blur_.gameObject.SetActive(false);
					cb();
				}, true );
			}
			if( imgPlaneAlterBlur_.gameObject.activeSelf  ) {
				// blurTask_ is shared with blur_. If both blur layers are visible, this ends
				// blur_'s task early, and its callback counts down first.
				if ( blurTask_ != null ) { blurTask_.onEnd(); }
				Color c = imgPlaneAlterBlur_.color;
				blurTask_ = new Task( imgPlaneAlterBlur_, c, new Color( c.r, c.g, c.b, 0.0f ), time, () => {
					imgPlaneAlterBlur_.gameObject.SetActive(false);
					cb();
				}, true );
			}
		}


		void Update(){
			float deltaT = Timer.Statics.unscaledFixedDeltaT();
			if ( imgTask_ != null ) {
				// A task reporting false has reached t = 1 or has no graphic, so the reference is
				// cleared.
				if ( imgTask_.update( deltaT ) == false ) {
					imgTask_ = null;
				}
			}
			if ( blurTask_ != null ) {
				if ( blurTask_.update( deltaT ) == false ) {
					blurTask_ = null;
				}
			}
			// Re-evaluated every frame from the three layers' own active flags, not from the task
			// states.
			collider_.SetActive( this.img_.gameObject.activeSelf || this.blur_.gameObject.activeSelf || this.imgPlaneAlterBlur_.gameObject.activeSelf );
		}
	}
}
