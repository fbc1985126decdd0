/*
 * The next-map button: if isAreaComp returns true, a tap runs the callback at once; otherwise a
 * No/Yes dialog asks first, and only Yes runs it. Tapping while disabled shows a toast.
 */
using UnityEngine;
using Sub.UI.SimpleWindow;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.QuitMapBtn.NextMap {
  [AddComponentMenu( "Pages/Frame/QuestTop/SubPages/FrontierMap/QuitMapBtn/NextMap/Body" )]
  public sealed class Body : Base {
    public override void setup(
        System.Action onTapped
      , System.Func<bool> isAreaComp
      , bool isValid
    ) {

      base.setup( onTapped, isAreaComp, isValid );
      btn_.onClick.AddListener( () => {
        // isAreaComp is asked on each tap, so the check uses the current state. This listener
        // reads onTapped_, so a resetup callback takes effect.
        if( isAreaComp() ) {
          onTapped_?.Invoke();
        }
        else {
          SimpleDialog.create(
            FramePageController.WindowRoot
            , Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_MAPNEXT_TITLE" )
            , Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_MAPNEXT_DESC" )
            , _ => {
              return new SimpleDialog.ButtonInfo[] {
                new SimpleDialog.ButtonInfo(
                  Configs.getMessageStr("SYSTEM_MSG_DIALOG_NO")
                  , _ => {
                    return true;
                  }
                  , SimpleDialog.ButtonInfo.ShapeType.Negative
                  , true
                  , "button_negative"
                ),
                new SimpleDialog.ButtonInfo(
                  Configs.getMessageStr("SYSTEM_MSG_DIALOG_YES")
                  , _ => {
                    onTapped_?.Invoke();
                    return true;
                  }
                )
              };
            }
            , _ => {
              return true;
            }
          );
        }
      } );

      // This fires when the button is tapped while not interactable.
      btn_.OnClickDisabled.AddListener(() => {
        Common.Toast.Root.show(
            Common.Toast.Mode.Normal,
            Configs.getMessageStr("P_QUESTTOP_MSG_FRONTIER_NEXT_BTN_DISABLE"),
            false );
      } );
    }
  }
}
