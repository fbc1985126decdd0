/*
 * Stage camera control whose camera reset is left empty.
 */
using UnityEngine;

namespace Scenario {
public class ComCamera : PageCommon.TheaterStageCameraCtrl {

  public override void resetCamera() { }
}

}
