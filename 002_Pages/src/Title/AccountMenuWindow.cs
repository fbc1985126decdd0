/*
 * Shows the account menu inside a simple window loaded from resources, and sends each button to
 * its next step: migrating to an in-game account, migrating through a platform sign-in and cloud
 * save, opening the inquiry form, or closing. create loads the prefab and then calls setup on the
 * new body. setup keeps the parent, both callbacks and every dialog message in fields, because the
 * platform flow runs later from a click and takes no parameters. The platform flow logs out, signs
 * in to the platform and loads the save, loads from the cloud, and then logs in to the server. One
 * loading effect stays on screen across these steps and is disposed when a result or a failure
 * arrives.
 */
using Boot;
using Common;
using Common.Network;
using System;
using UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Title
{
    public sealed class AccountMenuWindow : ResourcesSimpleWindow.BodyBase
    {
        public AccountMenuWindow()
        {
        }

        /// <summary>
        /// The first delegate handles the window's own close event: it closes the window and then
        /// notifies closeCallback. The second delegate runs once the body exists and casts it to
        /// AccountMenuWindow so that setup can wire the buttons.
        /// </summary>
        public static void create(RectTransform parent, Action closeCallback, Action migrateCallback, Action<Action, Action> showTermsWin)
        {
            Action<ResourcesSimpleWindow> action = delegate (ResourcesSimpleWindow a)
            {
                a.close(false, null, true);
                closeCallback?.Invoke();
            };
            Action<ResourcesSimpleWindow.BodyBase> action2 = delegate (ResourcesSimpleWindow.BodyBase ret)
            {
                ((AccountMenuWindow)ret).setup(parent, closeCallback, migrateCallback, showTermsWin);
            };

            // The path selects the prefab to load. The cast in the setup delegate needs that
            // prefab's body to be an AccountMenuWindow.
            ResourcesSimpleWindow.create(parent, "jp/title/AccountMenuWindow", Vector2.zero, action, false, false, action2);
        }

        /// <summary>
        /// Stores parent and both callbacks for platformAccountProcess. showTermsWin is not stored:
        /// only the in-game account button's closure captures it and passes it on.
        /// </summary>
        private void setup(RectTransform parent, Action closeCallback, Action migrateCallback, Action<Action, Action> showTermsWin)
        {
            parent_ = parent;
            closeCallback_ = closeCallback;
            migrateCallback_ = migrateCallback;

            //ウィンドウサイズの微調整
            rectRoot_.sizeDelta = new Vector2(rectRoot_.sizeDelta.x, 876.0f);

            // All messages are fetched once, before any listener is added. Because of that, the
            // cached strings are always set when a button handler reads them.
            PregameMessageTableAccessor mesTbl = Singleton<PregameMessageTableAccessor>.Instance;
            loginfailed_ = mesTbl.getMessage("TITLE_PLATFORM_ACCOUNT_LOGIN_FAILED_ANDROID");
            success_ = mesTbl.getMessage("TITLE_PLATFORM_ACCOUNT_MIGRATE_SUCCESS");
            failedInvalid_ = mesTbl.getMessage("TITLE_PLATFORM_ACCOUNT_MIGRATE_FAILED_INVALID_DATA");
            failedNoData_ = mesTbl.getMessage("TITLE_PLATFORM_ACCOUNT_MIGRATE_FAILED_NO_DATA");
            failedOther_ = mesTbl.getMessage("TITLE_PLATFORM_ACCOUNT_MIGRATE_FAILED_OTHER");
            connectError_ = mesTbl.getMessage("TITLE_PLATFORM_ACCOUNT_CONNECT_ERROR");
            dialogTitleWarn_ = mesTbl.getMessage("PREGAME_DIALOG_TITLE_WARNING");
            dialogTitleCheck_ = mesTbl.getMessage("PREGAME_DIALOG_TITLE_CHECK");
            platformBtnLbl_.text = mesTbl.getMessage("TITLE_MIGRATE_GOOGLE_BUTTON");

            // 本家アカウント連携ボタン
            aliceAccountBtn_.onClick.AddListener(() =>
            {
                // This menu closes before the in-game account window is created. The same
                // callbacks are passed on, so a later close or migration still reaches this menu's
                // caller.
                close(null, false);
                ResourcesSound.playSe("positive");
                AliceAccountWindow.create(parent, closeCallback, migrateCallback, showTermsWin);
            });

            // プラットフォームアカウント連携ボタン
            platformAccountBtn_.gameObject.SetActive(true);
            // Unlike the other buttons, this one leaves the menu open. The menu closes only inside
            // the success path after the server login.
            platformAccountBtn_.onClick.AddListener(() =>
            {
                ResourcesSound.playSe("positive");
                platformAccountProcess();
            });

            // お問合せボタン
            inquiryBtn_.onClick.AddListener(() =>
            {
                // Only closeCallback is passed to the inquiry window, so migrateCallback cannot be
                // reached from this path.
                close(null, false);
                ResourcesSound.playSe("positive");
                InquiryWindow.create(parent, closeCallback);
            });

            // 閉じるボタン
            closeBtn_.onClick.AddListener(() =>
            {
                // Closing from this button also invokes closeCallback directly, just as the
                // window's own close handler in create does.
                close(null, true);
                closeCallback?.Invoke();
            });
        }

        private void platformAccountProcess()
        {
            SocialService.SocialServiceUtility social = Configs.SocialServiceUtility;
            // If a social-service operation is already running, only a connection-error dialog is
            // shown and the method returns. A second tap therefore does not start another logout
            // and login.
            if (social.IsRunning)
            {
                ResourcesSimpleDialog.createOk(parent_, dialogTitleWarn_, connectError_, false, (ResourcesSimpleDialog d) =>
                {
                    return true;
                }, (ResourcesSimpleDialog d) =>
                {
                    return true;
                });
                return;
            }

            // The handle is declared before it is assigned so that every lambda below captures the
            // same variable. Where it is set to null after disposal, a later ?.Dispose() does
            // nothing.
            LoadingEffect.Handle loadHandle = null;
            loadHandle = LoadingEffect.play(LoadingEffect.Type.Connecting);

            Action<CloudSaveData.LoadResult> loadCallback = null;
            // Any result other than Running ends the loading effect here. On Success the handle is
            // already null by the time the server login emits, so the disposal inside that
            // subscription does nothing, and no effect is shown during the server login.
            loadCallback = (CloudSaveData.LoadResult res) =>
            {
                if (res != CloudSaveData.LoadResult.Running)
                {
                    loadHandle?.Dispose();
                    loadHandle = null;
                }

                switch (res)
                {
                    case CloudSaveData.LoadResult.Success:
                        {
                            // After the cloud data loads, a server login runs. Only when it emits
                            // does the menu close, migrateCallback fire and a confirmation dialog
                            // open, and either of that dialog's buttons then invokes
                            // closeCallback.
                            Singleton<LoginHostSelector>.Instance.login().Subscribe(_ =>
                            {
                                close(null, true);
                                migrateCallback_?.Invoke();
                                ResourcesSimpleDialog.createOk(parent_, dialogTitleCheck_, success_, false, (d) =>
                                {
                                    closeCallback_?.Invoke();
                                    return true;
                                }, (d) =>
                                {
                                    closeCallback_?.Invoke();
                                    return true;
                                });

                                loadHandle?.Dispose();
                                loadHandle = null;
                            });
                            break;
                        }
                    case CloudSaveData.LoadResult.NoLogin:
                        // ここには来ない
                        break;
                    case CloudSaveData.LoadResult.Running:
                        // クラウドロード中はありえない
                        break;
                    // Each failure result shows a warning with its own message and leaves the menu
                    // open, so the user can tap the platform button again.
                    case CloudSaveData.LoadResult.InvalidData:
                        ResourcesSimpleDialog.createOk(parent_, dialogTitleWarn_, failedInvalid_, false, (d) =>
                        {
                            return true;
                        }, (d) =>
                        {
                            return true;
                        });
                        break;
                    case CloudSaveData.LoadResult.NoData:
                        ResourcesSimpleDialog.createOk(parent_, dialogTitleWarn_, failedNoData_, false, (d) =>
                        {
                            return true;
                        }, (d) =>
                        {
                            return true;
                        });
                        break;
                    case CloudSaveData.LoadResult.OtherError:
                        ResourcesSimpleDialog.createOk(parent_, dialogTitleWarn_, failedOther_, false, (d) =>
                        {
                            return true;
                        }, (d) =>
                        {
                            return true;
                        });
                        break;
                    // Results not listed above are ignored.
                    default:
                        break;
                }
            };

            // Receives the platform sign-in result. True starts the cloud load, which reports to
            // loadCallback. False ends the loading effect and shows the sign-in failure message.
            Action<bool> loginCallback = (bool res) =>
            {
                // クラウドロード
                if (res == true)
                {
                    CloudSaveData.load(loadCallback);
                }
                else
                {
                    loadHandle?.Dispose();
                    loadHandle = null;
                    ResourcesSimpleDialog.createOk(parent_, dialogTitleWarn_, loginfailed_, false, (d) =>
                    {
                        return true;
                    }, (d) =>
                    {
                        return true;
                    });
                }
            };

            // 一旦ログアウトしてからログインする
            SocialServiceUpdater.logout().Subscribe(_ =>
            {
                // ログアウト成功
            }, (ex) =>
            {
                // ログアウト失敗
                loadHandle?.Dispose();
                // On logout error, the completion handler below never runs, because Rx does not
                // call OnCompleted after OnError. Platform sign-in is therefore skipped.
                ResourcesSimpleDialog.createOk(parent_, dialogTitleWarn_, connectError_, false, (d) =>
                {
                    return true;
                }, (d) =>
                {
                    return true;
                });
                return;
            },
            () =>
            {
                // Sign-in starts only after the logout stream completes. AddTo ties the
                // subscription to this window's GameObject, so destroying the window disposes it.
                social.loginSaveLoad(loginCallback);
            }
            ).AddTo(gameObject);
        }

        /// <summary>
        /// Its height is forced to 876 in setup, and its width is kept.
        /// </summary>
        [SerializeField] private RectTransform rectRoot_;
        [SerializeField] private Button aliceAccountBtn_;
        [SerializeField] private Button platformAccountBtn_;
        [SerializeField] private Button inquiryBtn_;
        [SerializeField] private Button closeBtn_;
        [SerializeField] private UITextEx platformBtnLbl_;
        /// <summary>
        /// The fields from here down are filled by setup and read by platformAccountProcess's
        /// callbacks.
        /// </summary>
        private RectTransform parent_;
        private Action closeCallback_;
        private Action migrateCallback_;
        private string loginfailed_;
        private string success_;
        private string failedInvalid_;
        private string failedNoData_;
        private string failedOther_;
        private string connectError_;
        private string dialogTitleWarn_;
        private string dialogTitleCheck_;
    }
}
