/*
 * Loops a pointing animation: the object moves from startPos_ to lastPos_ along curve_ over
 * moveTime_, stays hidden for eraseTime_, then resets and repeats.
 */
using UnityEngine;

using UI;

namespace Defense
{
public class Finger : MonoBehaviour
{
    [SerializeField]
    Vector3 startPos_;
    [SerializeField]
    Vector3 lastPos_;
    [SerializeField]
    float moveTime_;
    [SerializeField]
    float eraseTime_;
    [SerializeField]
    AnimationCurve curve_;

    /// <summary>
    /// With moveTime_ 1 and eraseTime_ 0.5, the object moves during 0..1, is hidden during 1..1.5,
    /// then restarts at 0.
    /// </summary>
    float nowTime_ = 0;

    Renderer render_;

	// Use this for initialization
	void Awake ()
    {
        render_ = GetComponent<Renderer>();

        init();
	}

	// Update is called once per frame
	void Update ()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
		// fingerの移動
        if (nowTime_ <= moveTime_)
        {
            float rate = nowTime_ / moveTime_;
            // The last frame of the move can overshoot moveTime_ slightly, so rate is clamped to
            // keep the curve within its end.
            if (rate >= 1f)
            {
                rate = 1f;
            }
            float value = curve_.Evaluate(rate);
            transform.localPosition = Vector3.Lerp(startPos_, lastPos_, value);
        }
        else if (nowTime_ <= moveTime_ + eraseTime_)
        {
            // The renderer check makes the hide-and-snap-back happen only once per cycle.
            if ((null != render_ && render_.enabled))
            {
                render_.enabled = false; // 戻っていくフレームでは描画命令を出さない
                transform.localPosition = startPos_; // 戻っていくフレームではレンダーを停止して戻す
            }
        }
        nowTime_ += Defense.DeltaTime;

        // 全てが終わったら初期化
        if (nowTime_ >= moveTime_ + eraseTime_)
        {
            nowTime_ = 0;
            render_.enabled = true;
        }
	}

    /// <summary>
    /// Restarts the cycle and shows the renderer again, for example after the object is re-enabled.
    /// </summary>
    public void init()
    {
        nowTime_ = 0;
        if (null != render_)
        {
            render_.enabled = true;
        }
    }
}
}
