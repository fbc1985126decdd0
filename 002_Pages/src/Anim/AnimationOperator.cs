/*
 * Drives Animator-based effects by hand. At setup, each Animator on active objects under this one
 * is frozen at speed 0 and disabled. update(dt) then steps each active one by dt at the stored
 * speed. play picks a state from a fixed table by index. playState enables the main Animator,
 * jumps to that state, restarts child particle systems and arranges a completion callback. The
 * callback comes from an ObservableStateMachineTrigger entering "end", or else from a coroutine
 * polling normalized time. The file also holds Animator wrappers that enable the component before
 * each Play or CrossFade, and AnimatorStopper, which disables an Animator shortly after it enters
 * a chosen state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;

namespace Anim {
public class AnimationOperator : MonoBehaviour {
  [SerializeField]
	private Animator      animation_;
  /// <summary>
  /// Filled once by collectAnimation, and includes this object's own Animator. Animators under
  /// inactive objects at that moment are never added, so update never steps them.
  /// </summary>
  private List< Animator >   animatorList_;
	private ParticleSystem[]	particleSystemAry_;
	private float							particleLifeTime_;
	/// <summary>
	/// Set by play(id) and read by getLength, so getLength is meaningful only after a play by id.
	/// </summary>
	private	int							animationId_;
  private Container.NodesPosHolder nodesPosHolder_;

  /// <summary>
  /// Set before the setup work, so any later call to collectAnimation returns at once.
  /// </summary>
  private bool    isSetup_        = false;
  private float   animationSpeed_ = 1f;
  /// <summary>
  /// Pending completion subscription. Each setCallback given a non-null callback replaces it, and
  /// OnDestroy disposes it.
  /// </summary>
  private System.IDisposable handle_;

  /// <summary>
  /// Parallel tables indexed by the same id, ten entries each. Entries of the first go to playState
  /// as the state to play; entries of the second are compared with the current state's fullPathHash
  /// in getLength.
  /// </summary>
  private static readonly int[] animationIdNameList_g = new int[]{ -186917087, -2082672713, 450215437, 1842515611, -206169288, -2068763730, 498629140, 1790921346, -100641005, -1928894587 };
  private static readonly int[] animationIdPathList_g = new int[]{ 112852253, 1908329867, -390620111, -1615811417, 30685444, 1993542034, -270903256, -1730320194, 140670255, 2137343417 };

  public void setTrigger( string name ) {
    if( null != animation_ && !string.IsNullOrEmpty( name ) )
      animation_.SetTrigger( name );
  }

  private Animator findAnimationObject() {
    var anime   = GetComponent< Animator >();
    if( null != anime ) return anime;
    return null;
  }

  /// <summary>
  /// Takes the largest duration among all particle systems under this object, inactive ones
  /// included. Durations 1.5 and 3 give 3, and no systems give 0. Also caches the array that
  /// playParticle uses.
  /// </summary>
  private	float	getParticleLifeTime()
  {
    var psAry     = GetComponentsInChildren< ParticleSystem >( true );
    particleLifeTime_ = 0f;
    for( int i = 0; i < psAry.Length; i++ ) {
      var ps			= psAry[ i ];
      particleLifeTime_		= Mathf.Max( ps.duration, particleLifeTime_ );
    }
    particleSystemAry_ = psAry;
    return particleLifeTime_;
  }

  public	float	ParticleLifeTime{
    get {	return particleLifeTime_;	}
  }

  /// <summary>
  /// Each Animator is enabled, given speed 0 and Normal update mode, then disabled again, so none
  /// advances until update or play touches it. Runs from Awake and again from playState, but the
  /// flag makes only the first call do work.
  /// </summary>
  private void collectAnimation() {
    if( isSetup_ ) return ;

    isSetup_  = true;
    animationSpeed_ = 1f;
    if( null == animation_ ) animation_ = findAnimationObject();
    if( null == nodesPosHolder_ ) nodesPosHolder_ = GetComponent< Container.NodesPosHolder >();
    animatorList_ = GetComponentsInChildren< Animator >().Select( i => i ).ToList();
    animatorList_.ForEach( i => { 
                           i.enabled = true;
                           i.speed = 0f;
                           i.updateMode = AnimatorUpdateMode.Normal;
                           i.enabled = false;
                          } );
    particleLifeTime_ = getParticleLifeTime();
  }

  /// <summary>
  /// Reads layer 0. Returns the state length when that state matches the id table entry for
  /// animationId_, otherwise 99999.
  /// </summary>
  public	float	getLength() {
    var stateInfo   = animation_.GetCurrentAnimatorStateInfo( 0 );
    if( stateInfo.fullPathHash == animationIdPathList_g[ animationId_ ] ) return stateInfo.length;
    return 99999f; // big time
  }

  public bool play( int id, System.Action callback = null ) {
    return play( id, -1, callback );
  }

  /// <summary>
  /// Ids past the end of the table return false without playing; with ten entries, id 10 returns
  /// false.
  /// </summary>
  public bool play( int id, int layerIndex, System.Action callback = null ) {
    if( animationIdNameList_g.Length <= id ) return false;
    animationId_  = id;
    return playState( animationIdNameList_g[ id ], layerIndex, callback );
  }

  /// <summary>
  /// Waits one frame, then polls layer 0 at each end of frame until normalized time reaches 1. A
  /// looping state also ends here after its first cycle. While the main Animator sits at speed 0,
  /// its time moves only through update(dt), so the wait ends only while update is being called. A
  /// zero-length state skips the loop and instead waits particleLifeTime_ seconds.
  /// </summary>
  System.Collections.IEnumerator checkUpdate() {
    yield return new WaitForEndOfFrame();
    var animInfo  = animation_.GetCurrentAnimatorStateInfo( 0 );
    while( animInfo.normalizedTime < 1f && 0f < animInfo.length ) {
      yield return new WaitForEndOfFrame();
      animInfo  = animation_.GetCurrentAnimatorStateInfo( 0 );
    }
    if( 0f == animInfo.length )  yield return new WaitForSeconds( particleLifeTime_ );
  }

  /// <summary>
  /// A null callback leaves any earlier subscription running. Otherwise the earlier one is disposed
  /// first, so only the newest callback is pending. On either path, the main Animator is disabled
  /// before the callback runs. The trigger path stays subscribed, so each later entry into "end"
  /// runs the callback again until the next setCallback or destruction.
  /// </summary>
  private void setCallback( System.Action callback ) {
    if( null == callback ) return ;
    if( null != handle_ ) handle_.Dispose();
    handle_ = null;
    var t = animation_.GetBehaviour< ObservableStateMachineTrigger >(); 
    if( null != t ) {
      handle_ = t.OnStateEnterAsObservable().Where( i => i.StateInfo.IsName( "end" ) ).Subscribe( _ => {
                                                                                                 animation_.enabled = false;
                                                                                                 callback();
                                                                                                 }).AddTo( gameObject );
    }
    else handle_ = Observable.FromCoroutine(  checkUpdate ).Subscribe( _ => {
                                                                       animation_.enabled = false;
                                                                       callback();
                                                                       } ).AddTo( gameObject );
  }

  /// <summary>
  /// The Animator is enabled before setup and the state check. A missing state still registers the
  /// callback and returns false; without a trigger, the coroutine then waits on whatever state
  /// layer 0 holds.
  /// </summary>
  public bool playState( int stateName, int layerIndex, System.Action callback = null ) {
    if( null == animation_ ) return false;
    animation_.enabled  = true;
   
    collectAnimation(); 
    if( !animation_.HasState( layerIndex, stateName ) ) {
      setCallback( callback );
      return false;
    }

    // Normalized time 0 restarts the state from its start, even when it is already playing.
    animation_.play( stateName, layerIndex, 0f );

    playParticle();

    setCallback( callback );

    return true;
  }

  /// <summary>
  /// Stop and Clear remove particles left from an earlier play before Play starts them again. Does
  /// nothing until collectAnimation has cached the array.
  /// </summary>
  public void playParticle() {
    if( null == particleSystemAry_ ) return ;
    for( int i = 0; i < particleSystemAry_.Length; i++ ) {
      var ps			= particleSystemAry_[ i ];
      ps.Stop();
      ps.Clear();
      ps.Play();
    }
  }

  /// <summary>
  /// Speed is raised only for this step and then reset to 0, so the Animator advances dt times
  /// AnimationSpeed and nothing more: speed 2 with dt 0.016 advances 0.032 s. Objects whose
  /// activeSelf is false are skipped.
  /// </summary>
  public void update( float dt ) {
    for( int i = 0; i < animatorList_.Count; i++ ) {
      var anim  = animatorList_[ i ];
      if( !anim.gameObject.activeSelf ) continue;
      anim.speed  = animationSpeed_;
      anim.Update( dt );
      anim.speed  = 0f;
    }
  }

  /// <summary>
  /// Without a NodesPosHolder, this returns the world position of the first active descendant
  /// Transform, this object included, whose name matches. If none matches it returns Vector3.zero.
  /// With a holder, the holder's indexer decides.
  /// </summary>
  public Vector3 getNodePosition( string name ) {
    if( null == nodesPosHolder_ ) {
      var helperAry = GetComponentsInChildren< Transform >();
      foreach( var h in helperAry ) {
        if( name == h.gameObject.name ) return h.position;
      }
      return Vector3.zero;
    }
    return nodesPosHolder_[ name ];
  }

  /// <summary>
  /// Unlike getNodePosition, there is no Transform search here: without a holder it returns false
  /// with pos zero.
  /// </summary>
  public bool tryGetNodePosition( string name, out Vector3 pos ) {
    pos = new Vector3();
    if( null == nodesPosHolder_ ) return false;
    return nodesPosHolder_.tryGetValue( name, out pos );
  }

  /// <summary>
  /// The completion callbacks disable the main Animator, so this turns false when a play finishes.
  /// </summary>
  public bool IsRunning {
    get { return null != animation_ && animation_.isActiveAndEnabled; }
  }

  /// <summary>
  /// Read only by update, so a change affects the Animators at the next update call.
  /// </summary>
  public float AnimationSpeed {
    get { return animationSpeed_; }
    set { animationSpeed_ = value; }
  }

  void Awake() {
    collectAnimation();
  }

  void OnDestroy() {
    if( null != handle_ ) {
      handle_.Dispose();
      handle_   = null;
    }
  }
}
/// <summary>
/// Each wrapper enables the Animator before calling the matching Animator method. A component
/// disabled by collectAnimation, a completion callback or stop therefore restarts with one call.
/// </summary>
public static class AnimatorExtension {
  /// <summary>
  /// 完全に停止させたいときに使う想定
  /// </summary>
  public static void stop( this Animator source ) {
    // Speed is zeroed before disabling and then restored, so the stored speed is kept for the next
    // enable.
    var speed           = source.speed;
    source.speed        = 0f;
    source.enabled      = false;
    source.speed        = speed;
  }

  public static void play( this Animator source, int stateNameHash ) {
    source.enabled  = true;
    source.Play( stateNameHash );
  }

  public static void play( this Animator source, string stateName, int layer ) {
    source.enabled  = true;
    source.Play( stateName, layer );
  }

  public static void play( this Animator source, string stateName ) {
    source.enabled  = true;
    source.Play( stateName );
  }

  public static void play( this Animator source, string stateName, int layer = -1, float normalizedTime = Mathf.NegativeInfinity ) {
    source.enabled  = true;
    source.Play( stateName, layer, normalizedTime );
  }

  public static void play( this Animator source, int stateNameHash, int layer ) {
    source.enabled  = true;
    source.Play( stateNameHash, layer );
  }

  public static void play( this Animator source, int stateNameHash, int layer = -1, float normalizedTime = Mathf.NegativeInfinity ) {
    source.enabled  = true;
    source.Play( stateNameHash, layer, normalizedTime );
  }

  public static void playInFixedTime( this Animator source, string stateName ) {
    source.enabled  = true;
    source.PlayInFixedTime( stateName );
  }

  public static void playInFixedTime( this Animator source, string stateName, int layer = -1, float fixedTime = Mathf.NegativeInfinity ) {
    source.enabled  = true;
    source.PlayInFixedTime( stateName, layer, fixedTime );
  }

  public static void playInFixedTime( this Animator source, int stateNameHash, int layer = -1, float fixedTime = Mathf.NegativeInfinity ) {
    source.enabled  = true;
    source.PlayInFixedTime( stateNameHash, layer, fixedTime );
  }

  public static void playInFixedTime( this Animator source, string stateName, int layer ) {
    source.enabled  = true;
    source.PlayInFixedTime( stateName, layer );
  }

  public static void playInFixedTime( this Animator source, int stateNameHash ) {
    source.enabled  = true;
    source.PlayInFixedTime( stateNameHash );
  }

  public static void playInFixedTime( this Animator source, int stateNameHash, int layer ) {
    source.enabled  = true;
    source.PlayInFixedTime( stateNameHash, layer );
  }

  public static void crossFade( this Animator source, string stateName, float transitionDuration ) {
    source.enabled  = true;
    source.CrossFade( stateName, transitionDuration );
  }

  public static void crossFade( this Animator source, int stateNameHash, float transitionDuration ) {
    source.enabled  = true;
    source.CrossFade( stateNameHash, transitionDuration );
  }

  public static void crossFade( this Animator source, string stateName, float transitionDuration, int layer = -1, float normalizedTime = Mathf.NegativeInfinity ) {
    source.enabled  = true;
    source.CrossFade( stateName, transitionDuration, layer, normalizedTime );
  }

  public static void crossFade( this Animator source, int stateNameHash, float transitionDuration, int layer ) {
    source.enabled  = true;
    source.CrossFade( stateNameHash, transitionDuration, layer );
  }

  public static void crossFade( this Animator source, string stateName, float transitionDuration, int layer ) {
    source.enabled  = true;
    source.CrossFade( stateName, transitionDuration, layer );
  }

  public static void crossFade( this Animator source, int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = Mathf.NegativeInfinity ) {
    source.enabled  = true;
    source.CrossFade( stateNameHash, transitionDuration, layer, normalizedTime );
  }


  public static void crossFadeInFixedTime( this Animator source, int stateNameHash, float transitionDuration, int layer = -1, float fixedTime = 0f ) {
    source.enabled  = true;
    source.CrossFadeInFixedTime( stateNameHash, transitionDuration, layer, fixedTime );
  }

  public static void crossFadeInFixedTime( this Animator source, string stateName, float transitionDuration, int layer = -1, float fixedTime = 0f ) {
    source.enabled  = true;
    source.CrossFadeInFixedTime( stateName, transitionDuration, layer, fixedTime );
  }

  public static void crossFadeInFixedTime( this Animator source, string stateName, float transitionDuration, int layer ) {
    source.enabled  = true;
    source.CrossFadeInFixedTime( stateName, transitionDuration, layer );
  }

  public static void crossFadeInFixedTime( this Animator source, int stateNameHash, float transitionDuration ) {
    source.enabled  = true;
    source.CrossFadeInFixedTime( stateNameHash, transitionDuration );
  }

  public static void crossFadeInFixedTime( this Animator source, int stateNameHash, float transitionDuration, int layer ) {
    source.enabled  = true;
    source.CrossFadeInFixedTime( stateNameHash, transitionDuration, layer );
  }

  public static void crossFadeInFixedTime( this Animator source, string stateName, float transitionDuration ) {
    source.enabled  = true;
    source.CrossFadeInFixedTime( stateName, transitionDuration );
  }
}
/// <summary>
/// アニメの再生を指定したキーフレームで停止させる
/// </summary>
public class AnimatorStopper : MonoBehaviour {
  private Animator  animator_;
  private System.IDisposable handle_;
  private ObservableStateMachineTrigger trigger_;
  [SerializeField]
  private string    stateName_    = "end";

  private void stop() {
    if( null != handle_ ) { 
      handle_.Dispose();
      handle_   = null;
    }
  }
  void Awake() {
    animator_     = GetComponent< Animator >();
    if( null == animator_ ) return ;
    trigger_      = animator_.GetBehaviour< ObservableStateMachineTrigger >();
  }

  /// <summary>
  /// Each enable drops any earlier subscription and subscribes again. Two end-of-frame points after
  /// the Animator enters the state named by stateName_, it is disabled. Does nothing when Awake
  /// found no Animator or no ObservableStateMachineTrigger.
  /// </summary>
  void OnEnable() {
    if( null == trigger_) return ;

    stop();
    handle_ = trigger_.OnStateEnterAsObservable()
      .Where( i => i.StateInfo.IsName( stateName_ ) )
      .DelayFrame( 2,FrameCountType.EndOfFrame )
      .Subscribe( _ => {
          animator_.enabled = false;
          } );
  }

  /// <summary>
  /// With the subscription gone, entering the state while this component is disabled no longer
  /// stops the Animator.
  /// </summary>
  void OnDisable() {
    stop();
  }
}
}
