/*
 * Shows a form that takes a migration number and password, and then runs the migration as one Rx
 * chain. Each stage of the chain passes a bool to the next: terms agreement, the migrate API call
 * queued through RpcQueue, saving the returned token, user id and hash into Configs, server login,
 * a success dialog, and finally a multi-device check. A false value skips the work in the stages
 * after it, and the last stage invokes closeCallback. The loading effect is shared by the stages
 * through two local lambdas. The chain is bound to the parent's GameObject through
 * TakeUntilDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boot;
using Common;
using Common.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using WebApi;
using WebApi.Decoder.Api;
using WebApi.Decoder.Api.Account;
using InputSystem;
using Config;

namespace Title
{
    public sealed class AliceAccountWindow : ResourcesSimpleWindow.BodyBase
    {
        public AliceAccountWindow()
        {
        }

        /// <summary>
        /// Uses the same create pattern as the account menu: the window's own close event closes it
        /// and calls closeCallback, and the loaded body is cast and set up.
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
                ((AliceAccountWindow)ret).setup(parent, closeCallback, migrateCallback, showTermsWin);
            };

            ResourcesSimpleWindow.create(parent, "jp/title/AliceAccountWindow", Vector2.zero, action, false, false, action2);
        }

        private void setup(RectTransform parent, Action closeCallback, Action migrateCallback, Action<Action, Action> showTermsWin)
        {
            password_.setkeyboardType(TouchScreenKeyboardType.Default);

            // その他のアカウントでログインボタン
            decideBtn_.onClick.AddListener(() =>
            {
                // TryParse leaves migrateNum at 0 when the text is empty or not numeric. For
                // example, "abc" gives 0, and the request is still sent with that value.
                long migrateNum = 0;
                long.TryParse(migrateNumber_.Text, out migrateNum);

                string password = password_.Text;

                // Looks up the FingerInput on the TitleUI above this window, or null if there is
                // none. It is passed on so that the forced version-up loop can reset input.
                TitleUI titleUi = GetComponentInParent<TitleUI>();
                FingerInput uiFingerInput = titleUi != null ? titleUi.GetComponent<FingerInput>() : null;

                close(null, false);
                ResourcesSound.playSe("positive");
                // migreateProcess is static and receives every value it needs, so it does not read
                // this window's fields after close.
                migreateProcess(parent, closeCallback, migrateCallback, showTermsWin, migrateNum, password, uiFingerInput);
            });

            // 閉じるボタン
            closeBtn_.onClick.AddListener(() =>
            {
                close(null, true);
                closeCallback?.Invoke();
            });
        }

        /// <summary>
        /// 移行処理開始
        /// </summary>
        private static void migreateProcess(RectTransform parent, Action closeCallback, Action migrateCallback, Action<Action, Action> showTermsWin, long migrateNum, string password, FingerInput uiFingerInput)
        {
            PregameMessageTableAccessor mesTbl = Singleton<PregameMessageTableAccessor>.Instance;

            // ロード表示コントロール
            IDisposable loadingFxHdl = null;
            // showLdFx stores the new effect handle in loadingFxHdl, and clearLdFx disposes it and
            // sets it to null. Every stage uses these two lambdas, so each of them acts on the
            // effect currently shown.
            Action<LoadingEffect.Type> showLdFx = type =>
            {
                loadingFxHdl = LoadingEffect.play(LoadingEffect.Type.Connecting);
            };
            Action clearLdFx = () =>
            {
                loadingFxHdl?.Dispose();
                loadingFxHdl = null;
            };

            // メイン処理
            IObservable<bool> source = Observable.Return(true);
            // Stage 1: a false value opens the terms window, whose agree and decline callbacks
            // send true or false. A true value passes straight through.
            source.SelectMany(isAgreedTos =>
            {
                // 利用規約ウィンドウの表示
                if (isAgreedTos == false)
                {
                    return Observable.Create<bool>(obs =>
                    {
                        showTermsWin(() =>
                        {
                            obs.OnNext(true);
                        }, () =>
                        {
                            obs.OnNext(false);
                        });
                        return Disposable.Empty;
                    });
                }

                // 利用規約ウィンドウを表示しない場合はそのままTrueを流す
                return Observable.Return(true);
            }).SelectMany(isAgreedTos =>
            {
                // 利用規約に同意しなかった場合
                if (isAgreedTos == false)
                {
                    // Declining the terms sends false, which skips the request and every later
                    // action except the final closeCallback.
                    return Observable.Return(false);
                }

                showLdFx(LoadingEffect.Type.Connecting);

                // The request runs inside RpcQueue.sequential, and the client's migrate stream is
                // subscribed to obs directly. Its result, error or completion therefore flows
                // straight into the chain.
                IObservable<Migrate> migratePs = Observable.Create<Migrate>(obs =>
                {
                    ServiceLocator<RpcQueue>.Instance.sequential(s =>
                    {
                        WebApi.Client apiCli = (WebApi.Client)s;
                        Dictionary<string, object> dict = new Dictionary<string, object>();
                        dict.Add("migration_number", (object)migrateNum);
                        dict.Add("password", (object)password);

                        apiCli.migrate(dict).Subscribe(obs);
                    });

                    return Disposable.Empty;
                });

                return migratePs.SelectMany(r =>
                {
                    // A non-null response with Status 0 counts as success. The token, the user id
                    // (cast to int) and the hash are saved before the server login below, which
                    // runs with them.
                    if ((r != null) && (r.Result.Status == 0))
                    {
                        Configs.setPlayerToken(r.Result.Token, false);
                        Configs.setUserId((int)r.Result.UserId, false);
                        Configs.setUserHashCode(r.Result.Uh, false);
                        return Observable.Return(true);
                    }

                    // On failure, the loading effect is cleared before the dialog opens. Either
                    // button on the dialog sends false down the chain.
                    clearLdFx();
                    return Observable.Create<bool>(obs =>
                    {
                        // アカウント移行失敗を知らせるダイアログを表示
                        ResourcesSimpleDialog.createOk(parent,
                                                       mesTbl.getMessage("TITLE_ALICE_ACCOUNT_MIGRATE_FAILED"),
                                                       mesTbl.getMessage("TITLE_ALICE_ACCOUNT_MIGRATE_FAILED_DESC"),
                                                       false,
                                                       (d) =>
                        {
                            obs.OnNext(false);
                            return true;
                        },
                                                       (d) =>
                        {
                            obs.OnNext(false);
                            return true;
                        });

                        return Disposable.Empty;
                    });
                });
            }).SelectMany(isSuccess =>
            {
                if (isSuccess == false)
                {
                    return Observable.Return(false);
                }

                // The login result is mapped to true. This stage does not handle login errors.
                return Singleton<LoginHostSelector>.Instance.login().Select(_ =>
                {
                    return true;
                });
            }).SelectMany(isSuccess =>
            {
                if (isSuccess == false)
                {
                    return Observable.Return(false);
                }

                // アカウント移行完了
                migrateCallback?.Invoke();

                // The loading effect is cleared before the success dialog. Either button sends
                // true, so the final stage runs only after the dialog is dismissed.
                return Observable.Create<bool>(obs =>
                {
                    clearLdFx();
                    ResourcesSimpleDialog.createOk(parent,
                                                   mesTbl.getMessage("PREGAME_DIALOG_TITLE_CHECK"),
                                                   mesTbl.getMessage("TITLE_ALICE_ACCOUNT_MIGRATE_SUCCESS"),
                                                   false,
                                                   (d) =>
                    {
                        obs.OnNext(true);
                        return true;
                    },
                                                   (d) =>
                    {
                        obs.OnNext(true);
                        return true;
                    });

                    return Disposable.Empty;
                });
            }).SelectMany(isSuccess =>
            {
                // アカウント移行に成功した処理以降は止まる
                if (isSuccess == false)
                {
                    // Every false outcome ends here: closeCallback is invoked, and nothing else
                    // follows.
                    closeCallback?.Invoke();
                    return Observable.Return(false);
                }

                // Reads the login result kept by the SessionKeeper. When MultiDeviceStatus is 2, a
                // forced version-up window is shown instead of closing, and closeCallback is not
                // invoked.
                SessionKeeper keeper = (SessionKeeper)Configs.SessionKeeper;
                var loginRes = keeper.LoginResult;
                if (loginRes?.MultiDeviceStatus == 2)
                {
                    Action showVerUpWin = null;
                    // The lambda calls itself. When the version-up window's callback fires, the
                    // loading effect covers the screen, and 3 seconds later it is cleared and the
                    // window is shown again. This repeats each time the callback fires.
                    showVerUpWin = () =>
                    {
                        uiFingerInput?.reset();

                        VersionupWindow.createForce(
                            parent,
                            () =>
                            {
                                // ロード表示を再度表示して画面を固める
                                showLdFx(LoadingEffect.Type.Clear);

                                // 一周戻す（3秒後に）
                                Observable.Return(Unit.Default)
                                    .Delay(TimeSpan.FromSeconds(3))
                                    .Subscribe(_ =>
                                    {
                                        clearLdFx();
                                        showVerUpWin();
                                    });
                            });
                    };
                    showVerUpWin();
                    return Observable.Return(false);
                }

                // A normal success closes through closeCallback and sends true.
                closeCallback?.Invoke();
                return Observable.Return(true);
            }).TakeUntilDestroy(parent.gameObject).fookStopStream(() =>
            {
                // This handler clears any loading effect still shown. TakeUntilDestroy ends the
                // chain if the parent's GameObject is destroyed.
                clearLdFx();
            }).Subscribe();
        }

        [SerializeField] private InputBox migrateNumber_;
        [SerializeField] private InputBox password_;
        [SerializeField] private Button decideBtn_;
        [SerializeField] private Button closeBtn_;
    }
}
