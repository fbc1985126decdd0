using UI;
using UnityEngine;

namespace Common.Arbeit.Window.SubPages.TaskList.TaskHolder.ComboView
{
    /// <summary>
    /// One combo name in the combo view. show fades it in, update keeps it on its order line, hide
    /// fades it out; once faded out it is no longer living and Root pools it again.
    /// </summary>
    [AddComponentMenu("Common/Arbeit/Window/SubPages/TaskList/TaskHolder/ComboView/Elem")]
    public sealed class Elem : MonoBehaviourEx
    {
        const float FADE_SEC = 0.2f;

        [SerializeField]
        UITextEx nameLbl_;
        [SerializeField]
        CanvasGroup canvas_;
        [SerializeField]
        float lineHeight_ = 40f;

        float alpha_;
        bool isHiding_;

        /// <summary>
        /// 0 from hide on, so a fading element no longer takes a line.
        /// </summary>
        public uint ComboId { get; private set; }
        public bool IsLiving { get; private set; }

        public void show(uint comboId)
        {
            ComboId = comboId;
            IsLiving = true;
            isHiding_ = false;
            alpha_ = 0f;
            nameLbl_.text = Configs.getMessageStr(Singleton<Arbeit_ComboTableAccessor>.Instance.getName(comboId));
            canvas_.alpha = alpha_;
            gameObject.SetActive(true);
        }

        public void hide(bool isImmediate)
        {
            ComboId = 0;
            isHiding_ = true;
            if (isImmediate) alpha_ = 0f;
            if (alpha_ <= 0f) finish();
        }

        public void update(float dt, int order)
        {
            if (!IsLiving) return;

            alpha_ = Mathf.Clamp01(alpha_ + (isHiding_ ? -dt : dt) / FADE_SEC);
            if (isHiding_ && alpha_ <= 0f) {
                finish();
                return;
            }
            canvas_.alpha = alpha_;
            if (!isHiding_) {
                rectTransform.anchoredPosition = new Vector2(0f, -lineHeight_ * order);
            }
        }

        void finish()
        {
            IsLiving = false;
            canvas_.alpha = 0f;
            gameObject.SetActive(false);
        }
    }
}
