using UnityEngine;

/// <summary>
/// A supporter's turns: it waits (Stanby), supports for its active time once started, cools down
/// and waits again, until its use limit is spent. A resident supporter (no active time) stays.
/// </summary>
public class UnitSupportCtrl
{
	/// <summary>Order as the callers list them, with Cool after Active.</summary>
	public enum State { None, Stanby, Active, Cool }

	public class SupportInfo
	{
		public State state;
		/// <summary>Seconds of support left; below 0 for a resident supporter.</summary>
		public float activeRestTime;
		public float activeRatio;
		public float coolRatio;
		/// <summary>Uses left; below 0 means no limit.</summary>
		public int execLimit;
	}

	private UnitBase unit_ = null;
	private float activeTime_ = 0.0f;
	private float coolSec_ = 0.0f;
	private int coolAddRatio_ = 0;
	private int limitCount_ = -1;
	private Vector3 position_ = Vector3.zero;
	private float elapsed_ = 0.0f;
	private float coolTime_ = 0.0f;
	private SupportInfo info_ = new SupportInfo();

	public int ActivateCount { get; private set; }
	public bool isResident { get { return activeTime_ <= 0.0f; } }

	/// <param name="coolAddRatio">Percent the cool time grows by with each use after the first.</param>
	/// <param name="limitCount">Uses allowed; 0 or less means no limit.</param>
	public void setup(UnitBase unit, float activeTime, int coolSec, int coolAddRatio, int limitCount, Vector3 position)
	{
		unit_ = unit;
		activeTime_ = activeTime;
		coolSec_ = coolSec;
		coolAddRatio_ = coolAddRatio;
		limitCount_ = 0 < limitCount ? limitCount : -1;
		position_ = position;
		ActivateCount = 0;
		elapsed_ = 0.0f;
		info_.state = State.Stanby;
		refreshInfo();
	}

	/// <summary>Starts a turn of support when one is ready.</summary>
	public void start()
	{
		if (State.Stanby != info_.state || isResident) { return; }
		ActivateCount++;
		elapsed_ = 0.0f;
		info_.state = State.Active;
		refreshInfo();
	}

	public void startResidentSupport()
	{
		if (!isResident || null == unit_ || !unit_.isAlive) { return; }
		if (State.Active != info_.state) { ActivateCount++; }
		info_.state = State.Active;
		refreshInfo();
	}

	public void update()
	{
		if (State.Active == info_.state && !isResident) {
			elapsed_ += Time.deltaTime;
			if (activeTime_ <= elapsed_) { toCool(); }
		} else if (State.Cool == info_.state) {
			elapsed_ += Time.deltaTime;
			if (coolTime_ <= elapsed_) {
				info_.state = (0 < limitCount_ && limitCount_ <= ActivateCount) ? State.None : State.Stanby;
			}
		}
		refreshInfo();
	}

	/// <summary>Ends the support under way; with isCool it cools down as after a full turn.</summary>
	public void abort(bool isCool)
	{
		if (State.Active != info_.state) { return; }
		if (isCool && !isResident) { toCool(); } else { info_.state = State.Stanby; }
		refreshInfo();
	}

	/// <summary>Ends at once with no cool time, back to the battle's start (a retry).</summary>
	public void forceAbort()
	{
		ActivateCount = 0;
		elapsed_ = 0.0f;
		info_.state = State.Stanby;
		refreshInfo();
	}

	public SupportInfo getSupportInfo()
	{
		return info_;
	}

	private void toCool()
	{
		elapsed_ = 0.0f;
		coolTime_ = coolSec_ * (1.0f + Mathf.Max(0, ActivateCount - 1) * coolAddRatio_ * 0.01f);
		info_.state = State.Cool;
	}

	private void refreshInfo()
	{
		bool active = State.Active == info_.state;
		info_.activeRestTime = isResident ? -1.0f : (active ? Mathf.Max(0.0f, activeTime_ - elapsed_) : 0.0f);
		info_.activeRatio = (active && !isResident && 0.0f < activeTime_) ? Mathf.Clamp01(elapsed_ / activeTime_) : (active ? 0.0f : 1.0f);
		info_.coolRatio = State.Cool == info_.state ? (0.0f < coolTime_ ? Mathf.Clamp01(elapsed_ / coolTime_) : 1.0f) : 1.0f;
		info_.execLimit = 0 < limitCount_ ? Mathf.Max(0, limitCount_ - ActivateCount) : -1;
	}
}
