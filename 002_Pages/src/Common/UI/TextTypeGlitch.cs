/*
 * Reveals the text left to right over animTLen_ seconds, with a window of random glitch characters
 * at the reveal front and nothing shown after it. play restarts the timer and a coroutine that
 * counts down and marks vertices dirty each frame. onPopulateText then rebuilds the visible string
 * from the remaining time. RandomIdx holds one random number per glitch slot and is reshuffled
 * whenever the countdown crosses a glitchSepT_ boundary. OnEnable restarts the animation.
 */
using System.Text;
using System.Collections;
using System;
using MathUtil = UnityEngine.Mathf;
using UnityEngine;
using PMath;
using UI;

namespace Common.UI
{
    /// <summary>打たれた文字列を補正してグリッチを掛ける</summary>
    public class TextTypeGlitch : UITextEx
    {
        [SerializeField] float animTLen_ = 0.6f;            /*!< テキスト全体の打ち直しアニメーションの時間 */
        [SerializeField] int width_ = 3;                    /*!< 最後に乱れを置く文字数 */

        [SerializeField] string glitchChar_ = "abcdefg023456789$%%%ABCDEFGHKLMNPRSTUVWXYZ";   /*!< あばれんぼ用の文字列 */
        [SerializeField] float glitchSepT_ = 0.04f;         /*!< glitchをふたつ分散差する時間 */

        float leftAnimT_;           /*!< 残りアニメーション時間 */

        Coroutine playCoroutine_;
        RandomIdx randomIdx_;

        StringBuilder sbCache_ = new StringBuilder();


        //--------
        //--------


        /// <summary>グリッチアニメーションを最初から再生する</summary>
        public void play()
        {
            stop();

            leftAnimT_ = animTLen_;

            if(randomIdx_ == null)  randomIdx_ = new RandomIdx(width_);

            playCoroutine_ = StartCoroutine(playCore());
        }


        /// <summary>グリッチアニメーションを止める</summary>
        public void stop()
        {
            if(playCoroutine_ != null)  StopCoroutine(playCoroutine_);

            playCoroutine_ = null;
            leftAnimT_ = 0f;

            // This forces a repopulate. With leftAnimT_ now 0, onPopulateText returns the source
            // text unchanged.
            SetVerticesDirty();
        }


        protected override void OnEnable()
        {
            base.OnEnable();

            play();
        }


        protected override string onPopulateText(string src)
        {
            // This also covers an animTLen_ of 0: play leaves leftAnimT_ at 0, so the division
            // below is never reached.
            if(leftAnimT_ <= 0f)  return src;

            float animT = (animTLen_ - leftAnimT_) / animTLen_;

            // The front moves from -(width_-1) to src.Length as animT goes from 0 to 1. With 10
            // characters and width_ 3, animT 0.5 gives 12·0.5 - 2 = 4, so 4 real characters are
            // followed by glitches at 4 to 6. animT 0 gives -2, so only one glitch appears, at
            // index 0.
            int redrawBeginIdx = (int)((src.Length + width_ - 1) * animT) - (width_ - 1);


            sbCache_.Length = 0;

            // 確定してる部分
            for(int i = 0; i < redrawBeginIdx; ++i)
                sbCache_.Append(src[i]);

            // glich文字
            for(int i = Math.Max(0, redrawBeginIdx); i < Math.Min(redrawBeginIdx +  width_, src.Length); ++i)
                sbCache_.Append(glitchChar_[  randomIdx_.get( width_,  i % width_ ) % glitchChar_.Length ]);

            return sbCache_.ToString();
        }


        IEnumerator playCore()
        {
            while(0f < leftAnimT_)
            {
                float oldT = leftAnimT_;

                leftAnimT_ = Math.Max(0f, leftAnimT_ - Timer.Statics.fixedDeltaT());

                // The list is refreshed when the countdown crosses a multiple of glitchSepT_. With
                // 0.04, going from 0.61 (slot 15) to 0.59 (slot 14) reshuffles it, so glitch
                // characters change at that pace rather than every frame.
                if((int)(oldT / glitchSepT_) != (int)(leftAnimT_ / glitchSepT_))
                    randomIdx_.refresh();


                SetVerticesDirty();

                yield return null;
            }


            playCoroutine_ = null;
        }




        //================================


        /// <summary>乱れ文字列を取得するのに使うリストを保持する</summary>
        class RandomIdx
        {
            int[] lst_;
            Xorshift rand = new Xorshift( (uint)UnityEngine.Random.Range(  0, int.MaxValue ));


            public RandomIdx(int len)
            {
                lst_ = new int[len];
                refresh();
            }


            public int get(int len, int idx)
            {
                // A changed width_ reallocates and refills the list, so indices below the new
                // width stay valid.
                if(len != lst_.Length)
                {
                    lst_ = new int[len];
                    refresh();
                }

                return lst_[idx];
            }


            /// <summary>要素を再構成する</summary>
            public void refresh()
            {
                for(int i = 0; i < lst_.Length; ++i)
                    lst_[i] = rand.range(0, int.MaxValue);
            }
        }
    }
}
