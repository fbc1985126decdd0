using UnityEngine;
namespace Common
{
namespace LvUpUpgWindow
{
    /// <summary>
    /// The chosen target level over the max level; the level number pops when it changes.
    /// </summary>
    [AddComponentMenu("Common/LvUpUpgWindow/LevelLabel")]
    public class LevelLabel : MonoBehaviourEx
    {
        [SerializeField]
        private global::UI.NumericText.Root lv_ = null;
        [SerializeField]
        private global::UI.NumericText.Root maxLv_ = null;
        [SerializeField]
        private float popScale_ = 1.2f;
        [SerializeField]
        private float popTime_ = 0.15f;

        private int shownLv_ = -1;
        private float popRest_ = 0f;

        public void setup(int maxLv)
        {
            maxLv_.setValue(maxLv);
        }

        public void update(float deltaT, int lv)
        {
            if (lv != shownLv_)
            {
                lv_.setValue(lv);
                // The first value is shown without the pop.
                popRest_ = shownLv_ < 0 ? 0f : popTime_;
                shownLv_ = lv;
            }
            popRest_ = Mathf.Max(0f, popRest_ - deltaT);
            var s = 1f + (popScale_ - 1f) * (popRest_ / popTime_);
            lv_.rectTransform.localScale = new Vector3(s, s, 1f);
        }
    }
}
}
