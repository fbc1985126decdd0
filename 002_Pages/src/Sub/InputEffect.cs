/*
 * Shows tap particle effects under one dragging finger or two pinching fingers. Start loads the
 * particle prefab asynchronously and makes two hidden copies; until then the state stays Setup and
 * Update does nothing. Each frame Update reads FingerInput, putting a pinch before a drag. It
 * either moves the particles already following fingers or calls transition when the gesture
 * changes. transition decides which particle follows which finger, and curPrtclIndex_ carries that
 * choice between frames. A particle that must jump MIN_DISTANCE or more is deactivated, moved,
 * reactivated and replayed instead of being moved across.
 */
using Fx;
using InputSystem;
using System;
using UniRx;
using UnityEngine;

namespace Sub
{
	namespace Fx
	{
		public sealed class InputEffect : MonoBehaviourEx
		{
			private enum State
			{
				Setup,
				Idle,
				Dragged,
				Pinchied
			}

			/// <summary>
			/// In world units, since it is compared with distances between ScreenToWorldPoint
			/// results.
			/// </summary>
			private const float MIN_DISTANCE = 150.0f;

			public static InputEffect Instance { get; private set; }

			[SerializeField]
			private Camera showCamera_;

			[SerializeField]
			private string prtclPrefabName_ = "Tap_particle";

			private State state_;

			private FingerInput fInput_ = new FingerInput(false);
			private ParticleSystemEx[] particle_ = new ParticleSystemEx[2];

			private int curPrtclIndex_;

			/// <summary>
			/// World positions captured when a gesture starts and read by transition. Index 0 is
			/// the drag point or the left pinch finger; index 1 is the right pinch finger.
			/// </summary>
			private Vector3[] inputPos_ = new Vector3[2] { Vector3.zero, Vector3.zero };

			private IDisposable initProcess_;

			/// <summary>
			/// Turns the camera and this component on or off together. Particles are deactivated in
			/// both cases.
			/// </summary>
			public void setEnable(bool flag)
			{
				if (showCamera_ != null && showCamera_.gameObject != null)
				{
					showCamera_.enabled = flag;
				}

				this.enabled = flag;

				foreach (var p in particle_)
				{
					if (p != null)
					{
						p.gameObject.SetActive(false);
					}
				}
			}

			void Awake()
			{
				Instance = this;
			}

			//==============================================================================================
			// Framework
			//==============================================================================================
			void OnDestroy()
			{
				Instance = null;
			}

			void Start()
			{
				// Loading happens once. If the state has left Setup or a load is pending, it
				// reports through Diagnostics.Error.stop and loads nothing.
				if (state_ != State.Setup || initProcess_ != null)
				{
					Diagnostics.Error.stop(string.Empty, null);
					return;
				}

				// AddTo ties the subscription to this GameObject, so it is disposed if the object
				// is destroyed first. state_ becomes Idle only after both particles exist.
				initProcess_ = SceneResources.loadAsync<GameObject>(prtclPrefabName_).Subscribe((prefab) =>
				{
					for (int i = 0; i < 2; i++)
					{
						particle_[i] = Instantiate(prefab).GetComponent<ParticleSystemEx>();
						particle_[i].transform.SetParent(transform, false);
						particle_[i].gameObject.SetActive(false);
					}

					initProcess_ = null;
					this.state_ = State.Idle;
				}).AddTo(this.gameObject);
			}

