/*
 * Plays one AnimationClip on an Animator through the experimental Playable API. setup builds a
 * PlayableGraph and a clip playable with AnimationPlayableUtilities.PlayClip. play pauses, rewinds
 * to time 0 and runs the graph; stop and setPause switch the handle between paused and playing.
 * clear destroys the graph and the handle.
 */
using UnityEngine;
using UnityEngine.Experimental.Director;

namespace Core.Anim {
/// <summary>
/// Playable利用のAnimationPlayer.
/// 前回使用したAnimationClipPlayerを先に完全破棄させて
/// 次使用したほうが安全であるが、特に破棄しない
/// </summary>
public class AnimationClipPlayer {

  public float LifeTime { 
    get { return lifeTime_; }
  }

  private float       lifeTime_;
  private Animator    animator_ = null;
  private AnimationClip clip_ = null;
  private AnimationClipPlayable playableClip_;
  /// <summary>
  /// These defaults are invalid until setup, so before then play and stop call
  /// Diagnostics.Error.stop, and setPause returns.
  /// </summary>
  private PlayableHandle handle_ = new PlayableHandle();
  private PlayableGraph playableGraph_ = new PlayableGraph();

  public AnimationClipPlayer( Animator anim, AnimationClip clip ) {
    setup( anim, clip );
  }

  public AnimationClipPlayer() {}

  /// <summary>
  /// Calls Diagnostics.Error.stop when either argument is null. LifeTime becomes the clip length. A
  /// second setup overwrites the graph and handle without destroying the earlier ones; call clear
  /// first to release them.
  /// </summary>
  public void setup( Animator anim, AnimationClip clip ) {
    if( null == anim || null == clip )  Diagnostics.Error.stop(); 

    animator_ = anim;
    clip_     = clip;
    lifeTime_ = clip.length;

    handle_ = AnimationPlayableUtilities.PlayClip( anim, clip, out playableGraph_ );
  }
  
  public void clear() {
    if( playableGraph_.IsValid() ) playableGraph_.Destroy();
    if( handle_.IsValid() ) handle_.Destroy(); 
  }
  /// <summary>
  ///  Animation再生処理
  /// </summary>
  public void play() {
    if( !handle_.IsValid() ) Diagnostics.Error.stop();

    // Pausing first and then setting time 0 rewinds even a clip that is mid-play. Evaluate(0)
    // applies the first frame at once instead of waiting for the graph's next update.
    stop();
    handle_.playState     = PlayState.Playing;
    handle_.time          = 0.0f;
    playableGraph_.Play();
    playableGraph_.Evaluate( 0f );
  }

  /// <summary>
  ///  Animation停止処理
  /// </summary>
  public void stop() {
    if( !handle_.IsValid() ) Diagnostics.Error.stop();
    handle_.playState = PlayState.Paused;
  }

  /// <summary>
  /// AnimationのPause再生処理
  /// </summary>
  public void setPause( bool flag ) {
    // Unlike play and stop, this quietly returns when there is no valid handle.
    if( !handle_.IsValid() ) 
      return ;

    handle_.playState = flag ? PlayState.Paused : PlayState.Playing;
  }

  // 再生中かどうか
  public bool IsPlaying {
    // False before setup and after clear; otherwise true until the handle reports done.
    get { return handle_.IsValid() && !handle_.isDone; }
  }
}
}
