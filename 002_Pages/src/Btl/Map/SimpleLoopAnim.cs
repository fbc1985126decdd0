/*
 * Drives a set of transforms through a repeating timed cycle. Each Info entry waits its delay,
 * then blends position, local scale and local Euler rotation between two reference transforms
 * along animation curves over its play time. After that it either waits an interval and starts
 * over, or parks in an idle phase when the component plays once. The MonoBehaviour resets every
 * entry on enable and Start, then feeds each frame's Common.AppTime.DeltaTime into them while
 * playing. Each entry keeps its own clock and small state machine, so entries with different
 * timings run independently, and optional active flags switch the target GameObject per phase.
 */
using UnityEngine;


using System;
using Btl.StateMachineBase;

namespace Btl.Map
{
	[AddComponentMenu("Btl/Map/SimpleLoopAnim")]
	public sealed class SimpleLoopAnim : MonoBehaviourEx
	{
		/// <summary>
		/// Per-target settings and runtime state; updateCore skips null elements.
		/// </summary>
		[SerializeField]
		Info[] targets_ = null;

		/// <summary>
		/// Read only when setup runs: setupCore passes loop = true for every mode except Once, so a
		/// change takes effect at the next enable or Start.
		/// </summary>
		public PlayMode playMode = PlayMode.LocalTimeLoop;

		bool isPlaying_ = false;

		public bool playOnAwake = true;


		/// <summary>
		/// Besides enabling ticks, this applies one step at once with the current frame's delta, so
		/// targets take their pose in the same frame instead of waiting for the next Update.
		/// </summary>
		public void play()
		{
			isPlaying_ = true;
			updateCore();
		}

		/// <summary>
		/// Only stops further ticks; each target keeps its pose, phase and clock, and play resumes
		/// from there.
		/// </summary>
		public void stop()
		{
			isPlaying_ = false;
		}

		/// <summary>
		/// Unity calls OnEnable before Start, so on first activation targets are set up twice; both
		/// calls put every target back at the start of its delay phase with a zeroed clock.
		/// </summary>
		void Start()
		{
			setupCore();
		}

		void Update()
		{
			if (false == isPlaying_)
			{
				return;
			}

			updateCore();
		}

		/// <summary>
		/// Resets on every re-enable, so an object that is disabled and enabled again restarts the
		/// cycle from the delay phase rather than resuming.
		/// </summary>
		void OnEnable()
		{
			setupCore();

			if (playOnAwake)
			{
				play();
			}
		}
		private void setupCore()
		{
			foreach (var tg in targets_)
			{
				tg.setup(PlayMode.Once != playMode);
			}
		}
		private void updateCore()
		{
			foreach (var tg in targets_)
			{
				if (null == tg)
				{
					continue;
				}

				tg.update(Common.AppTime.DeltaTime);
			}
		}

        [Serializable]
        abstract class Base
        {
            public bool enabled = false;
        }

        [Serializable]
        abstract class AnimBase : Base
        {
            /// <summary>
            /// Maps normalised play progress (0..1) to a blend weight; the default straight line
            /// gives plain linear interpolation, while a custom curve leaving 0..1 overshoots past
            /// from or to.
            /// </summary>
            public AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            
        }

        [Serializable]
        class AnimTransform : AnimBase
        {
            public Transform from = null;
            public Transform to = null;
        }
        [Serializable]
        class AnimPosition : AnimTransform
        {
            /// <summary>
            /// A missing reference falls back to the world origin, so an unset from blends out of
            /// zero.
            /// </summary>
            public Vector3 From { get { return from?.position ?? Vector3.zero; } }
            public Vector3 To { get { return to?.position ?? Vector3.zero; } }
        }
        [Serializable]
        class AnimScale : AnimTransform
        {
            public Vector3 From { get { return from?.localScale ?? Vector3.zero; } }
            public Vector3 To { get { return to?.localScale ?? Vector3.zero; } }
        }
        [Serializable]
        class AnimRotation : AnimTransform
        {
            /// <summary>
            /// Angles come from eulerAngles in the 0..360 range and are blended per component, so
            /// going from 350 to 10 degrees on one axis sweeps down through 180 rather than across
            /// 0.
            /// </summary>
            public Vector3 From { get { return from?.localRotation.eulerAngles ?? Vector3.zero; } }
            public Vector3 To { get { return to?.localRotation.eulerAngles ?? Vector3.zero; } }
        }

        [Serializable]
        class AnimActive : Base
        {
            /// <summary>
            /// Each flag is the activeSelf value forced on trans's GameObject when the matching
            /// phase begins (play is re-applied on play-phase updates whenever it differs); used
            /// only while enabled is set.
            /// </summary>
            public bool delay = false;
            public bool interval = false;
            public bool idle = false;
            public bool play = true;
        }

        [Serializable]
        class Info
        {
            class State : Btl.StateMachineBase.FSMBase
            {

            }

            public Transform trans = null;
            public float delayTime = 0f;
            public float playTime = 0f;
            public float intervalTime = 0f;

            public AnimPosition posAnim = null;
            public AnimScale scaleAnim = null;
            public AnimRotation rotationAnim = null;
            public AnimActive activeAnim = null;

            /// <summary>
            /// Seconds spent in the current phase; each state zeroes it on entry and exit so
            /// delayTime, playTime and intervalTime are measured per phase.
            /// </summary>
            float stateTime_ = 0f;
            bool isLoop_;

