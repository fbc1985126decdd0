/*
 * Drives a looping warning sound during battle. setup stores the time limit, the warning window
 * before that limit and the hit-point ratio threshold. update takes the current time and returns
 * true once the limit is reached. Otherwise it starts or stops the sound as the time window or the
 * current player's hit points enter or leave the warning range. While the sound plays, its volume
 * holds for a delay and then falls in a straight line.
 */
using UnityEngine;

/// <summary>
/// バトル警告ユーティリティ.
/// </summary>
public sealed class BattleWarning
{
    #region メソッド

    /// セットアップ.
    public void setup( float timeLimit, float timeLimitWarning, float hpRatio )
    {
        timeLimit_        = timeLimit;
        timeLimitWarning_ = timeLimitWarning;
        hpRatio_          = hpRatio;
    }

    /// 更新処理.
    /// 終了ならtrueを返却する.
    public bool update( float currentTime )
    {
        bool is_warning = false;
        // Cleared on every call, so IsWarning reflects only the latest update.
        isTimeWarning_  = false;

        // When the limit is reached, this returns without touching the sound; reset is what stops
        // it.
        if ( timeLimit_ <= currentTime )
        {
            return true;
        }

        // Example: with a limit of 120 and a window of 30, the time warning holds from 90 onward.
        if ( ( timeLimit_ - currentTime ) <= timeLimitWarning_ )
        {
            is_warning     = true;
            isTimeWarning_ = true;
        }

        UnitManager unit_mgr = UnitManager.Instance;
        if ( null != unit_mgr )
        {
            UnitBase current_player = unit_mgr.getCurrentPlayer();
            if ( null != current_player
                && current_player.isAlive
                && ( current_player.getHitPointRatio() <= hpRatio_ ) )
            {
                // The debug flag mutes only the hit-point warning, not the time warning.
                if ( true == debugHpWarningMuteEnable_g )
                {
                    // nop.
                }
                else
                {
                    is_warning = true;
                }
            }
        }

        if ( seHandle_ == 0 )
        {
            if ( true == is_warning )
            {
                // Each new start restarts the volume countdown at the full delay.
                volumeCount_ = SE_DECAY_DELAY_TIME;
                seHandle_    = Sound.Player.playSE( "se_warning_lp_01" );
            }
        }
        else
        {
            if ( false == is_warning )
            {
                Sound.Player.stopSE( seHandle_ );
                seHandle_ = 0;
            }
        }

        // ボリューム減衰用処理.
        volumeUpdate();

        return false;
    }

    /// リセット処理.
    public void reset()
    {
        if ( 0 == seHandle_ )
        {
            return;
        }

        Sound.Player.stopSE( seHandle_ );
        seHandle_ = 0;
    }

    #endregion // メソッド

    #region プロパティ

    /// 警告中かどうかのプロパティ.
    public bool IsWarning
    {
        get
        {
            // True only for a time warning with the sound playing, so a warning caused only by hit
            // points does not count.
            return ( true == isTimeWarning_ ) && ( 0 != seHandle_ );
        }
    }

    #endregion // プロパティ

    #region メソッド(実装)

    /// ボリューム更新（減衰用）.
    private void volumeUpdate()
    {
        if ( 0 == seHandle_ )
        {
            return;
        }

        // Example: with a 3 s delay, 1 s decay and a 0.4 drop, at 3.5 s the count is -0.5 and the
        // volume is 1 - 0.4 × 0.5 = 0.8. From 4 s on, the count is clamped and the volume stays
        // near 0.6.
        volumeCount_ -= Common.AppTime.DeltaTime;
        if ( 0.0f < volumeCount_ )
        {
            return;
        }
        if ( -SE_DECAY_TIME >= volumeCount_ )
        {
            volumeCount_ = -SE_DECAY_TIME;
            return;
        }
        // MEMO : 現在のSE再生機構のせいで、適切な管理をしないと立ち上がりにクリック音が発生する.
        Sound.Player.setSeVolume( seHandle_, 1.0f - SE_DECAY_VOLUME * ( Mathf.Abs( volumeCount_ ) / SE_DECAY_TIME ) );
    }

    #endregion // メソッド(実装)

    #region フィールド

    /// 時間制限（秒）.
    private float timeLimit_ = 36000.0f;

    /// 時間制限警告開始（秒）.
    private float timeLimitWarning_ = 30.0f;

    /// 耐久値割合.
    private float hpRatio_ = 0.25f;

    /// SE再生ハンドル（0で再生してない状態）.
    private int seHandle_ = 0;

    /// 時間警告中か.
    private bool isTimeWarning_ = false;

    /// SE音量カウント.
    float volumeCount_ = 0.0f;

    /// デバッグ: HP警告を抑止する.
    static public bool debugHpWarningMuteEnable_g = false;

    /// SE音量減衰開始までの遅延時間（秒）.
    const float SE_DECAY_DELAY_TIME = 3.0f;

    /// SE音量減衰時間（秒）.
    const float SE_DECAY_TIME = 1.0f;

    /// SE音量減衰量.
    const float SE_DECAY_VOLUME = 0.4f;

    #endregion // フィールド
}
