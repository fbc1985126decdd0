/*
 * Shows a detail window for one title. create opens a fixed-size SimpleWindow, and once the
 * window's body exists, setup fills its icon and description from the title table and wires its
 * two buttons. The decide button asks for confirmation and sends the title to the server. After
 * the reply it records the title in UserStatus, closes the window and reports the id through
 * onDecide.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.Events;
using TexClusterForImage;
using WebApi;
using WebApi.Decoder.Api.User;
using UnityEngine.UI;
using UniRx;

namespace Common
{
    namespace DetailWin
    {
        namespace Title
        {
            /// <summary>
            /// 単一の称号の中身。
            /// </summary>
            [AddComponentMenu("Common/DetailWin/Title")]
            public sealed class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase
            {
                [SerializeField] private ImageWithTexCluster icon_ = null;
                [SerializeField] private UITextEx desc_ = null;
                [SerializeField] private UIButtonEx decideBtn_ = null;
                [SerializeField] private UIButtonEx closeBtn_ = null;

                public static void create(RectTransform parent, UInt32 uid, Action<UInt32> onDecide)
                {
                    // The public overload uses Game.TexManager for the icon textures.
                    create(Game.TexManager, parent, uid, onDecide);
                }

                private static void create(ManagerRoot texManager, RectTransform parent, UInt32 uid, Action<UInt32> onDecide)
                {
                    Sub.UI.SimpleWindow.SimpleWindow.create(
                        parent,
                        "TitleDetailWindow",
                        new Vector2(690.0f, 719.0f),
                        Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
                        Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
                        (a) => { a.close(false); },
                        false,
                        false,
                        (ret) =>
                        {
                            // setup runs on the cast result, so this works only when the
                            // TitleDetailWindow body carries this Body component.
                            Body b = ret as Body;
                            b.setup(texManager, parent, uid, onDecide);
                        }
                    );
                }

                private void setup(ManagerRoot texManager, RectTransform parent, UInt32 uid, Action<UInt32> onDecide)
                {
                    this.icon_.setup(texManager);

                    Title_BaseTableAccessor tt = Singleton<Title_BaseTableAccessor>.Instance;

                    // The same image path is passed for both arguments of load.
                    this.icon_.load(tt.getImage(uid), tt.getImage(uid));
                    this.desc_.text = Configs.getMessageStr(tt.getDesc(uid));

                    // The button is disabled when uid is already the user's title. This is checked
                    // only once, when the window opens.
                    this.decideBtn_.interactable = (UserStatus.Instance.userData.Title != uid);
                    this.decideBtn_.onClick.AddListener(() =>
                    {
                        Sub.UI.SimpleWindow.SimpleDialog.createYesNo(parent, Configs.getMessageStr("P_HOME_MSG_A_WIN_CONFIRMATION"), Configs.getMessageStr("P_HOME_MSG_A_WIN_CONFIRM"),
                        (a) =>
                        {
                            IDisposable handle = null;
                            // The server receives the title's table key looked up from uid, not
                            // uid itself.
                            Dictionary<string, object> data = new Dictionary<string, object>()
                            {
                                {"title_id", tt.getKeyFromHash(uid) },
                            };
                            // handle is assigned only after Subscribe returns. If the reply
                            // arrives during Subscribe, handle is still null and the
                            // null-conditional Dispose skips it.
                            handle = Caller.api_user_set_title(data)
                            .Subscribe((__) =>
                            {
                                handle?.Dispose();
                                handle = null;
                                // The local title changes only after the server replies, and
                                // onDecide runs after the window is closed.
                                UserStatus.Instance.userData.setTitle(uid);
                                this.close(null, false);
                                onDecide?.Invoke(uid);
                            });
                            return true;
                        }, (_) => { return true; }, (_) => { return true; });
                    });
                    this.closeBtn_.onClick.AddListener(() => { this.close(null, false); });
                }
            }
        }
    }
}
