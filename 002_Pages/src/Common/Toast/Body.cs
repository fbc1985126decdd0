/*
 * A single toast panel that shows a message by playing the Begin animator state from the start at
 * a given speed. It deactivates itself once the animator reaches the Hidden state. Visibility is
 * just the GameObject's active flag, which Root polls each frame through update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.Toast
{
    [AddComponentMenu("Common/Toast/Body")]
    public sealed class Body : MonoBehaviourEx
    {
        [SerializeField]
        global::UI.UITextEx label_;

        [SerializeField]
        Animator mainAnim_;

        public bool Visible { get { return gameObject.activeSelf; } }

        public void setup()
        {
            gameObject.SetActive(false);
        }

        public void show(string mes, float speed = 1f)
        {
            this.label_.text = mes;
            gameObject.SetActive(true);
            // Play starts the Begin state on layer 0 at normalized time 0, so each call restarts
            // the animation even if the panel was already visible.
            this.mainAnim_.Play(AnimNHash.Begin, 0, 0.0f);
            this.mainAnim_.speed = speed;
            // Update(0f) makes the animator evaluate the new state at once instead of waiting for
            // its next tick.
            this.mainAnim_.Update(0f);
        }

        public void hide()
        {
            if (!Visible) return;
            
            gameObject.SetActive(false);
        }

        public void update()
        {
            if (!Visible) return;

            // Deactivating here makes Visible false, which lets Root dequeue the next scheduled
            // message.
            if (this.mainAnim_.GetCurrentAnimatorStateInfo(0).shortNameHash == AnimNHash.Hidden) gameObject.SetActive(false);
        }
    }
}
