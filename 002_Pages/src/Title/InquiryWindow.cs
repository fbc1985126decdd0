/*
 * Shows a general inquiry form that requires name and level. On decide it either opens the mail
 * client with a prefilled mailto link, or shows a warning naming the first missing field. It also
 * provides the URL-encoding helper used by the restore inquiry window.
 */
using System;
using Common.UI;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Title
{
    public sealed class InquiryWindow : ResourcesSimpleWindow.BodyBase
    {
        public InquiryWindow()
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
                ((InquiryWindow)ret).setup(parent, closeCallback);
            };

            ResourcesSimpleWindow.create(parent, "jp/title/InquiryWindow", Vector2.zero, action, false, false, action2);
        }

        private void setup(RectTransform parent, Action closeCallback)
        {
            parent_ = parent;
            closeCallback_ = closeCallback;

            PregameMessageTableAccessor mesTbl = Singleton<PregameMessageTableAccessor>.Instance;
            // The warning title is cached for the validation dialog.
            errorTitle_ = mesTbl.getMessage("PREGAME_DIALOG_TITLE_WARNING");

            // 項目入力後に決定ボタンが押された時の処理
            decideBtn_.onClick.AddListener(() =>
            {
                ResourcesSound.playSe("positive");

                // Validation comes first. The window stays open when a required field is empty, so
                // the user can correct it.
                if (isCorrectInput())
                {
                    close(null, true);
                    closeCallback_?.Invoke();
                    activateMailer();
                }
                else
                {
                    string message = getErrorMessage();
                    ResourcesSimpleDialog.createOk(
                                        parent_, errorTitle_, message,
                                        false,
                                        d => { return true; },
                                        d => { return true; });
                }
            });

            // 閉じるボタンが押された時の処理
            closeBtn_.onClick.AddListener(() =>
            {
                close(null, true);
                closeCallback_?.Invoke();
            });
        }

        /// <summary>
        /// メーラーの起動
        /// </summary>
        private void activateMailer()
        {
            PregameDefinesTableAccessor pregameDefTbl = new PregameDefinesTableAccessor();
            PregameMessageTableAccessor mesTbl = Singleton<PregameMessageTableAccessor>.Instance;

            string to = pregameDefTbl.getString("inquiry_url");
            string subject = mesTbl.getMessage("TITLE_INQUIRY_MAIL_SUBJECT");
            string deviceName = SystemInfo.deviceModel;
            string bodyFormat = mesTbl.getMessage("TITLE_INQUIRY_MAIL_BODY");
            // The body format must use {0} to {8} in this order: name, level, year, month, start
            // date, login method, device field, app version, device model.
            string body = string.Format(bodyFormat, name_.Text, lv_.Text, year_.Text, month_.Text, gameStart_.Text, login_.Text, useMobile_.Text, AppInfo.VersionNumber, deviceName);

            string escapedBodyStr = getEscapeDataString(body);
            string escapedSubjectStr = getEscapeDataString(subject);

            Application.OpenURL("mailto:" + to + "?subject=" + escapedSubjectStr + "&body=" + escapedBodyStr);
        }

        /// <summary>
        /// 入力項目のチェック
        /// </summary>
        /// <returns>入力項目の正誤</returns>
        private bool isCorrectInput()
        {
            // Only name and level are required. A string of spaces counts as filled, because only
            // null or empty fails.
            if (string.IsNullOrEmpty(name_.Text) ||
                string.IsNullOrEmpty(lv_.Text))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// エラーメッセージの返却
        /// </summary>
        /// <returns>エラーメッセージ</returns>
        private string getErrorMessage()
        {
            PregameMessageTableAccessor mesTbl = Singleton<PregameMessageTableAccessor>.Instance;
            // Name is checked first, so if both fields are empty only the name message is
            // returned. The empty result is not reached from the decide button, because this
            // method runs only after isCorrectInput fails.
            if (string.IsNullOrEmpty(name_.Text))
            {
                return mesTbl.getMessage("TITLE_INQUIRY_REQUIRE_NAME_ERROR");
            }
            if (string.IsNullOrEmpty(lv_.Text))
            {
                return mesTbl.getMessage("TITLE_INQUIRY_REQUIRE_LV_ERROR");
            }
            return string.Empty;
        }

        /// <summary>
        /// 渡された文字列をURLエンコードした文字列を返却
        /// </summary>
        /// <param name="str">引数として渡される文字列</param>
        /// <returns>URLエンコード後の文字列</returns>
        public static string getEscapeDataString(string str)
        {
            // Percent-encodes reserved characters; for example, "a b&c" becomes "a%20b%26c". A
            // null string makes Uri.EscapeDataString throw ArgumentNullException.
            return Uri.EscapeDataString(str);
        }

        /// <summary>
        /// Name and level are required by isCorrectInput, and every listed box feeds the mail body.
        /// </summary>
        [SerializeField] private InputBox name_;            // 名前
        [SerializeField] private InputBox lv_;              // Lv
        [SerializeField] private InputBox year_;            // 年号
        [SerializeField] private InputBox month_;           // 月号
        [SerializeField] private InputBox gameStart_;       // ゲーム開始日
        [SerializeField] private InputBox login_;           // ログイン手段
        [SerializeField] private InputBox useMobile_;       // 機種
        [SerializeField] private Button decideBtn_;
        [SerializeField] private Button closeBtn_;

        private RectTransform parent_;
        private Action closeCallback_;
        private string errorTitle_;
        private Vector2 defFreeSize_ = Vector2.zero;
    }
}
