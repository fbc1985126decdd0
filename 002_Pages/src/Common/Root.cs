/*
 * Attaches an event-announcement image to a button. On Start or an explicit setup call, it asks
 * UserStatus for the announcement stored under targetId_. If one exists, it clones the Body prefab
 * under this transform, fills it with the message id and adds a click listener. A click hides the
 * image, sends the target id to the server, and removes the announcement from UserStatus once the
 * server answers. Nothing is created when no announcement is found, and movePosition and rotate do
 * nothing until a body exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UI;
using UniRx;
using WebApi;
using WebApi.Decoder.Api.User;

namespace Common
{
    namespace EventAnnounce
    {
        /// <summary>
        /// EventAnnounce表示を準備するクラス
        /// </summary>
        [AddComponentMenu("Common/EventAnnounce")]
        [RequireComponent(typeof(UIButtonEx))]
        public class Root : MonoBehaviourEx
        {
            
            [SerializeField]
            [HideInInspector]
            private Body prefab_;

            /// <summary>
            /// Read both when looking up the announcement and when the click handler runs. A later
            /// setup call therefore changes what a click sends.
            /// </summary>
            [SerializeField]
            protected byte targetId_;

            protected Body body_;

            private UIButtonEx btn_;


            public const int EVENT_START = 2;


            /// <summary>
            /// Stores the id before setupCore runs. If a body already exists, setupCore returns
            /// early and the shown message is not rebuilt.
            /// </summary>
            public void setup(byte targetId)
            {
                this.targetId_ = targetId;
                this.setupCore();
            }


            public void movePosition(Vector2 offset)
            {
                if (this.body_ == null) { return; }
                this.body_.movePosition(offset);
            }


            /// <summary>
            /// bodyを回転させます。
            /// </summary>
            /// <param name="rot"></param>
            public void rotate(Vector3 rot)
            {
                // Transform.Rotate adds the Euler angles to the current rotation, so calls
                // accumulate.
                if (body_ == null) { return; }

                this.body_.rectTransform.Rotate(rot);
            }

            private void Start()
            {
                this.setupCore();
            }

            private void OnDestroy()
            {
                this.btn_ = null;

                // The Body component is passed to Destroy. Clearing body_ makes later movePosition
                // and rotate calls return early.
                UnityEngine.Object.Destroy(this.body_);
                this.body_ = null;
            }

            /// <summary>
            /// Rootのセットアップを行います。
            /// </summary>
            protected void setupCore()
            {
                // Prevents a second clone and a second click listener when both Start and setup
                // run.
                if (this.body_ != null) { return; }

                UserData.EventAnnouceInfo info = this.findeEventAnnounce();
                // With no announcement for this target, body_ stays null, so a later setup or
                // Start call can try again.
                if (info == null) { return; }

                this.setupBody(info.messageId);
                this.setupBtn();
            }

            /// <summary>
            /// 対象のeventAnnounceを探します。
            /// </summary>
            /// <returns></returns>
            private UserData.EventAnnouceInfo findeEventAnnounce()
            {
                return UserStatus.Instance.findeEventAnnounce((UserData.EventAnnouceInfo.Target)this.targetId_);
            }

            /// <summary>
            /// Bodyのセットアップを行います。
            /// </summary>
            /// <param name="messageId"></param>
            protected virtual void setupBody(int messageId)
            {
                this.body_ = this.instantiate(this.prefab_);
                this.body_.setup(messageId);
            }

            /// <summary>
            /// 指定したprefabを生成します。
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="prefab"></param>
            /// <returns></returns>
            private T instantiate<T>(T prefab) where T : Body
            {
                // Instantiate clones the prefab's whole GameObject under this transform and
                // returns the Body component on the clone.
                var ret = UnityEngine.Object.Instantiate<T>(prefab, this.rectTransform);
                return ret;
            }


            private void setupBtn()
            {
                if (this.btn_ == null)
                {
                    this.btn_ = this.GetComponent<UIButtonEx>();
                }

                // Each call adds another listener; the body_ guard in setupCore limits this to one
                // per successful setup.
                this.btn_.onClick.AddListener(() =>
                {
                    // The image is hidden at once, before the server answers. The local
                    // announcement is removed only in the response callback.
                    this.body_.gameObject.SetActive(false);
                    Dictionary<string, object> data = new Dictionary<string, object>()
                    {
                        {"target_ids", new int[] { this.targetId_ } },
                    };
                    Caller.api_user_set_event_announce_older(data).Subscribe((__) =>
                    {
                        UserStatus.Instance.removeEventAnnounce((UserData.EventAnnouceInfo.Target)this.targetId_);
                    });
                });
            }
        }
    }
}
