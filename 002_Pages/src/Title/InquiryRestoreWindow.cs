/*
 * Shows a restore-inquiry form with last login, player name, progress and free text, and opens the
 * mail client with a prefilled mailto link when the decide button is pressed. create loads the
 * prefab and calls setup, which wires the buttons and makes the free-text area grow with its
 * content. No field is validated before the mail is built.
 */
using System;
using Common.UI;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Title
{
    public sealed class InquiryRestoreWindow : ResourcesSimpleWindow.BodyBase
    {
        public InquiryRestoreWindow()
        {
        }

        public static void create(RectTransform parent, Action closeCallback)
        {
            Action<ResourcesSimpleWindow> action = delegate (ResourcesSimpleWindow a)
            {
                a.close(false, null, true);
                closeCallback?.Invoke();
            };
            Action<ResourcesSimpleWindow.BodyBase> action2 = delegate (ResourcesSimpleWindow.BodyBase ret)
            {
                ((InquiryRestoreWindow)ret).setup(parent, closeCallback);
            };

            ResourcesSimpleWindow.create(parent, "jp/title/InquiryRestoreWindow", Vector2.zero, action, false, false, action2);
        }

        private void setup(RectTransform parent, Action closeCallback)
        {
            parent_ = parent;
            closeCallback_ = closeCallback;

            // The default size is captured once, before any change event. It sets both the fixed
            // width and the minimum height of the resized area.
            defFreeSize_ = free_.rectTransform.sizeDelta;
            free_.onChanged = (_res) =>
            {
                // The height is 1.1 times the preferred text height, but never less than the
                // default. For example, with a default height of 100, a preferred height of 150
                // gives 165, and a preferred height of 90 gives 100.
                Vector2 preferredSize = UITextEx.calcPreferredSize(freeInputText_, ref _res);
                float height = preferredSize.y * 1.1f;
                if (preferredSize.y <= defFreeSize_.y)
                {
                    height = defFreeSize_.y;
                }

                freeInputBtn_.sizeDelta = new Vector2(defFreeSize_.x, height);
            };

            decideBtn_.onClick.AddListener(() =>
            {
                // The window closes and closeCallback fires before the mailer opens.
                ResourcesSound.playSe("positive");
                close(null, true);
                closeCallback_?.Invoke();
                activateMailer();
            });

            // 閉じるボタン
            closeBtn_.onClick.AddListener(() =>
            {
                close(null, true);
                closeCallback_?.Invoke();
            });
        }

        private void activateMailer()
        {
            PregameDefinesTableAccessor pregameDefTbl = new PregameDefinesTableAccessor();
            PregameMessageTableAccessor mesTbl = Singleton<PregameMessageTableAccessor>.Instance;

            // The "inquiry_url" define is used as the mailto recipient.
            string to = pregameDefTbl.getString("inquiry_url");
            string subject = mesTbl.getMessage("TITLE_INQUIRY_RESTORE_MAIL_SUBJECT");
            string deviceName = SystemInfo.deviceModel;
            string bodyFormat = mesTbl.getMessage("TITLE_INQUIRY_RESTORE_MAIL_BODY");
            // The body format must use {0} to {5} in this order: last login, name, progress, free
            // text, app version, device model.
            string body = string.Format(bodyFormat,
                                        lastLogin_.Text,    // 最終ログイン時刻
                                        name_.Text,         // プレイヤー名
                                        progress_.Text,     // 進行状況
                                        free_.Text,         // 自由入力
                                        AppInfo.VersionNumber,
                                        deviceName);    // 本文

            // Subject and body are percent-encoded with InquiryWindow's helper, so spaces, line
            // breaks and '&' cannot break the mailto query.
            string escapedBodyStr = InquiryWindow.getEscapeDataString(body);
            string escapedSubjectStr = InquiryWindow.getEscapeDataString(subject);

            Application.OpenURL("mailto:" + to + "?subject=" + escapedSubjectStr + "&body=" + escapedBodyStr);
        }

        [SerializeField] private InputBox lastLogin_;        // 最終ログイン時刻
        [SerializeField] private InputBox name_;             // プレイヤー名
        [SerializeField] private InputBox progress_;         // 進行状況
        [SerializeField] private InputBox free_;             // 自由入力
        [SerializeField] private Button decideBtn_;
        [SerializeField] private Button closeBtn_;

        //テキストのはみ出てる対策用
        private Vector2 defFreeSize_ = Vector2.zero;
        /// <summary>
        /// Used only to measure the preferred height of the free text.
        /// </summary>
        [SerializeField] private UITextEx freeInputText_;
        /// <summary>
        /// Resized on each free-text change.
        /// </summary>
        [SerializeField] private RectTransform freeInputBtn_;

        private RectTransform parent_;
        private Action closeCallback_;
    }
}
