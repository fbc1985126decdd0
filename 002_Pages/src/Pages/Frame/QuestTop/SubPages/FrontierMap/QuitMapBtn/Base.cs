/*
 * Common base for the map-quit buttons. setup stores the tap callback and sets the first valid
 * state without animation, and setIsValid changes it later. The animator hashes are shared
 * statically and created on the first setup, so setup must run before resetup or setIsValid.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.QuitMapBtn {
  public abstract class Base:MonoBehaviourEx {
    protected class ANHash {
      public readonly int enableBegin;
      public readonly int isValid;
      public ANHash() {
        enableBegin = Animator.StringToHash( "Enable_Begin" );
        isValid = Animator.StringToHash( "IsValid" );
      }
    }

    protected static ANHash aNHash_g = null;

    /// <summary>
    /// isAreaComp is not used here; subclasses receive it through their own setup.
    /// </summary>
    public virtual void setup( System.Action onTapped, System.Func<bool> isAreaComp, bool isValid ) {
      if( aNHash_g == null ) { aNHash_g = new ANHash(); }

      onTapped_ = onTapped;
      setBtnVis( isValid, true );
    }

    public virtual void resetup(System.Action onTapped, bool isValid) {
      onTapped_ = onTapped;
      setBtnVis(isValid, true);
    }

    public virtual void setIsValid( bool isValid ) {
      // Calls that would not change the state are ignored.
      if( isValid == btn_.interactable ) { return; }
      setBtnVis( isValid, false );
    }

    public abstract class ParamBase {
      protected ParamBase() { }
    }

    public virtual void setParam(ParamBase param) {}

    /// <summary>
    /// On first setup no animation plays. Later, Enable_Begin plays only when going from not
    /// interactable to valid. interactable is written last, so that check sees the old state.
    /// </summary>
    protected virtual void setBtnVis( bool isValid, bool isFirst = true ) {
      anim_.SetBool(aNHash_g.isValid, isValid);

      if( !isFirst ) {
        if( isValid && !btn_.interactable ) {
          anim_.Play( aNHash_g.enableBegin, 0, 0 );
        }
      }
      btn_.interactable = isValid;
    }

    [SerializeField]
    protected UnityEngine.Animator anim_;

    [SerializeField]
    protected UI.UIFlipButton btn_;

    protected System.Action onTapped_;
  }
}
