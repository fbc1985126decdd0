/*
 * Runs a window for choosing how many of one present to give, from 1 up to a maximum. create opens
 * the window and calls setup, which picks the per-item effect from the character's liked and
 * disliked categories and wires the count buttons and the cancel and submit buttons. Each frame,
 * Update shows the count and the total effect, and raises the step size the longer a count button
 * stays held. submit passes the count to the callback and closes the window.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using UI;
using Sub.UI.SimpleWindow;
using Common.UI;
using NumericText = UI.NumericText;

namespace Pages
{
	namespace Frame
	{
		namespace Hanger
		{
			namespace BulkPresentWin
			{
				[AddComponentMenu("Pages/Frame/Hanger/BulkPresentWin")]
				public sealed class Body : SimpleWindow.BodyBase
				{
					/// <summary>
					/// One acceleration threshold: once a button has been held longer than time
					/// seconds, each step changes the count by value.
					/// </summary>
					[Serializable]struct Accel
					{
						public float time;
						public int value;
					}

					[SerializeField]UITextEx desc_;
					[SerializeField]CountUpButton dBtn_;
					[SerializeField]CountUpButton uBtn_;
					[SerializeField]NumericText.Root presentNum_;
					[SerializeField]NumericText.Root effectNum_;
					[SerializeField]NumericText.Root haveNum_;
					[SerializeField]UIButtonEx cancelBtn_;
					[SerializeField]UIButtonEx submitBtn_;
					/// <summary>
					/// Should be ordered by ascending time, because Update keeps the last threshold
					/// that has been passed.
					/// </summary>
					[SerializeField]Accel[] acceleration_;

					/// <summary>
					/// The current count. Once setup has run, the step methods keep it within 1 and
					/// maxStep_.
					/// </summary>
					int step_ = 1;
					int maxStep_ = 0;
					int effect_;
					int accel_ = 1;
					float accelTime_ = 0f;

					/// <summary>
					/// The window factory calls setup on the created body, so setup's arguments
					/// come straight from this call.
					/// </summary>
					public static void create(uint uid, long max, uint cbaseId, Action<Int32> callback)
					{
						SimpleWindow.create(
							FramePageController.WindowRoot, "BulkPresentWindow",
							new Vector2(678f, 650f),
							FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
							a => a.close(false, null, true),
							false,
							false,
							ret => ((Body)ret).setup(uid, max, cbaseId, callback)
						);
					}

					/// <summary>
					/// The ownership count max becomes the upper limit for the count. The effect
					/// check for liked categories comes before disliked ones, so a category in both
					/// lists uses the like effect.
					/// </summary>
					void setup(uint uid, long max, uint cbaseId, Action<Int32> callback)
					{
						var presentBaseTableAccr = PresentTableAccessor.Instance;
						var characterBaseTableAccr = Chara_BaseTableAccessor.Instance;
						var characterPreferenceTableAccr = Chara_PreferenceTableAccessor.Instance;
						var data_category = presentBaseTableAccr.getCategory(uid);
						String preferenceId = characterBaseTableAccr.getPreferenceId(cbaseId);
						bool isLike = characterPreferenceTableAccr.getLikeCategory(preferenceId).Any(a => a == data_category);
						bool isDislike = characterPreferenceTableAccr.getDislikeCategory(preferenceId).Any(a => a == data_category);
						long maxTotalArmamentAmount = UserStatus.Instance.MaxTotalArmamentAmount;

						step_ = 1;
						if (isLike) {
							effect_ = presentBaseTableAccr.getLikeEffect(uid);
						} else if (isDislike) {
							effect_ = presentBaseTableAccr.getDislikeEffect(uid);
						} else {
							effect_ = presentBaseTableAccr.getEffect(uid);
						}

						maxStep_ = (int)max;

						dBtn_.onProcess = stepDown;
						uBtn_.onProcess = stepUp;

						// With maxStep_ at 0, both buttons are inactive and the count stays at 1.
						dBtn_.updateIntera = () => 1 < step_ && step_ <= maxStep_;
						uBtn_.updateIntera = () => step_ < maxStep_;

						haveNum_.setValue((double)maxStep_, false);

						cancelBtn_.onClick.AddListener(() => close(null, true));
						submitBtn_.onClick.AddListener(() => submit(step_, callback));
					}

					/// <summary>
					/// Increases by the current acceleration and clamps at the maximum: with step_
					/// 8, accel_ 5 and maxStep_ 10, the result is 10.
					/// </summary>
					void stepUp()
					{
						step_ += accel_;
						if(maxStep_ < step_) {
							step_ = maxStep_;
						}
					}

					/// <summary>
					/// Decreases by the current acceleration, never below 1.
					/// </summary>
					void stepDown()
					{
						step_ -= accel_;
						if(step_ < 1) {
							step_ = 1;
						}
					}

					/// <summary>
					/// The displayed total is count times per-item effect, for example 3 × 20 = 60.
					/// </summary>
					void Update()
					{
						presentNum_.setValue((double)step_);
						effectNum_.setValue((double)(step_ * effect_));

						if(uBtn_.IsPressedLast || dBtn_.IsPressedLast) {
							accelTime_ += Timer.Statics.fixedDeltaT(2f);
							// With thresholds (1s, 5) and (3s, 20), holding for 2s gives steps of
							// 5 and holding past 3s gives steps of 20. Releasing resets both the
							// step and the timer.
							for(var i = 0; i < acceleration_.Length; ++i) {
								if(accelTime_ > acceleration_[i].time) {
									accel_ = acceleration_[i].value;
								}
							}
						} else {
							accelTime_ = 0f;
							accel_ = 1;
						}
					}

					/// <summary>
					/// A count of 0 is ignored and leaves the window open; otherwise the callback
					/// gets the count before the window closes.
					/// </summary>
					void submit(int x, Action<Int32> callback)
					{
						if (x == 0) {
							return;
						}
						if (callback != null) {
							callback(x);
						}
						close(null, true);
					}
				}
			}
		}
	}
}
