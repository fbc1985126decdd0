/*
 * Moves this object along a BezierSpline2D each frame and can drag child units behind it along the
 * path it has travelled. UpdateFrame initialises lazily and then does one of two things. It either
 * pins the transform to a trace parent, or advances progress_ by the chosen interpolation and
 * steps toward the spline point, turning to face its direction. In meander mode it keeps a list of
 * recent poses, newest first, and places each child whose starting local y is at or below zero
 * that far back along the list. Reset makes the next frame snapshot the children again and restart
 * from progress 0.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Shooting {
	/// <summary>
	/// ベジエスプラインに従って、被制御を
	/// 移動させる。
	/// </summary>
	public class Formation2D : MonoBehaviour {

		/// <summary>
		/// Chooses how progress_ advances; Trace ignores the spline.
		/// </summary>
		private SplineWalkerInterpolation interpolation_;
		/// <summary>
		/// T=TxΔT/total
		/// </summary>
		private float speed_ = 60f;
		/// <summary>
		/// Duration for the time-based interpolations; the Speed setter writes the same value to
		/// speed_ and total_.
		/// </summary>
		private float total_ = 15f;

		/// <summary>
		/// エディタ表示..
		/// </summary>
		[SerializeField]
		private BezierSpline2D spline_;
		public BezierSpline2D Spline {
			get { return spline_; }
			set { spline_ = value; }
		}

		[SerializeField]
		private bool meander_;

		/// <summary>
		/// オブジェクトの回転を手動にするかどうか.
		/// falseが自動で回転する.
		/// </summary>
		[SerializeField]
		private bool manualRotation_;
		public bool ManualRotation {
			get { return manualRotation_; }
		}

		// 処理用
		private float time_;
		/// <summary>
		/// One recorded pose; offset is its distance to its neighbour in the list, used as a
		/// segment length when the list is walked.
		/// </summary>
		[System.Serializable]
		private class PointPositionAngles
		{
			public float offset;
			public Vector2 position;
			public Quaternion rotation;
		}

		private List<PointPositionAngles> pointTraces_ = new List<PointPositionAngles>();

		/// <summary>
		/// Keeps at most 64 poses, and records a new one only after the object has moved more than
		/// 2 units from the newest.
		/// </summary>
		private int pointTraceMax_ = 64;
		private float pointTraceMinRange_ = 2f;
		#region rail
		
		private float progress_;

		public float Speed
		{
			set
			{
				speed_ = total_ = value;
			}
		}

		public bool isActive
		{
			get
			{	return progress_ < 1f;	}
		}
		#endregion

		#region pause action

		private bool goingForward_ = true;

		/// <summary>
		/// Cleared in Speed mode when the step is short compared with the gap to the target point,
		/// so progress holds still while the transform catches up.
		/// </summary>
		private bool advanceable_ = true;
		#endregion

		bool initialized_;
		public void Reset()
		{
			initialized_ = false;
		}

		public SplineWalkerInterpolation Interpolation
		{
			set
			{	interpolation_ = value;		}
		}

		Vector2 tracePosition_ = Vector2.zero;
		Quaternion traceRotation_ = Quaternion.identity;
		/// <summary>
		/// Each frame the transform sits at the parent position plus this offset, with rotation
		/// parent times the given rotation; the offset does not turn with the parent.
		/// </summary>
		public void SetTraceParent(GameObject parent, Vector2 position, Quaternion rotation)
		{
			interpolation_ = SplineWalkerInterpolation.Trace;
			traceParent_ = parent;
			tracePosition_ = position;
			traceRotation_ = rotation;
		}
		private void Update()
		{
			UpdateFrame();
		}

		public FormationMember2D[] members
		{ get
			{
				// The search runs on every access and also covers this object itself.
				return GetComponentsInChildren<FormationMember2D>();
			}
		}

		Vector2[] unitPositions_;
		Quaternion[] unitRotations_;
		void Initialize()
		{
			if (initialized_) return;
			time_ = 0f;
			advanceable_ = true;
			// Records each direct child's starting local pose, which meander mode uses as its
			// place behind the leader.
			unitPositions_ = new Vector2[transform.childCount];
			unitRotations_ = new Quaternion[transform.childCount];
			for (int i = 0; i < transform.childCount; ++i)
			{
				unitPositions_[i] = transform.GetChild(i).localPosition;
				unitRotations_[i] = transform.GetChild(i).localRotation;
			}

			if (spline_ != null)
			{
				// The distance is computed only when the asset has none cached.
				if (spline_.TotalDistance == 0f)
				{
					spline_.CalcDistance();
				}
				progress_ = 0.0f;
				transform.localPosition = spline_.GetPoint(progress_);
				transform.LookAt(spline_.GetPoint(progress_) + spline_.GetDirection(progress_));

				// Fills the trail in advance by stepping back from the path's end in 2-unit ratio
				// steps; s below 0 clamps to the start point.
				if (meander_ && spline_.Mode == SplineWalkerMode.Loop)
				{

					float delta = pointTraceMinRange_ / spline_.TotalDistance;
					float s = 1 - delta;
					for (int i = 0; i < pointTraceMax_; ++i)
					{
						Vector2 pos = spline_.GetPoint(s);
						Vector2 v = spline_.GetVelocity(s);
						pointTraces_.Add(new PointPositionAngles()
						{
							offset = Vector2.Distance(pos, pointTraces_.Count > 0 ? pointTraces_[pointTraces_.Count - 1].position : new Vector2(transform.position.x, transform.position.y)),
							position = pos,
							rotation = Quaternion.LookRotation(v)
						});
						s -= delta;
					}
				}
			}
			initialized_ = true;
		}

		public void UpdateFrame()
		{
			Initialize();
			if (interpolation_ == SplineWalkerInterpolation.Trace)
			{
				if (traceParent_ != null)
				{
					transform.position = traceParent_.transform.position + new Vector3(tracePosition_.x, tracePosition_.y);
					transform.rotation = traceParent_.transform.rotation * traceRotation_;
				}
			}
			else
			{
				// This return leaves the whole method, so meander placement is skipped as well.
				if (spline_ == null || speed_ == 0f) return;
				float speedRatio = spline_.GetSpeedRatio(progress_);
				float deltaTime = Common.AppTime.DeltaTime;
				float currentProgress = progress_;
				float deltaRatio = 0;
				// Distance to cover this frame: speed 60, ratio 1.5 and deltaTime 0.02 give 1.8
				// units.
				float moveLength = speed_ * speedRatio * deltaTime;

				//進度を取得する
				Vector2 delta = Vector2.zero;
				
				// Repeats while the target point is closer than the distance to travel, so one
				// frame can advance progress_ several times; it stops once progress stops changing
				// or Once reaches the end.
				do {
					if (advanceable_)
					{
						// time_ grows on every iteration, so extra iterations also move the
						// time-based curves forward.
						time_ += deltaTime;

						// Interporation
						float incline = Mathf.PI / 2.0f;
						float f = Mathf.Min(1f, time_ / total_);
						float deltaProg = 0f;

						// Speed adds a distance converted to a ratio (1.8 on a 360-unit path adds
						// 0.005); the other modes compute a target ratio from f and subtract
						// progress_.
						switch (interpolation_)
						{
							case SplineWalkerInterpolation.Speed:
								// Speed
								deltaProg = (moveLength / spline_.TotalDistance);
								break;

							case SplineWalkerInterpolation.Liner:
								// Liner
								deltaProg = f - progress_;
								break;

							case SplineWalkerInterpolation.Accel:
								// 1 - sin(pi/2 + pi/2 f) equals 1 - cos(pi/2 f), which rises
								// slowly at first.
								deltaProg = 1f - Mathf.Sin(incline + incline * f) -
											progress_;
								break;

							case SplineWalkerInterpolation.Brake:
								deltaProg = Mathf.Sin(incline * f) -
											progress_;
								break;

							case SplineWalkerInterpolation.Arch:
								// At f = 0.25 the target is 0.5 sin(pi/4), about 0.354.
								deltaProg = ((f < 0.5f) ?
											(0.5f * Mathf.Sin(Mathf.PI * f)) :
											(0.5f + 0.5f * (1 - Mathf.Sin(Mathf.PI * f)))) -
											progress_;
								break;
						}

						if (goingForward_)
						{
							progress_ += deltaProg;
							if (progress_ >= 1.0f)
							{
								// Once clamps, Loop wraps, and any other mode bounces: progress
								// 1.1 becomes 0.9 and the direction reverses.
								if (spline_.Mode == SplineWalkerMode.Once)
								{
									progress_ = 1.0f;
								}
								else if (spline_.Mode == SplineWalkerMode.Loop)
								{
									progress_ -= 1.0f;
								}
								else
								{
									progress_ = 2.0f - progress_;
									goingForward_ = false;
								}
							}
						}
						else
						{
							progress_ -= deltaProg;
							if (progress_ < 0.0f)
							{
								// Bounces off the start: -0.05 becomes 0.05.
								progress_ = -progress_;
								goingForward_ = true;
							}
						}
					}

					Vector2 position = spline_.GetPoint(progress_);
					delta = position - new Vector2(transform.localPosition.x, transform.localPosition.y);

					if (interpolation_ == SplineWalkerInterpolation.Speed)
					{
						if (UnitActionUtility.isEnable(ref delta))
						{
							// Scales the gap down to exactly moveLength: a gap of 3.6 with a move
							// of 1.8 gives 0.5, which also stops progress from advancing.
							deltaRatio = moveLength / delta.magnitude;  // どのくらいスピードで動けばいいか
							advanceable_ = deltaRatio > 0.5f;
						}
						else {
							deltaRatio = 0;
						}
					}
					else
					{
						deltaRatio = 1.0f;
						advanceable_ = true;
					}
				}
				while (deltaRatio > 1f && currentProgress != progress_ && !(spline_.Mode == SplineWalkerMode.Once && progress_ >= 1f));

				// At the end the full gap is taken, so the transform lands on the end point.
				if (progress_ < 1.0f)
				{
					delta *= deltaRatio;
				}

				transform.localPosition += new Vector3(delta.x, delta.y);

				Vector2 forward = spline_.GetDirection(progress_).normalized;
				// Atan2(x, -y) turns the local -Y axis toward travel: forward (1,0) gives 90.
				float directionAngle = (Mathf.Rad2Deg * Mathf.Atan2(forward.x, -forward.y));
				transform.localEulerAngles = new Vector3(0, 0, directionAngle);
			}

			if (meander_)
			{	// 蛇行モード
				float moveDistance = 0;
				if (pointTraces_.Count > 0)
				{
					int j = 0;
					// Children are consumed in index order, so they must be ordered by increasing
					// distance behind the leader.
					Vector2 unitPos = unitPositions_[j];
					moveDistance = 0;

					for (int i = 0; i < pointTraces_.Count; ++i)
					{
						PointPositionAngles	point = pointTraces_[i];
						// The first segment runs from the leader to the newest pose, and later
						// segments use the stored spacing.
						float segment = i > 0 ? pointTraces_[i - 1].offset : Vector2.Distance(transform.position, point.position);
						while (j < unitPositions_.Length && j < transform.childCount)
						{
							// Children with positive local y are skipped and stay where their
							// parent carries them.
							if (unitPos.y <= 0)	
							{
								float count = -unitPos.y;	// Y = 0 からのオフセット
								Transform unit = transform.GetChild(j);
								if (moveDistance + segment > count)
								{
									Vector2 p0 = i > 0 ? pointTraces_[i - 1].position : new Vector2(transform.position.x, transform.position.y);
									Quaternion q0 = i > 0 ? pointTraces_[i - 1].rotation : transform.rotation;

									Vector2 local = unitPos;
									local.y = 0; // 余分な垂れ下がりを解消

									// count 5, moveDistance 4 and segment 2 give t = 0.5.
									float t = (count - moveDistance) / segment;
									Vector2 pos = Vector2.Lerp(p0, point.position, t);
									Quaternion q = Quaternion.Lerp(q0, point.rotation, t);
									unit.rotation = q * unitRotations_[j];
									// The sideways offset is rotated with the path pose, so the
									// unit keeps its lateral place.
									Vector2 directed = q * local;
									unit.position = pos + directed;

								} else {
									break;
								}
							}
							++j;
							if (j < unitPositions_.Length)
							{
								unitPos = unitPositions_[j];
							}
						}

						moveDistance += segment;
					}
				}

				moveDistance = pointTraces_.Count > 0 ? Vector2.Distance( pointTraces_[0].position, transform.position ) : 0;
				if (pointTraces_.Count == 0 || moveDistance > pointTraceMinRange_)
				{
					// New poses go at index 0, and offset stores the gap to the previous newest
					// pose.
					pointTraces_.Insert(0, new PointPositionAngles() {
							offset = moveDistance,
							position = transform.position,
							rotation =  transform.rotation});
					while (pointTraces_.Count > pointTraceMax_)
					{
						pointTraces_.RemoveAt(pointTraces_.Count - 1);
					}
				}
			}
		}

		private void OnDestroy()
		{
			spline_ = null;
		}

		GameObject traceParent_;
	}
}
