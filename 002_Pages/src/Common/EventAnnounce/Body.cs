/*
 * Shows one event-announcement image. setup picks the sprite whose configured number equals the
 * message id, then resizes both the image and this panel to fit it. movePosition shifts the panel.
 */
using System;
using UI;
using UnityEngine;

namespace Common
{
    namespace EventAnnounce
    {
        /// <summary>
        /// PanelインゲームのEventAnnounce表示部分にアタッチされるscript
        /// </summary>
        public class Body : MonoBehaviourEx
        {
            [Serializable]
            private class Message2Sprite
            {
                [SerializeField]
                private int num_;
                [SerializeField]
                private Sprite sprite_;

                /// <summary>
                /// Returns the sprite only on an exact number match, otherwise null, so the caller
                /// keeps scanning.
                /// </summary>
                public Sprite conv(int num)
                {
                    if (this.num_ == num) { return this.sprite_; }
                    return null;
                }
            }

            [SerializeField]
            private Message2Sprite[] targetSprite_;
            [SerializeField]
            private UIImageEx image_;

            [SerializeField]
            private int marginH = 15;
            [SerializeField]
            private int magrinV = 10;

            /// <summary>
            /// 表示内容を設定します。
            /// </summary>
            /// <param name="mesId"></param>
            public void setup(int mesId)
            {
                Sprite sp=null;

                // The first matching entry wins. If none matches, sp stays null and the image and
                // both sizes keep their previous values.
                for(int i=0;i<this.targetSprite_.Length;i++)
                {
                    sp = this.targetSprite_[i].conv(mesId);
                    if (sp != null) { break; }
                }

                if (sp != null)
                {
                    // The panel ends up larger than the sprite by marginH on the left and right
                    // and by magrinV on the top and bottom. For example, a 200×50 sprite with the
                    // defaults 15 and 10 gives a 230×70 panel.
                    this.image_.sprite = sp;
                    //Sizeに画像のサイズを設定します。
                    this.image_.rectTransform.sizeDelta = sp.rect.size;

                    //縦横にサイズ調整を行います。
                    this.rectTransform.sizeDelta = sp.rect.size+new Vector2(this.marginH*2,this.magrinV*2);
                }
            }

            /// <summary>
            /// 移動を行います。
            /// </summary>
            /// <param name="offset"></param>
            public void movePosition(Vector2 offset)
            {
                // The offset is added to the current position, so repeated calls accumulate.
                this.rectTransform.anchoredPosition += offset;
            }
        }
    }
}
