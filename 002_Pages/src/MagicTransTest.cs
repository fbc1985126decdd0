/*
 * Runs a transformation effect test. One of two source animators plays its "play" state. After a
 * timed overlay fade, the playing source is hidden and the target animator is shown. play()
 * chooses which source is active, sets all three animator speeds, hides the target and builds a
 * Sub.ActionRepeater whose steps wait, fade in, swap visibility, hold and fade out. Update
 * advances that repeater every frame, and the A and S keys restart the sequence with or without
 * the effect source.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 演出テスト.
/// </summary>
public class MagicTransTest : MonoBehaviour
{
    [SerializeField]
    private Animator srcOrg_ = null;

    /// <summary>
    /// Source chosen when play gets true, which the A key and Start both pass; the on-screen labels
    /// call this the version with the pre-transformation effect.
    /// </summary>
    [SerializeField]
    private Animator src_ = null;

    [SerializeField]
    private Animator dst_ = null;

    [SerializeField]
    private float animSpd_ = 1.0f;

    /// <summary>
    /// The first step gets changeTime_ - fadeTime_ and the fade-in gets fadeTime_, so the two add
    /// up to changeTime_ (0.7 + 0.3 = 1.0 with the defaults).
    /// </summary>
    [SerializeField]
    private float changeTime_ = 1.0f;

    /// <summary>
    /// Used for the fade-in, the hold and the fade-out; a value above changeTime_ makes the first
    /// step's duration negative.
    /// </summary>
    [SerializeField]
    private float fadeTime_ = 0.3f;
    
    [SerializeField]
    private RawImage fade_ = null;

    /// <summary>
    /// Null until the first play call; each play replaces it, so a sequence still running is
    /// dropped.
    /// </summary>
    private Sub.ActionRepeater rep_ = null;
    
    /// <summary>
    /// 再生
    /// </summary>
    private void play(bool isEffSrc)
    {
        // 演出側入れ替え
        if (isEffSrc)
        {
            // The plain source is hidden before the effect source is shown, so only one source is
            // visible at a time.
            srcOrg_.gameObject.SetActive(false);
            src_.gameObject.SetActive(true);
            src_.Play("play");
        }
        else
        {
            src_.gameObject.SetActive(false);
            srcOrg_.gameObject.SetActive(true);
            srcOrg_.Play("play");
        }

        // アニメ速度調整
        srcOrg_.speed = animSpd_;
        src_.speed    = animSpd_;
        dst_.speed    = animSpd_;

        // ターゲットは最初は非表示に
        dst_.gameObject.SetActive(false);

        // フェードと非表示切替処理開始
        rep_ = new Sub.ActionRepeater(1
            // フェードのタイミング
            , new Sub.ActionRepeater.Param(changeTime_ - fadeTime_, null)
            // フェードイン
            , new Sub.ActionRepeater.Param(fadeTime_, (rate) =>
            {
                // 表示変更
                fade_.color = new Color(1, 1, 1, rate);
            })
            // フェードインしたときに表示切り替え
            , new Sub.ActionRepeater.Param(0.0f, (_) =>
            {
                (isEffSrc ? src_ : srcOrg_).gameObject.SetActive(false);
                // Runs as a zero-length step right after the fade-in, so the swap happens behind
                // the overlay at its fade-in end value.
                dst_.gameObject.SetActive(true);
            })
            // フェードの余韻
            , new Sub.ActionRepeater.Param(fadeTime_, null)
            // フェードアウト
            , new Sub.ActionRepeater.Param(fadeTime_, (rate) =>
            {
                // 表示変更
                fade_.color = new Color(1, 1, 1, 1.0f - rate);
            })
        );
    }

    private void Start()
    {
        play(true);
    }
    
    private void Update()
    {
        // 再生
        if (UnityEngine.Input.GetKeyDown(KeyCode.A))
        {
            play(true);
        }

        // 再生
        if (UnityEngine.Input.GetKeyDown(KeyCode.S))
        {
            play(false);
        }
        
        // 各処理
        if (rep_ != null)
        {
            // Fed Time.deltaTime, so the step durations above are in seconds.
            rep_.update(Time.deltaTime);
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(20, 20, 300, 40), "A　で変身前演出あり再生");
        GUI.Label(new Rect(20, 60, 300, 40), "S　で変身前演出なし再生");
    }
}