            State state_ = new State();

            /// <summary>
            /// Restarts the cycle at the delay phase; loop decides whether the end of play leads to
            /// the interval phase (repeat) or to idle (stop).
            /// </summary>
            public void setup(bool loop)
            {
                isLoop_ = loop;
                stateTime_ = 0f;
                state_.transition(this.stateDelay);
            }

            /// <summary>
            /// A non-positive playTime or a missing trans freezes the entry entirely, which also
            /// keeps statePlay from dividing by zero.
            /// </summary>
            public void update(float dt)
            {
                if (playTime <= 0f)
                {
                    return;
                }

                if (null == trans)
                {
                    return;
                }

                stateTime_ += dt;
                state_.update();
            }

            /// <summary>
            /// Example with playTime 2 and the default linear curve: at stateTime_ 0.5 the factor
            /// is 0.25 and position is from + (to - from) * 0.25; once stateTime_ reaches 2 the
            /// pose is written at factor 1 in that same update before the phase changes, so the end
            /// pose is applied.
            /// </summary>
            int statePlay(int state)
            {
                switch (state)
                {
                    case Signal.ACT_BEGIN:
                        {
                            stateTime_ = 0f;
                        }
                        break;
                    case Signal.ACT_UPDATE:
                        {
                            var time = Mathf.Min(stateTime_, playTime);
                            var factor = Mathf.Clamp01(time / playTime);

                            if (posAnim.enabled)
                            {
                                trans.position = (posAnim.To - posAnim.From) * posAnim.curve.Evaluate(factor) + posAnim.From;
                            }
                            if (scaleAnim.enabled)
                            {
                                trans.localScale = (scaleAnim.To - scaleAnim.From) * scaleAnim.curve.Evaluate(factor) + scaleAnim.From;
                            }
                            if (rotationAnim.enabled)
                            {
                                trans.localRotation = Quaternion.Euler((rotationAnim.To - rotationAnim.From) * rotationAnim.curve.Evaluate(factor) + rotationAnim.From);
                            }
                            if (activeAnim.enabled && trans.gameObject.activeSelf != activeAnim.play)
                            {
                                trans.gameObject.SetActive(activeAnim.play);
                            }

                            if (playTime <= stateTime_)
                            {
                                if (isLoop_)
                                {
                                    state_.transition(this.stateInterval);
                                }
                                else
                                {
                                    state_.transition(this.stateIdle);
                                }
                            }
                        }
                        break;
                    case Signal.ACT_END:
                        {
                            stateTime_ = 0f;
                        }
                        break;
                    default:
                        break;
                }
                return Result.OK;
            }

            /// <summary>
            /// Entered from setup and after each interval; it switches to play as soon as the
            /// accumulated time reaches delayTime, so a zero delay moves on at the first update.
            /// </summary>
            int stateDelay(int state)
            {
                switch (state)
                {
                    case Signal.ACT_BEGIN:
                        {
                            stateTime_ = 0f;

                            if (activeAnim.enabled)
                            {
                                trans.gameObject.SetActive(activeAnim.delay);
                            }
                        }
                        break;
                    case Signal.ACT_UPDATE:
                        {
                            if (delayTime <= stateTime_)
                            {
                                state_.transition(this.statePlay);
                            }
                        }
                        break;
                    case Signal.ACT_END:
                        {
                            stateTime_ = 0f;
                        }
                        break;
                    default:
                        break;
                }
                return Result.OK;
            }
            /// <summary>
            /// Reached only when looping; after intervalTime it returns to delay, so one cycle
            /// lasts at least delayTime + playTime + intervalTime, since each phase ends on the
            /// first frame past its threshold and drops the excess.
            /// </summary>
            int stateInterval(int state)
            {
                switch (state)
                {
                    case Signal.ACT_BEGIN:
                        {
                            stateTime_ = 0f;

                            if (activeAnim.enabled)
                            {
                                trans.gameObject.SetActive(activeAnim.interval);
                            }
                        }
                        break;
                    case Signal.ACT_UPDATE:
                        {
                            if (intervalTime <= stateTime_)
                            {
                                state_.transition(this.stateDelay);
                            }
                        }
                        break;
                    case Signal.ACT_END:
                        {
                            stateTime_ = 0f;
                        }
                        break;
                    default:
                        break;
                }
                return Result.OK;
            }
            /// <summary>
            /// Terminal phase for Once mode: only a new setup leaves it, and the pose stays where
            /// the last play update put it.
            /// </summary>
            int stateIdle(int state)
            {
                switch (state)
                {
                    case Signal.ACT_BEGIN:
                        {
                            stateTime_ = 0f;

                            if (activeAnim.enabled)
                            {
                                trans.gameObject.SetActive(activeAnim.idle);
                            }
                        }
                        break;
                    case Signal.ACT_UPDATE:
                        {
                        }
                        break;
                    case Signal.ACT_END:
                        {
                        }
                        break;
                    default:
                        break;
                }
                return Result.OK;
            }
        }

        /// <summary>
        /// LocalTimeLoop repeats delay, play and interval; Once runs delay and play a single time
        /// and then idles.
        /// </summary>
        public enum PlayMode
        {
            LocalTimeLoop,
            Once,//1回再生
        }
    }
}
