/// <summary>
/// Counts a boss retreat timer down while it is enabled and started, and requests a boss escape
/// when it reaches zero.
/// </summary>
public class TimeLimitBoss {

	public float LimitMax;				//!< 撤退制限時間
	public float nowTime;				//!< 撤退用残り時間

	private bool isEnable_;					//!< 制限時間が有効かどうか
	private bool isStarted_;				//!< ゲージ描画を表示開始したかどうか



	public TimeLimitBoss() {
		LimitMax = 0f;
		nowTime  = 0;
		isEnable_  = false;
		isStarted_ = false;
	}

	public void update(float delta) {
		if( !isEnable_ || !isStarted_ ) {
			return;
		}

		if( nowTime > 0 ) {
			nowTime -= delta;
			// Clamping to zero makes the nowTime > 0 check fail on later updates, so onTimeUp
			// fires once.
			if( nowTime <= 0 ) {
				nowTime = 0;
				onTimeUp();
			}
		}
	}

	public void onTimeUp() {
		Battle.Instance.ProgressMan.IsRequestBossEscape = true;
	}

}
