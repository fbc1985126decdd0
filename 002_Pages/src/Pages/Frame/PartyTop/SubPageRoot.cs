/*
 * Hosts the party sub-pages. setup first runs the base setup with the parent page and texture
 * manager. It then stores the back-navigation actions that the base class reads through the two
 * overridden properties, and finally shows the Main sub-page straight away.
 */
using System.Collections.Generic;
using Common.PageLayout;
using Pages.Frame.PartyTop.SubPages.Top;
using TexClusterForImage;
using SubPagesTop = Pages.Frame.PartyTop.SubPages.Top;

namespace Pages.Frame.PartyTop
{
  [UnityEngine.AddComponentMenu("Pages/Frame/PartyTop/SubPageRoot")]
  public sealed class SubPageRoot
    : SubPageRootBase
  {
    //----- params -----
    public enum FirstPageBackType
    {
      Home,
    }

    //----- field -----

    private System.Action backFirstPageProc_ = null;

    /// <summary>
    /// Maps a sub-page type to the action run when going back from it; filled in setup.
    /// </summary>
    private Dictionary<System.Type, System.Action> backSubPageProc_ = null;
    protected override System.Action BackFirstPageProcess { get { return backFirstPageProc_; } }
    protected override Dictionary<System.Type, System.Action> BackSubPageProcesses { get { return backSubPageProc_; } }

    //===== method =====
    public void setup(PageBase parentPage, FirstPageBackType firstPageBackType, ManagerRoot texManager)
    {
      // Runs before the back actions are stored and before showTop, which passes texManager_ on to
      // Main.
      setupCore(parentPage, texManager);

      // Captures firstPageBackType; both branches go to the home page with the dress view off, and
      // the default branch also logs a warning first.
      backFirstPageProc_ = () =>
        {
          switch (firstPageBackType)
          {
          case FirstPageBackType.Home:
            FramePageController.transHomePage(isDressView: false);
            break;
          default:
            Diagnostics.Error.warn(string.Empty);
            FramePageController.transHomePage(isDressView: false);
            break;
          }
        };

      // Only Main has an entry, and going back from it shows Main again.
      backSubPageProc_ =
        new Dictionary<System.Type, System.Action>
        {
          { typeof(Main),   () => showTop() },
        };

      // The first sub-page is shown as the last step, once both back actions exist.
      showTop();
    }

    //----- private -----

    //----- create next page -----
    private void showTop()
    {
      // Main gets a null parameter and is set up through the callback with the stored texture
      // manager.
      Main.showPage(
          this
          , null
          , (Main i, object p) => i.setup(texManager_)
        );
    }
  }
}
