/*
 * Counts a time limit down and shows the remaining whole seconds as minutes and seconds on two
 * labels. setTimer loads a value, start begins counting, and the owner calls update each frame
 * with the elapsed time. Once the shown value reaches zero, counting stops and IsTimeOver becomes
 * true.
 */
using UnityEngine;
using UniRx;
using UI.NumericText;

namespace Shooting {
/// <summary>
/// 時間管理
/// 時間になったらTimeManager.IsTimeOver
/// になる
/// </summary>
public class TimeManager : MonoBehaviourEx {

	float time_;
	int showingTime_;

	public bool IsTimeOver {
		get{
			return (showingTime_ != -1) && (0 == showingTime_);
		}
	}

	[SerializeField]
	private Root minLabel_;
	[SerializeField]
	private Root secLabel_;

	private bool isStarted_;
	public bool IsStarted {
		get { return isStarted_; }
	}

	public void setup() {
		clear();
		isStarted_ = false;
	}

	public void update( float dt ) {
		if (!isStarted_) {
			return;
		}

		if (0 >= time_) { return; }
		time_ -= dt;
		// Rounds up, so 0.2 seconds left still shows 1.
		int time = Mathf.CeilToInt(time_);
		if (time != showingTime_) {
			showingTime_ = time;
			setTimeValue(showingTime_);
		}

		if (IsTimeOver) {
			isStarted_ = false;
		}
	}

	public void clear() {
		setTimer(0);
	}

	/// <summary>
	/// 制限時間を設定する
	/// </summary>
	/// <param name="reminingTime"></param>
	public void setTimer( float reminingTime )
	{
		time_ = reminingTime;
		showingTime_ = Mathf.CeilToInt(time_);
		setTimeValue(showingTime_, true);
	}

	public void start( )
	{
		isStarted_ = true;
	}
	public void stop( bool isTimeReset = false)
	{
		isStarted_ = false;
		if (isTimeReset) {
			setTimer(0);
		}
	}

	private void setTimeValue(int value, bool flag = false)
	{
		int min = value / 60;
		// 125 seconds shows 2 and 5.
		int sec = value % 60;
		minLabel_.setValue(min, flag);
		secLabel_.setValue(sec, flag);
	}

}
}
