/*
 * Abstract base for drag-puzzle minigame bodies. It holds the serialized button, hidden collider,
 * pointer-inside checker and drag manager, forwards Unity's per-frame Update to an overridable
 * update(dt), and lets subclasses switch input on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using FunctionUtil;
using UI;

namespace Scenario.MiniGame.DragPuzzle
{
	/// <summary>
	/// ドラッグパズルのボディ
	/// </summary>
	public abstract class BodyBase : Base
	{
        [SerializeField]
        protected UIButtonEx btn_ = null;
        [SerializeField]
        protected UIGraphicHiddenCollider collider_ = null;
        [SerializeField]
        protected UIGraphicPointerInsideChecker insideChecker_ = null;

        [SerializeField]
        protected DragMove.Manager manager_ = null;

        /// <summary>
        /// Subclasses return the prefix joined to each scenario function name they bind.
        /// </summary>
        protected abstract string BinderPrefix { get; }

        protected InputSystem.FingerInput fInput_ = new InputSystem.FingerInput(true);

        public override void setup(ScenarioPlayer player)
        {
            base.setup(player);
        }

        public override void delete()
        {
            base.delete();
        }


		private void Update ()
        {
            update( Time.deltaTime);
		}

        protected virtual void update(float dt)
        {
        }

        /// <summary>
        /// Input is toggled by activating or deactivating the button's and the collider's
        /// GameObjects; either may be unset and is then skipped.
        /// </summary>
        protected virtual void setEnableInput(bool b)
        {
            if (btn_ != null) {
                btn_.gameObject.SetActive(b);
            }

            if (collider_ == null ) return;
            collider_.gameObject.SetActive(b);
        }
    }
}
