/*
 * Creates one button body, choosing once between the exit-march and next-map prefabs by isMarch.
 * setup may run only once, and resetup needs setup first. setIsValid and setParam do nothing
 * before setup.
 */
using UnityEngine;
using System;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.QuitMapBtn {
  [AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/QuitMapBtn/Handler")]
  public sealed class Handler : MonoBehaviourEx {
    public bool IsInitialized {
      get {
        return null != body_;
      }
    }

    public void setup(
        Action onTapped
      , System.Func<bool> isAreaComp
      , bool isValid
      , bool isMarch
    ) {

      if( body_ != null ) {
        Diagnostics.Error.stop( string.Empty );
      }

      // Both prefabs are cast to Base so the conditional has one type. The instance is parented to
      // this rectTransform without keeping world position.
      body_ = Instantiate(
         isMarch ? exitMarchPrefab_ as Base : nextMapPrefab_ as Base
        , rectTransform
        , false
      );

      body_.setup( onTapped, isAreaComp, isValid );
    }

    public void resetup(Action onTapped, bool isValid) {
      if( body_ == null ) {
        Diagnostics.Error.stop( string.Empty );
      }

      body_.resetup( onTapped, isValid );
    }

    public void setIsValid( bool isValid ) {
      if( body_ == null ) { return; }

      body_.setIsValid( isValid );
    }

    public void setParam(Base.ParamBase param) {
      if( body_ == null ) { return; }
      body_.setParam( param );
    }

    [SerializeField]
    private Pages.Frame.QuestTop.SubPages.FrontierMap.QuitMapBtn.NextMap.Body nextMapPrefab_;

    [SerializeField]
    private Pages.Frame.QuestTop.SubPages.FrontierMap.QuitMapBtn.ExitMarch.Body exitMarchPrefab_;

    private Base body_;
  }
}
