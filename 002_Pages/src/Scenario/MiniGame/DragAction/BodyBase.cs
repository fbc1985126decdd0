/*
 * Base for drag-action mini-game bodies. It keeps Base's script binding, forwards each frame's
 * delta time to the overridable update, and shows or hides the button and hidden collider together
 * through setEnableInput.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Scenario.MiniGame;
using UI;

namespace Scenario.MiniGame.DragAction
{
  public abstract class BodyBase : Base {
    [SerializeField]
    protected UIButtonEx btn_;
    [SerializeField]
    protected UIGraphicHiddenCollider collider_;
    [SerializeField]
    protected UIGraphicPointerInsideChecker insideChecker_;

    protected InputSystem.FingerInput fInput_ = new InputSystem.FingerInput(true);

    protected abstract string BinderPrefix { get; }

		public override void setup(ScenarioPlayer player )
    {
      base.setup( player );

    }

    public override void delete()
    {
      base.delete();

    }

		// Update is called once per frame
		void Update() {
      update(Time.deltaTime);
		}

    protected virtual void update(float dt) {}

    /// <summary>
    /// Either object may be unassigned; the null-conditional then skips it.
    /// </summary>
    protected virtual void setEnableInput(bool b)
    {
      btn_?.gameObject.SetActive(b);

      collider_?.gameObject.SetActive(b);
    }
  }
}