			void Update()
			{
				if (state_ == State.Setup)
				{
					return;
				}

				fInput_.update(true);
				// With neither a pinch nor a drag, transition(Idle) runs every frame.
				if (fInput_.IsLastPinched)
				{
					var param = fInput_.LastPinchedParam;

					if (state_ == State.Pinchied)
					{
						var lTo = setPositionScreenToWorld(param.dstPosLeft);
						var rTo = setPositionScreenToWorld(param.dstPosRight);

						// Particle 0 takes whichever pinch finger is closer to it, and particle 1
						// takes the other. Example: particle 0 at the origin, left finger at
						// (200,0,0), right at (50,0,0). The else branch simply moves particle 0 to
						// the right finger and sends particle 1 to the left.
						if (Vector3.Distance(lTo, particle_[0].transform.position)
							< Vector3.Distance(rTo, particle_[0].transform.position))
						{
							if (MIN_DISTANCE <= Vector3.Distance(lTo, particle_[0].transform.position))
							{
								particle_[0].gameObject.SetActive(false);
								particle_[0].transform.position = lTo;
								particle_[0].gameObject.SetActive(true);
								particle_[0].play();
							}
							else
							{
								particle_[0].transform.position = lTo;
							}

							if (MIN_DISTANCE <= Vector3.Distance(rTo, particle_[1].transform.position))
							{
								particle_[1].gameObject.SetActive(false);
								particle_[1].transform.position = rTo;
								particle_[1].gameObject.SetActive(true);
								particle_[1].play();
							}
							else
							{
								particle_[1].transform.position = rTo;
							}
						}
						else
						{
							if (MIN_DISTANCE <= Vector3.Distance(rTo, particle_[0].transform.position))
							{
								particle_[0].gameObject.SetActive(false);
								particle_[0].transform.position = rTo;
								particle_[0].gameObject.SetActive(true);
								particle_[0].play();
							}
							else
							{
								particle_[0].transform.position = rTo;
							}

							if (MIN_DISTANCE <= Vector3.Distance(lTo, particle_[1].transform.position))
							{
								particle_[1].gameObject.SetActive(false);
								particle_[1].transform.position = lTo;
								particle_[1].gameObject.SetActive(true);
								particle_[1].play();
							}
							else
							{
								particle_[1].transform.position = lTo;
							}
						}
					}
					else
					{
						inputPos_[0] = setPositionScreenToWorld(param.dstPosLeft);
						inputPos_[1] = setPositionScreenToWorld(param.dstPosRight);

						transition(State.Pinchied);
					}
				}
				else if (fInput_.IsLastDragged)
				{
					var param = fInput_.LastDraggedParam;

					if (state_ == State.Dragged)
					{
						var target = setPositionScreenToWorld(param.dstPos);

						if (MIN_DISTANCE <= Vector3.Distance(target, particle_[curPrtclIndex_].transform.position))
						{
							particle_[curPrtclIndex_].gameObject.SetActive(false);
							particle_[curPrtclIndex_].transform.position = target;
							particle_[curPrtclIndex_].gameObject.SetActive(true);
							particle_[curPrtclIndex_].play();
						}
						else
						{
							particle_[curPrtclIndex_].transform.position = target;
						}
					}
					else
					{
						inputPos_[0] = setPositionScreenToWorld(param.dstPos);

						transition(State.Dragged);
					}
				}
				else
				{
					transition(State.Idle);
				}

				// On every frame past Setup, particles whose isAlive reports false are
				// deactivated.
				for (int i = 0; i < 2; ++i)
				{
					if (!particle_[i].isAlive())
					{
						particle_[i].gameObject.SetActive(false);
					}
				}
			}

			//==============================================================================================
			// Method
			//==============================================================================================
			private Vector3 setPositionScreenToWorld(Vector2 srcPos)
			{
				// Depth is midway between the near and far clip planes; for example 0.3 and 1000
				// give 500.15.
				return showCamera_.ScreenToWorldPoint(new Vector3(srcPos.x, srcPos.y,
					(showCamera_.nearClipPlane + showCamera_.farClipPlane) / 2));
			}

