/*
 * Contract for battle-room chat panels: setup once with the controller, then update every frame.
 */
namespace Pages.Frame.BattleRoom.Chat {
	public abstract class RootBase : MonoBehaviourEx {
		public abstract void setInteractable(bool interactable);
		public abstract void setup(BattleRoomController ctrl);
		public abstract void update();

        public virtual void resetViewPos(int[] userIdxs) {
        }
    }
}
