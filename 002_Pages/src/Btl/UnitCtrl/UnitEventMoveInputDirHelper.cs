/*
 * Extension that maps each UnitEventMoveInputDir value to a unit vector on the x or y axis, with
 * Up as positive y; any value outside the four named cases yields Vector3.zero.
 */
using UnityEngine;

namespace Btl.UnitCtrl
{
public static class UnitEventMoveInputDirHelper
{
    public static Vector3 toVector3(this UnitEventMoveInputDir self)
    {
        switch (self)
        {
        case UnitEventMoveInputDir.Left:
            return Vector3.left;

        case UnitEventMoveInputDir.Right:
            return Vector3.right;

        case UnitEventMoveInputDir.Up:
            return Vector3.up;

        case UnitEventMoveInputDir.Down:
            return Vector3.down;

        default:
            return Vector3.zero;
        }
    }
}
}
