/*
 * Moves this object along a BezierSpline every frame, or in Trace mode holds it at a fixed offset
 * from another object. Initialize runs lazily from UpdateFrame until it succeeds once; it records
 * each child's local pose and puts the object at the spline start. UpdateFrame then advances
 * progress_ (0 to 1) by distance or by a time curve, and handles the spline end by the spline's
 * mode: detach, wrap or bounce. When meander_ is set, a trail of past poses is recorded, and
 * children are laid along it so they follow the object's path. DetachSpline tells the enemies of
 * the FormCtrl child units to leave the spline, and simulate resets state so a new spline is
 * picked up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Speed advances by distance per second; Liner, Accel, Brake and Arch map elapsed time over total_
/// to progress; Trace follows a parent object instead of the spline.
/// </summary>
public enum SplineWalkerInterpolation
{
	Speed,
	Liner,
	Accel,
	Brake,
	Arch,
	Trace,
}

public class SplineWalker : MonoBehaviour 
{
	// spline data
	BezierSpline spline_;
	/// <summary>
	/// In Speed mode speed_ is the distance covered per second, before the spline's speed ratio;
	/// total_ is the duration in seconds for the time-curve modes.
	/// </summary>
	float speed_ = 15.0f;
	float total_ = 15.0f;
	[SerializeField]
	bool meander_ = false;
	/// <summary>
	/// Children's local poses, captured once in Initialize and used as fixed offsets when
	/// meandering.
	/// </summary>
	Vector3[] unitPositions_;
	Quaternion[] unitRotations_;

	public BezierSpline Spline { set { spline_ = value; } }
	public bool ManualRotation { get { return manualRotation_; } }


	[SerializeField]
	bool manualRotation_ = false;
	[SerializeField]
	bool delayPurge_ = true;

	[Serializable]
	class PointPositionAngles
	{
		public float offset;
		public Vector3 position;
		public Quaternion rotation;
	}
	/// <summary>
	/// Trail capacity and the minimum distance the object must move before a new trail point is
	/// recorded; index 0 is the newest point.
	/// </summary>
	int pointTraceMax_ = 64;
	float pointTraceMinRange_ = 2.0f;
	List<PointPositionAngles> pointTraces_ = new List<PointPositionAngles>();

	// spline iteration data
	float time_ = 0;
	float progress_ = 0;
	float delayMax_ = 0;
	bool goingForward_ = true;
	bool advanceable_ = true;
	bool initialized_ = false;
	FormCtrl formCtrl_ = null;
	List<EnemyBase> enemies_ = null;
	SplineWalkerInterpolation interpolation_ = SplineWalkerInterpolation.Speed;
	GameObject traceParent_;
	Vector3 tracePosition_ = Vector3.zero;
	Quaternion traceRotation_ = Quaternion.identity;

	

	/// <summary>
	/// One value sets both the Speed-mode rate and the curve duration.
	/// </summary>
	public float Speed { set { speed_ = total_ = value; } }
	public float DelayMax { set { delayMax_ = value; } }
	public SplineWalkerInterpolation Interpolation { set { interpolation_ = value; } }

	/// <summary>
	/// The position offset is added in world space, and the rotation is applied after the parent's
	/// rotation.
	/// </summary>
	public void SetTraceParent( GameObject parent, Vector3 position, Quaternion rotation ) {
		interpolation_ = SplineWalkerInterpolation.Trace;
		traceParent_ = parent;
		tracePosition_ = position;
		traceRotation_ = rotation;
	}

	void Update()
	{
		UpdateFrame();
	}

	void Initialize()
	{
		if ( initialized_ ) {
			return;
		}

		formCtrl_ = GetComponent<FormCtrl>();

		unitPositions_ = new Vector3[ transform.childCount ];
		unitRotations_ = new Quaternion[ transform.childCount ];
		for ( int i = 0; i < transform.childCount; ++i ) {
			unitPositions_[ i ] = transform.GetChild( i ).localPosition;
			unitRotations_[ i ] = transform.GetChild( i ).localRotation;
		}

		if ( spline_ != null ) {
			// Distance is computed on demand because Speed mode and trail seeding divide by
			// TotalDistance.
			if ( spline_.TotalDistance == 0 ) {
				spline_.CalcDistance();
			}

			progress_ = 0;
			transform.localPosition = spline_.GetPoint( progress_ );
			transform.LookAt( transform.localPosition + spline_.GetDirection( progress_ ) );

			// For looping splines the trail is pre-filled backwards from the spline end. With
			// TotalDistance 100 and range 2, tp is 0.02, so points are taken at 0.98, 0.96, and so
			// on.
			if ( meander_ && spline_.Mode == SplineWalkerMode.Loop ) {
				float tp = pointTraceMinRange_ / spline_.TotalDistance;
				float startProgress = 1.0f - tp;
				for ( int i = 0; i < pointTraceMax_; ++i ) {
					Vector3 point = spline_.GetPoint( startProgress );
					Vector3 direction = spline_.GetVelocity( startProgress );

					pointTraces_.Add( new PointPositionAngles() {
						offset = Vector3.Distance( point, pointTraces_.Count <= 0 ? transform.position : pointTraces_[ pointTraces_.Count-1 ].position ),
						position = point,
						rotation = Quaternion.LookRotation( direction ),
					} );

					startProgress -= tp;
				}
			}
		}

		initialized_ = true;
	}

	//-------------------------------------------
	// splineから離脱
	void DetachSpline( float remain = -1.0f )
	{
		// A negative remain detaches every enemy that is still on a node. Otherwise an enemy
		// detaches only when remain < delayMax_ - Delay; with delayMax_ 3 and Delay 1, that
		// happens once fewer than 2 seconds remain.
		List<UnitBase> children = formCtrl_.childUnits;
		int childCount = children.Count;
		for( int i = 0; i < childCount; ++i ) {
			if( children[i] != null ) {
				var enemy = children[i].GetComponent<EnemyBase> ();
				if( enemy.ReferenceNode != null ) {
					if( remain < 0 || remain < delayMax_ - enemy.Delay ) {
						enemy.DetachSpline( false );
					}
				}
			}
		}
	}

	public void UpdateFrame()
	{
		Initialize();

		// If the parent is gone, all enemies detach.
		if( interpolation_ == SplineWalkerInterpolation.Trace ) {

			if( traceParent_ != null ) {
				transform.position = traceParent_.transform.position + tracePosition_;
				transform.rotation = traceParent_.transform.rotation * traceRotation_;
			} else {
				DetachSpline();
			}

		} else {

			if (spline_ == null || speed_ == 0.0f) {
				return;
			}

			float sr = spline_.GetSpeedRatio (progress_);
			float dt = Common.AppTime.DeltaTime;

			float prev_progress_ = progress_;
			float divspd = 0.0f;
			// amount is this frame's distance budget.
			float amount = speed_ * sr * dt;
			Vector3 bv = Vector3.zero;

			// Each pass advances progress once. In Speed mode, divspd = amount / chord length; a
			// chord shorter than the budget (amount 1, chord 0.4, divspd 2.5) repeats the loop. A
			// chord more than twice the budget sets advanceable_ false, so the next frame only
			// closes in on the same point.
			do {
				if (advanceable_) {
					time_ += dt;

					float h = Mathf.PI * 0.5f;
					// Curve modes compute an absolute target and subtract progress_, so cv is the
					// change. At t 0.5, Accel gives about 0.293 and Brake about 0.707. Arch
					// reaches 0.5 at t 0.5 and 1 at t 1.
					float t = Mathf.Min (1, time_ / total_);
					float cv = 0;
					switch (interpolation_) {
					case SplineWalkerInterpolation.Speed:
						cv = amount / spline_.TotalDistance;
						break;
					case SplineWalkerInterpolation.Liner:
						cv = t - progress_;
						break;
					case SplineWalkerInterpolation.Accel:
						cv = 1.0f - Mathf.Sin (h + h * t) - progress_;
						break;
					case SplineWalkerInterpolation.Brake:
						cv = Mathf.Sin (h * t) - progress_;
						break;
					case SplineWalkerInterpolation.Arch:
						if( t < 0.5f ) {
							cv = 0.5f * Mathf.Sin (Mathf.PI * t);
						} else {
							cv = 0.5f + 0.5f * (1.0f - Mathf.Sin (Mathf.PI * t));							
						}
						cv -= progress_;
						break;
					}

					if (goingForward_) {
						progress_ += cv;
						// Estimated seconds left: in Speed mode, TotalDistance 100, progress 0.8
						// and speed 10 give 2.
						if (delayPurge_ && spline_.Mode == SplineWalkerMode.Once ) {
							DetachSpline(
								interpolation_ == SplineWalkerInterpolation.Speed 
									? spline_.TotalDistance * ( 1.0f - progress_ ) / speed_
									: total_ - time_);
						}
						// Once clamps and detaches everything; Loop wraps 1.05 to 0.05; any other
						// mode reflects 1.05 to 0.95 and reverses.
						if (progress_ >= 1) {
							if (spline_.Mode == SplineWalkerMode.Once) {
								progress_ = 1.0f;
								DetachSpline();
							} else if (spline_.Mode == SplineWalkerMode.Loop) {
								progress_ -= 1;
							} else {
								progress_ = 2 - progress_;
								goingForward_ = false;
							}
						}
					} else {
						progress_ -= cv;
						if (progress_ < 0) {
							// Reflects at the start, so -0.03 becomes 0.03 and the direction turns
							// forward.
							progress_ = -progress_;
							goingForward_ = true;
						}
					}
				}

				Vector3 position = spline_.GetPoint (progress_);
				bv = position - transform.localPosition;

				if (interpolation_ == SplineWalkerInterpolation.Speed) {
					if (UnitActionUtility.isEnable (ref bv)) {
						divspd = amount / bv.magnitude;
						advanceable_ = divspd > 0.5f;
					} else {
						// A zero divspd ends the loop and cancels the move below.
						divspd = 0.0f;
					}
				} else {
					divspd = 1.0f;
					advanceable_ = true;
				}
			} while (divspd > 1.0f && prev_progress_ != progress_ && ((spline_.Mode != SplineWalkerMode.Once) || progress_ < 1.0f));

			// Scaling the chord makes the object move exactly amount in Speed mode; at the end of
			// a Once spline it lands on the point.
			if (progress_ < 1.0f) {
				bv *= divspd;
			}

			transform.localPosition += bv;
			transform.LookAt (transform.localPosition + spline_.GetDirection( progress_ ) * 10.0f );
		}



		// Each child with local z ≤ 0 is placed a distance -z back along the trail. Its pose is
		// interpolated between the two trail points that bracket that distance, and its x/y offset
		// is turned by that rotation. Children with positive z are skipped, and the while loop
		// stops at the first child whose distance lies beyond the current segment.
		if (meander_) {
			float prePointDistance = 0.0f;

			if (pointTraces_.Count > 0) {
				int childIndex = 0;
				Vector3 childPosition = unitPositions_[childIndex];
				prePointDistance = 0.0f;

				for (int pointIndex = 0; pointIndex < pointTraces_.Count; ++ pointIndex) {
					PointPositionAngles pp = pointTraces_ [pointIndex];
					// The first segment runs from the object to the newest trail point.
					float segment = pointIndex <= 0 ? Vector3.Distance (transform.position, pp.position) : pointTraces_ [pointIndex - 1].offset;

					while (childIndex < unitPositions_.Length && childIndex < transform.childCount) {

						if (childPosition.z <= 0.0f) {

							// abs
							float pos = -childPosition.z;

							Transform ctrans = transform.GetChild (childIndex);

							if (prePointDistance + segment > pos) {

								Vector3 pp_position = pointIndex <= 0 ? transform.position : pointTraces_ [pointIndex - 1].position;
								Quaternion pp_rotation = pointIndex <= 0 ? transform.rotation : pointTraces_ [pointIndex - 1].rotation;

								Vector3 center = childPosition;
								center.z = 0;

								// Fraction within the segment, e.g. prePointDistance 1, segment 2,
								// pos 2 gives 0.5.
								float delta = (pos - prePointDistance) / segment;
								Vector3 childesPosition = Vector3.Lerp (pp_position, pp.position, delta);
								Quaternion childesRotation = Quaternion.Lerp (pp_rotation, pp.rotation, delta);

								ctrans.rotation = childesRotation * unitRotations_ [childIndex];
								ctrans.position = childesPosition + childesRotation * center;

							} else {
								break;
							}

						}

						++ childIndex;
						if (childIndex < unitPositions_.Length) {
							childPosition = unitPositions_[childIndex];
						}
					}

					prePointDistance += segment;
				}
			}

			// 1フレーム分
			prePointDistance = pointTraces_.Count <= 0 ? 0.0f : Vector3.Distance (pointTraces_[0].position, transform.position);
			if (pointTraces_.Count == 0 || prePointDistance > pointTraceMinRange_) {
				pointTraces_.Insert(0, new PointPositionAngles() { 
					offset = prePointDistance,
					position = transform.position,
					rotation = transform.rotation,
				});

				while (pointTraces_.Count > pointTraceMax_) {
					pointTraces_.RemoveAt (pointTraces_.Count - 1);
				}
			}
		}
	}

	void OnDestroy()
	{
		// GameObject削除
		if (spline_ != null) {
			// The walker owns its spline object and destroys it with itself.
			Destroy (spline_.gameObject);
		}

		spline_ = null;
		enemies_ = null;
		formCtrl_ = null;
	}

	//フォーメーション移行のためにテスト
	public void simulate(BezierSpline bezierSpline){
		// Clearing initialized_ makes the next UpdateFrame reinitialize at the new spline's start.
		spline_ = bezierSpline;
		initialized_ = false;
		time_ = 0;
		progress_ = 0;
	}

	public float Time { get { return time_; } }
}
