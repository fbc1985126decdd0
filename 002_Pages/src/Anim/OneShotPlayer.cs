/*
 * Loads a prefab by name through SceneResources, instantiates it as an inactive child and adds an
 * AnimationOperator to it. It then plays the prefab once and hides it again when the operator
 * reports completion. setup and setupAsync keep the current instance when given the same name;
 * otherwise they destroy it and load the new one. play, stop, update and setTrigger forward to the
 * operator; with no operator they do nothing, or play only runs the callback.
 */
using UnityEngine;
using UniRx;

namespace Anim {
public class OneShotPlayer : MonoBehaviour {
  [SerializeField]
  private GameObject      root_;
  private AnimationOperator animationOperator_;
  private string name_;

  void Awake() {
    // Starts with this object as root and uses any AnimationOperator already on it. clear never
    // destroys root_ while it is this object.
    root_       = this.gameObject;
    animationOperator_  = root_.GetComponent< AnimationOperator >();
  }

  public bool IsRunning {
    get { return null != animationOperator_ && animationOperator_.IsRunning; }
  }

  /// <summary>
  /// Loads only when no name is stored or the name differs: setup("A") twice instantiates once.
  /// Either way the root ends inactive and true is returned.
  /// </summary>
  public  bool    setup( string name ) {
    if( string.IsNullOrEmpty( name_ ) || name != name_ ) {
      clear();
      root_       = GameObject.Instantiate( SceneResources.load< GameObject >( name ) );
      animationOperator_  = root_.AddComponent< AnimationOperator >();
      root_.transform.SetParent( transform, false );
      name_   = name;
    }
    root_.SetActive( false );
    return true;
  }

  /// <summary>
  /// Nothing loads until the result is subscribed, and the old instance is cleared only when the
  /// load delivers. For the same name, the root is hidden right away and a single Unit is returned.
  /// </summary>
  public IObservable<Unit> setupAsync( string name ) {
    if( string.IsNullOrEmpty( name_ ) || name != name_ ) {
      return Observable.Create<Unit>( (obs) => {
        return SceneResources.loadAsync<GameObject>(name).Subscribe( r => { 
                                                                    clear();
                                                                    root_ = GameObject.Instantiate( r );
                                                                    animationOperator_  = root_.AddComponent< AnimationOperator >();
                                                                    root_.transform.SetParent( transform, false );
                                                                    name_   = name;
                                                                    root_.SetActive( false );
                                                                    obs.OnNext(Unit.Default);
                                                                    }, 
                                                                    ex => obs.OnError(ex), 
                                                                    () => obs.OnCompleted());
     
                                                                  });
    }
    root_.SetActive( false );
    return Observable.ReturnUnit();
  }
  
  private void clear() {
    if( null != root_ ) {
      if( root_ != gameObject ) GameObject.Destroy( root_ );
      root_ = null;
    }
  }
    
  public void play( System.Action callback = null ) {
    play( null, callback );
  }


  /// <summary>
  /// A null or empty name passes 0 as the state on layer 0. playState checks 0 with HasState like
  /// any other id, and it registers the callback even when the state is missing. The root is shown
  /// first and hidden again before the caller's callback runs.
  /// </summary>
  public void play( string name, System.Action callback = null ) {
    if( null == animationOperator_ ) {
      if( null != callback ) callback();
      return ;
    }
     
    root_.SetActive( true );
    animationOperator_.playState( string.IsNullOrEmpty( name ) ? 0 : Animator.StringToHash( name ), 0, 
    () => { 
      root_.SetActive( false );
      if( null != callback ) callback();
    } );
  }

  /// <summary>
  /// Only hides the root. The operator's pending completion subscription stays registered.
  /// </summary>
  public void stop() {
    if( null == animationOperator_ ) return ;

    root_.SetActive( false );
  }

  public void update( float dt ) {
    if( null != animationOperator_ ) animationOperator_.update( dt );
  }

  public void setTrigger( string name ) {
    if( null != animationOperator_ && !string.IsNullOrEmpty( name ) ) 
      animationOperator_.setTrigger( name );
  }
}
}
