/*
 * The march exit button: a tap opens a yes/no dialog whose text depends on the reset mode set
 * through setParam. Yes runs the callback, and both answers close the dialog.
 */
using Common.Toast;
using Sub.UI.SimpleWindow;
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.QuitMapBtn.ExitMarch {
  [AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/QuitMapBtn/ExitMarch/Body")]
  public sealed class Body : Base {
    public class Param : ParamBase {
      public bool isResetMode;
    }

    public override void setup(
        System.Action onTapped
      , System.Func<bool> isAreaComp
      , bool isValid
    ) {
      base.setup( onTapped, isAreaComp, isValid );

      // The Yes handler calls the onTapped passed to this setup, not onTapped_, so a later resetup
      // does not change what it runs. isResetMode_ is read at tap time, so setParam can follow
      // setup.
      btn_.onClick.AddListener( () => {
        string title, desc;
        if( isResetMode_ ) {
          title = Configs.getMessageStr( "P_QUESTTOP_MSG_MARCH_MAPRESET_TITLE" );
          desc = Configs.getMessageStr( "P_QUESTTOP_MSG_MARCH_MAPRESET_DESC" );
        }
        else {
          title = Configs.getMessageStr( "P_QUESTTOP_MSG_MARCH_GIVEUP_TITLE" );
          desc = Configs.getMessageStr( "P_QUESTTOP_MSG_MARCH_GIVEUP_DESC" );
        }

        SimpleDialog.createYesNo(
            FramePageController.WindowRoot
          , title
          , desc
          , _ => {
            onTapped?.Invoke();
            return true;
          }
           , _=> {
             return true;
           }
         );
      } );
    }

    /// <summary>
    /// param must be a Param, otherwise the cast throws.
    /// </summary>
    public override void setParam(ParamBase param) {
      var p = (Param)param;
      isResetMode_ = p.isResetMode;
      resetVis_.setActive( isResetMode_ );
      giveupVis_.setActive( !isResetMode_ );
    }

    private bool isResetMode_;

    [SerializeField]
    private Vis resetVis_;
    [SerializeField]
    private Vis giveupVis_;

    [System.Serializable]
    private class Vis {
      public GameObject[] on;
      /// <summary>
      /// Null entries are skipped.
      /// </summary>
      public void setActive(bool b) {
        foreach (var go in on) {
          if (go == null) continue;
          go.SetActive(b);
        }
      }
    }
  }
}
