/*
 * Displays a signed bonus as its magnitude, with an arrow that is flipped for decreases. The
 * number, the arrow and both parentheses are tinted with one color.
 */
using UI;
using NumericText = UI.NumericText;
using UnityEngine;

namespace Common
{
    namespace DetailWin
    {
        /// <summary>
        /// ナンバーのところで使われるプレファブ。
        /// </summary>
        [AddComponentMenu("Common/DetailWin/SpecAddValue")]
        public sealed class SpecAddValue : MonoBehaviourEx
        {
            [SerializeField] private NumericText.Root addValue_ = null;
            [SerializeField] private UIImageEx arrow_ = null;
            [SerializeField] private UITextEx parenStart_ = null;
            [SerializeField] private UITextEx parenEnd_ = null;

            /// <summary>
            /// ナンバーの表示の手続きの中で呼ばれる部分。
            /// NOTE防御力分の増減用に加算値をint型で渡す。ただここではabsをしているて1以上が来るときは禁止。
            /// </summary>
            /// <param name="skillUp"></param>
            /// <param name="col"></param>
            public void reset(int skillUp, Color col)
            {
                // Only the absolute value is shown and the sign survives only in the arrow. For
                // example, -5 shows 5 with the arrow flipped vertically.
                this.addValue_.setValue(Mathf.Abs(skillUp));

                // Zero takes the positive branch and keeps the unflipped arrow.
                if (skillUp < 0) this.arrow_.rectTransform.localScale = new Vector2(1.0f, -1.0f);
                else this.arrow_.rectTransform.localScale = Vector3.one;

                this.addValue_.color = col;
                this.arrow_.color = col;
                this.parenStart_.color = col;
                this.parenEnd_.color = col;
            }
        }
    }
}
