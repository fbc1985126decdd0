/*
 * Drives one tab item's visuals each frame from the held and selected flags that Root passes in.
 * It sets or decays the alpha of the selected, held and tap-flash images, and it scales
 * scalingRoot_. Root calls setup once to hand over the parent and index, then calls update every
 * frame. Elem keeps only its own fade state between those calls.
 */
using UnityEngine;
using UI;
using PMath;

namespace Common.UI.TabButton
{
    /// <summary>各々の項目の動作定義と描画命令群</summary>
    [AddComponentMenu("Common/TabButton/Elem")]
    [RequireComponent(typeof(RectTransform))]
    public class Elem : MonoBehaviourEx
    {
        //--------


        // 表示用コンポーネント群
        [SerializeField] UIImageEx selectedImg_ = null;
        [SerializeField] UIImageEx holdedImg_ = null;
        [SerializeField] RectTransform scalingRoot_ = null;
        [SerializeField] UIImageEx tappedImg_ = null;

        const float SEL_IMG_FADE_HL = 0.05f;    /*!< 選択状態の画像のフェードの半減期 */
        const float HLD_IMG_FADE_HL = 0.05f;    /*!< 保持状態の画像のフェードの半減期 */
        const float TAP_IMG_FADE_HL = 0.07f;    /*!< タップ状態の画像のフェードの半減期 */
        const float SCALE_FADE_HL = 0.01f;      /*!< 全体の拡縮フェードの半減期 */
        const float SCALE_RATE = 0.9f;          /*!< 保持状態の拡縮比 */

        /// <summary>
        /// These alphas persist between update calls. The tap flash starts at 0, and the selected
        /// and held images start opaque until the first update sets or decays them.
        /// </summary>
        float tapImgA_;                     /*!< タップ状態でrate(0, 1) */
        float selImgA_ = 1f;                /*!< 選択状態でrate(0, 1) */
        float hldImgA_ = 1f;                /*!< 保持状態でrate(0, 1) */

        float curScale_ = 1f;                   /*!< leageThan 0 */


        //--------


        /// <summary>セットアップ</summary>
        public void setup(Root parent, int index)
        {
            Parent = parent;
            Index = index;
        }

        public Root Parent { get; private set; }

        public int Index { get; private set; }

        /// <summary>計算を進め、描画状態を更新する</summary>
        public void update(float dt, bool isHolded, bool isSelected)
        {
            // This must run before selImgA_ is forced to 1 below. On the first selected frame
            // selImgA_ still holds its earlier value, so the flash restarts at full alpha. On
            // later selected frames it is already 1, so the flash decays.
            if(isSelected && selImgA_ != 1f)
            {
                tapImgA_ = 1f;
            }
            else
            {
                tapImgA_   *= Statics.calcRateByHalfLife(TAP_IMG_FADE_HL, dt);
            }

            if(isSelected)
            {
                selImgA_ = 1f;
                hldImgA_ = 0f;
            }
            else if(isHolded)
            {
                selImgA_ = 0f;
                hldImgA_ = 1f;
            }
            else
            {
                selImgA_ *= Statics.calcRateByHalfLife(SEL_IMG_FADE_HL, dt);
                hldImgA_ *= Statics.calcRateByHalfLife(HLD_IMG_FADE_HL, dt);
            }

            // A held, unselected item snaps to 0.9 scale. Any other item eases back toward 1
            // through NTweener.linear, with a rate taken from SCALE_FADE_HL.
            if(isHolded && !isSelected)  curScale_ = SCALE_RATE;
            else  curScale_ = NTweener.linear(1f, curScale_, Statics.calcRateByHalfLife(SCALE_FADE_HL, dt));

            setColA(selectedImg_, selImgA_);
            setColA(holdedImg_, hldImgA_);
            setColA(tappedImg_, tapImgA_);

            scalingRoot_.localScale = new Vector3(curScale_, curScale_, curScale_);
        }

        void setColA(UIImageEx img, float a)
        {
            // Color is a struct, so the copy is edited and then written back.
            var c = img.color;
            c.a = a;
            img.color = c;
        }
    }
}