			private void transition(State nextState)
			{
				switch (this.state_)
				{
					case State.Idle:
						break;

					case State.Dragged:
						break;

					case State.Pinchied:
						break;
				}

				switch (nextState)
				{
					case State.Idle:
						// Leaving a pinch stops both particles and resets to index 0. Otherwise
						// only the current particle stops and the index flips, so the next drag
						// uses the other particle. This also runs on each idle frame, so the index
						// alternates while no finger is down.
						if (this.state_ == State.Pinchied)
						{
							foreach (var p in particle_)
							{
								p.stop();
							}

							curPrtclIndex_ = 0;
						}
						else
						{
							particle_[curPrtclIndex_].stop();
							curPrtclIndex_ = 1 - curPrtclIndex_;
						}
						break;

					case State.Dragged:
						// From a pinch, the remaining finger gets whichever particle is nearer,
						// and the other particle is stopped. From Idle, the current particle
						// always restarts at the touch point.
						if (this.state_ == State.Pinchied)
						{
							// ピンチの時はどっちかが押されてる前提(指の数が減るとき座標を忘れないための対応に使える)
							this.curPrtclIndex_ =
								(Vector3.Distance(inputPos_[0], particle_[0].transform.position) 
								< Vector3.Distance(inputPos_[0], particle_[1].transform.position)) ? 0 : 1;

							if (MIN_DISTANCE <= Vector3.Distance(inputPos_[0], particle_[curPrtclIndex_].transform.position))
							{
								particle_[curPrtclIndex_].gameObject.SetActive(false);
								particle_[curPrtclIndex_].transform.position = inputPos_[0];
								particle_[curPrtclIndex_].gameObject.SetActive(true);
								particle_[curPrtclIndex_].play();
							}
							else
							{
								particle_[curPrtclIndex_].transform.position = inputPos_[0];
							}

							particle_[1 - curPrtclIndex_].stop();
						}
						else
						{
							particle_[curPrtclIndex_].gameObject.SetActive(false);
							particle_[curPrtclIndex_].transform.position = inputPos_[0];
							particle_[curPrtclIndex_].gameObject.SetActive(true);
							particle_[curPrtclIndex_].play();
						}
						break;

					case State.Pinchied:
						// From a drag, the running particle takes the nearer of the two fingers,
						// and the other particle always starts fresh at the remaining finger. From
						// Idle, particle i starts at finger i.
						if (this.state_ == State.Dragged)
						{
							// ドラッグ中はどっちかが押されてる前提
							if (Vector3.Distance(inputPos_[0], particle_[curPrtclIndex_].transform.position)
							< Vector3.Distance(inputPos_[1], particle_[curPrtclIndex_].transform.position))
							{
								if (MIN_DISTANCE <= Vector3.Distance(inputPos_[0], particle_[curPrtclIndex_].transform.position))
								{
									particle_[curPrtclIndex_].gameObject.SetActive(false);
									particle_[curPrtclIndex_].transform.position = inputPos_[0];
									particle_[curPrtclIndex_].gameObject.SetActive(true);
									particle_[curPrtclIndex_].play();
								}
								else
								{
									particle_[curPrtclIndex_].transform.position = inputPos_[0];
								}

								particle_[1 - curPrtclIndex_].gameObject.SetActive(false);
								particle_[1 - curPrtclIndex_].transform.position = inputPos_[1];
								particle_[1 - curPrtclIndex_].gameObject.SetActive(true);
								particle_[1 - curPrtclIndex_].play();
							}
							else
							{
								if (MIN_DISTANCE <= Vector3.Distance(inputPos_[1], particle_[curPrtclIndex_].transform.position))
								{
									particle_[curPrtclIndex_].gameObject.SetActive(false);
									particle_[curPrtclIndex_].transform.position = inputPos_[1];
									particle_[curPrtclIndex_].gameObject.SetActive(true);
									particle_[curPrtclIndex_].play();
								}
								else
								{
									particle_[curPrtclIndex_].transform.position = inputPos_[1];
								}

								particle_[1 - curPrtclIndex_].gameObject.SetActive(false);
								particle_[1 - curPrtclIndex_].transform.position = inputPos_[0];
								particle_[1 - curPrtclIndex_].gameObject.SetActive(true);
								particle_[1 - curPrtclIndex_].play();
							}
						}
						else
						{
							for (int i = 0; i < 2; ++i)
							{
								particle_[i].gameObject.SetActive(false);
								particle_[i].transform.position = inputPos_[i];
								particle_[i].gameObject.SetActive(true);
								particle_[i].play();
							}
						}
						break;
				}

				// Set last because every branch above compares against the previous state.
				this.state_ = nextState;
			}
		}
	}
}
