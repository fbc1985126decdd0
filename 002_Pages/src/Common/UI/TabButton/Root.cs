/*
 * Turns finger input over a row of tab elements into a selected index and a temporary held index,
 * then animates two cursors and every element from them. Update handles input first, then moves
 * the held and selected cursors, then updates each Elem with its flags, so all visuals reflect
 * this frame's input. Awake gives each element its index and builds the RectTransTransformer that
 * maps screen points into elemParent_; both input branches need it. The nested cursor classes read
 * Root's private fields directly and place their RectTransforms through horizontal anchors.
 */
using System;
using UnityEngine;
using UI;
using PMath;

namespace Common.UI.TabButton
{
    /// <summary>
    /// 項目選択UI
    /// </summary>
    [AddComponentMenu("Common/TabButton/Root")]
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    public class Root : MonoBehaviourEx
    {
        //--------


        [SerializeField] float csrMargin_ = 0.01f;          /*!< カーソルの脇に入れる外余白 */

        // 指GUI
        [SerializeField] UIGraphicPointerInsideChecker rootPIC_ = null;
        [SerializeField] RectTransform elemParent_  = null;
        [SerializeField] Elem[] elements_ = new Elem[0];

        // カーソル表示用
        [SerializeField] RectTransform selCursorRect_ = null;
        [SerializeField] UIImageEx hldCursorImg_      = null;

        /// <summary>
        /// This is set from outside or by a tap. onChanged receives the old and new index after
        /// selectedIndex has already changed.
        /// </summary>
        public int selectedIndex;
        public Action<int, int> onChanged;


        const float SEL_CSR_POS_FADE_HL = 0.05f;    /*!< 選択カーソルの位置フェードの半減期 */
        const float HLD_CSR_POS_FADE_HL = 0.03f;    /*!< 保持カーソルの位置フェードの半減期 */
        const float HLD_CSR_A_FADE_HL   = 0.05f;    /*!< 保持カーソルのアルファフェードの半減期 */

        const string SE_NAME_TAP  = "common_tab_tap";     /*!< タップしたときの SE */
        const string SE_NAME_HOLD = "common_tab_hold";    /*!< 保持状態が切り替わったときの SE */

        RectTransTransformer elemParentRTT_;
        InputSystem.FingerInput fingerInput_ = new InputSystem.FingerInput(false);
        /// <summary>
        /// -1 means no element is held. A drag onto the selected element clears the hold, so a held
        /// index set here never equals selectedIndex.
        /// </summary>
        int holdedIndex_ = -1;

        HldCursor hldCursor_ = new HldCursor();
        SelCursor selCursor_ = new SelCursor();

        //--------
        //--------


        void Awake()
        {
            elemParentRTT_ = new RectTransTransformer(elemParent_);

            for(int i = 0; i < elements_.Length; ++i)
                elements_[i].setup(this, i);
        }


        void Update()
        {
            float dt = Timer.Statics.fixedDeltaT();

            //--------
            // 指GUI操作を処理
            fingerInput_.update(rootPIC_.IsPointerInside);

            if(fingerInput_.IsLastDragged && rootPIC_.IsPointerInside)
            {
                // While dragging inside, the element under the finger becomes held. The hold sound
                // plays only when the held index changes, not on every frame.
                int index = getIndexFromScPos(fingerInput_.LastDraggedParam.dstPos);

                if(index == selectedIndex)  holdedIndex_ = -1;
                else
                {
                    if(index != holdedIndex_)
                    {
                        Sound.Player.playSE(SE_NAME_HOLD);
                        holdedIndex_ = index;
                    }
                }
            }
            else if(fingerInput_.IsLastTapped && rootPIC_.IsPointerInsideLast)
            {
                // A tap on a different element selects it and clears any hold. Tapping the already
                // selected element does nothing.
                int index = getIndexFromScPos(fingerInput_.LastTappedParam.lastPos);

                if(index != selectedIndex)
                {
                    Sound.Player.playSE(SE_NAME_TAP);

                    int oldIndex  = selectedIndex;
                          selectedIndex = index;
                    holdedIndex_  = -1;
                    if(onChanged != null)  onChanged(oldIndex, selectedIndex);
                }
            }
            else
            {
                // Any frame with neither a drag inside nor a tap clears the hold, so the held
                // cursor starts fading out.
                holdedIndex_ = -1;
            }


            //--------
            // 各カーソルを更新
            hldCursor_.update(dt, this);
            selCursor_.update(dt, this);
            

            //--------
            // 各項目を制御
            for(int i = 0; i < elements_.Length; ++i)
                elements_[i].update(dt, i == holdedIndex_, i == selectedIndex);
        }


        void OnTransformParentChanged()
        {
            if(elemParentRTT_ == null)          return;     // awake実行前に通過するので

            elemParentRTT_.reset(elemParent_);
        }


        int getIndexFromScPos(Vector2 scPos)
        {
            var l = elemParentRTT_.screenToLocal(scPos);
            // The local x becomes a fraction of |2·rect.x|, which is the width when rect.x is the
            // left edge of a centred pivot. For example, width 400 (rect.x -200), four elements
            // and local x 50 give (50/400 + 0.5)·4 = 2.5, truncated to 2. Clamp keeps points past
            // either edge on the first or last element.
            int index = (int)( (l.x / Mathf.Abs(elemParent_.rect.x * 2) + 0.5f) * elements_.Length);
            return Mathf.Clamp(index, 0, elements_.Length - 1);
        }


        /// <summary>lerp( toVal, newVal, calcRateByHalfLife(hl, dt) )</summary>
        static float fadeHL(float hl, float dt, float src, float dst)
        {
            return NTweener.linear(dst, src, Statics.calcRateByHalfLife(hl, dt));
        }



        #region cursor制御部分
        //================================


        /// <summary>UIカーソルの制御部分</summary>
        abstract class CursorBase
        {
            public float index;     /*!< カーソル位置を指すインデックス指定 */

            /// <summary>
            /// This is kept between calls so that a null target leaves the cursor easing toward the
            /// last index it was given.
            /// </summary>
            float tgtIndex_;        /*!< indexを求めるための目標index */



            protected void updateCore(float dt, Root p, RectTransform r, float posFadeHl, float? tgtIndex)
            {
                if(tgtIndex != null)  tgtIndex_ = (float)tgtIndex;

                index   = fadeHL(posFadeHl, dt, index, tgtIndex_);

                int eNum = p.elements_.Length;
                // The anchors span one element slot around a possibly fractional index, and
                // csrMargin_ pulls in only the outer ends. Four elements at index 1.5 give x
                // anchors 0.375 to 0.625. Index 0 gives a minimum of 0.01 rather than 0 with the
                // default margin. Y anchors are kept as they are.
                r.anchorMin = new Vector2(Math.Max(p.csrMargin_, (index    ) / eNum), r.anchorMin.y);
                r.anchorMax = new Vector2(Math.Min((index + 1) / eNum, 1f - p.csrMargin_), r.anchorMax.y);
            }
        }



        /// <summary>選択カーソルの制御</summary>
        class SelCursor : CursorBase
        {
            public void update(float dt, Root p)
            {
                // The target is reset to the selected index every frame, so the cursor slides
                // toward a new selection.
                updateCore(dt, p, p.selCursorRect_, SEL_CSR_POS_FADE_HL, p.selectedIndex);
            }
        }



        /// <summary>保持カーソルの制御</summary>
        class HldCursor : CursorBase
        {
            float alpha_;       /*!< 現在のアルファ */
            int lastHldIndex = -1;


            public void update(float dt, Root p)
            {
                float goalAlpha;
                float? hldIndex;
                // With no hold, the alpha fades toward 0 and the target stays at the last held
                // index, so the cursor fades out where it was.
                if(p.holdedIndex_ == -1)
                {
                    goalAlpha = 0f;
                    hldIndex = null;
                }
                else
                {
                    // While held, the alpha is pinned at 1. On the first held frame, index jumps
                    // straight to the held element, so the cursor appears there instead of sliding
                    // from its old position.
                    alpha_ = goalAlpha = 1f;
                    hldIndex = p.holdedIndex_;

                    if(lastHldIndex == -1)  index = (float)hldIndex;
                }

                alpha_ = fadeHL(HLD_CSR_A_FADE_HL, dt, alpha_, goalAlpha);
                updateCore(dt, p, p.hldCursorImg_.rectTransform, HLD_CSR_POS_FADE_HL, hldIndex);
                p.hldCursorImg_.color = new Color(1f, 1f, 1f, alpha_);

                lastHldIndex = p.holdedIndex_;
            }
        }



        //================================
        #endregion
    }
}
