/*
 * Drag manager for the battle UI layout editor; it only inherits ManagerBase.
 */
using Common.UI.DragMove;

namespace BattleUI.Builder.DragMove {
	public class Manager : ManagerBase {
	}
}
