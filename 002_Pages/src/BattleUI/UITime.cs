/*
 * Shows a remaining time split into hour, minute and second number fields and makes the separator
 * images pulse. setCurrentTime only stores the seconds. Each Update splits the stored value
 * through setTime. It then moves the pulse's own clock forward by Common.AppTime.DeltaTime, so the
 * pulse keeps running even when the time does not change.
 */
using UnityEngine;
using UnityEngine.UI;
using PMath;

namespace BattleUI {
public class UITime : MonoBehaviourEx 
{
	/// <summary>
	/// Length in seconds of one separator pulse. The first SEP_ANIM_MID_TIME_RATE of it (0.4 s)
	/// fades in and the remaining 1.6 s fades out.
	/// </summary>
	const float SEP_ANIM_TIME_LENGTH = 2.0f;
	const float SEP_ANIM_MID_TIME_RATE = 0.2f;
	const float SEP_ANIM_MIN_ALPHA = 0.1f;

	#region SerializeField
	[SerializeField] UI.NumericText.Root hour_ = null; //!< 残り時間（時間）
	[SerializeField] UI.NumericText.Root min_  = null; //!< 残り時間（分）
	[SerializeField] UI.NumericText.Root sec_  = null; //!< 残り時間（秒）
	[SerializeField] UI.UIImageEx[] seps_;
	#endregion

	/**
    タイマーをセットする

    \exception arg0 セットするデータ
    */
	public void setCurrentTime(long sec)
	{
		time_ = sec;
	}

    /**
    Unity event function

    毎フレームの更新処理を行います
    */
	void Update()
	{
		setTime(time_);

        // Wraps the running clock into one cycle. For example, 2.5 s elapsed gives 0.5 s and a
        // rate of 0.25. That is past the 0.2 midpoint, so the fade-out branch runs with t = (0.25
        // - 0.2) / 0.8 = 0.0625.
        float elapsedClampTime = elapsedTime_ % SEP_ANIM_TIME_LENGTH;
        float alphaRate = elapsedClampTime / SEP_ANIM_TIME_LENGTH;
        float alpha = 1;
        //  アルファアニメーション
        if (alphaRate < SEP_ANIM_MID_TIME_RATE) {
            // Rising phase: alpha eases from 0.1 up to 1 over the first 0.4 s of each cycle.
            alpha = NTweener.easeOutCubic(
                SEP_ANIM_MIN_ALPHA, 
                1, 
                alphaRate / SEP_ANIM_MID_TIME_RATE);
        } else {
            // Falling phase: alpha eases from 1 back to 0.1 over the rest of the cycle, so the
            // separators spend most of each cycle dimming.
            alpha = NTweener.easeInCubic(
                1, 
                SEP_ANIM_MIN_ALPHA, 
                (alphaRate - SEP_ANIM_MID_TIME_RATE) / (1.0f - SEP_ANIM_MID_TIME_RATE));
        }
        if (null != seps_ ) {
            for (int i = 0; i < seps_.Length; ++i) {
                // Empty slots in the array are skipped, so the other separators still pulse.
                if (null == seps_[i]) {
                    continue;
                }
                var color = seps_[i].color;
                color.a = alpha;
                seps_[i].color = color;
            }
        }
        // The clock grows without limit and the modulo above keeps the pulse in range.
        elapsedTime_ += Common.AppTime.DeltaTime;
	}
	
    /**
    タイムセット処理

    \exception &arg0 時間データ
    */
	void setTime(long sec)
	{
		// 時間
		if(null != hour_)
		{
			// Integer division comes before the float cast, so 3725 s gives hour 1, min 2, sec 5.
			float hour = Mathf.Max(0, (float)(sec/60/60) );
			// A field is only updated when its value changed, so an unchanged unit is not set
			// again every frame.
			if(hour != hour_.Value)
			{
				hour_.setValue(hour, true);
			}
		}
		
		// 分
		if(null != min_)
		{
			// With no hour field assigned, minutes do not wrap: 3725 s shows 62 minutes instead of
			// 2.
			float min = Mathf.Max(0, (float)(null != hour_ ? (sec/60) % 60 : sec/60 ) ) ;
			if(min != min_.Value)
			{
				min_.setValue(min, true);
			}
		}
		
		// 秒
		if(null != sec_)
		{
			// In C#, % and / keep the sign of a negative total, and Mathf.Max turns those results
			// into 0.
			float seconds = Mathf.Max(0, (float)(sec % 60) );
			if(seconds != sec_.Value)
			{
				sec_.setValue(seconds, true);
			}
		}
	}
	/// <summary>
	/// Total seconds from the last setCurrentTime call, read by every Update.
	/// </summary>
	private long time_;
    private float elapsedTime_ = 0;
	}
}
