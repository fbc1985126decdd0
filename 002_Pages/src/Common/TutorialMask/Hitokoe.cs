/*
 * Speech bubble with an icon that shows a list of message keys one at a time. Each tap inside the
 * main graphic plays a sound and advances to the next message, replaying the typeface animation.
 * After the last message a tap hides the bubble. Once the animator reaches Hidden, the object
 * destroys itself and calls the close callback.
 */
using UniRx;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Common.TutorialMask
{
    [AddComponentMenu("Common/TutorialMask/Hitokoe")]
    public class Hitokoe : MonoBehaviourEx
    {
        [SerializeField]
        global::UI.UITextEx msgLbl_;
        [SerializeField]
        TexClusterForImage.ImageWithTexCluster icon_;
        [SerializeField]
        Animator mainAnim_;
        [SerializeField]
        global::UI.UIGraphicPointerInsideChecker mainPIC_;

        System.Action onClosed_;

        TypefaceAnimator msgAnim_;
        Queue<string> msgLst_ = new Queue<string>();

        InputSystem.FingerInput fInput_ = new InputSystem.FingerInput(false);

        /// <summary>
        /// msgLst must hold at least one key, since the first one is dequeued here, and
        /// Queue.Dequeue throws on an empty queue. onClosed must be non-null because it is called
        /// without a check.
        /// </summary>
        public void setup(TexClusterForImage.ManagerRoot texMngr, string iconName, string[] msgLst, Action onClosed)
        {
            icon_.setup(texMngr);
            icon_.load(iconName, iconName);

            onClosed_ = onClosed;

            // Keys are added to the existing queue and resolved through Configs.getMessageStr as
            // each one is shown.
            foreach (var msg in msgLst)
            {
                msgLst_.Enqueue(msg);
            }
            msgLbl_.text = Configs.getMessageStr(msgLst_.Dequeue());
            msgAnim_ = msgLbl_.GetComponent<TypefaceAnimator>();
        }

        public void hide()
        {
            if (this == null || gameObject == null)
            {
                return; // 先に消されることがあるので
            }
            mainAnim_.SetBool(AnimNHash.Visible, false);
        }

        void Update()
        {
            // FingerInput is fed each frame with whether the pointer is inside mainPIC_, and a tap
            // is read from IsLastTapped.
            fInput_.update(mainPIC_.IsPointerInside);

            if (fInput_.IsLastTapped)
            {
                Sound.Player.playSE("button_positive");
                // An empty queue means the message on screen is the last one, so this tap closes
                // the bubble.
                if (msgLst_.Count == 0)
                {
                    hide();
                }
                else
                {
                    msgLbl_.text = Configs.getMessageStr(msgLst_.Dequeue());
                    msgAnim_.Play();
                }
            }

            if (mainAnim_.GetCurrentAnimatorStateInfo(0).shortNameHash == AnimNHash.Hidden)
            {
                // The object is destroyed before onClosed_ runs, so the callback sees the bubble
                // already gone.
                DestroyImmediate(gameObject);
                onClosed_();
            }
        }
    }
}
