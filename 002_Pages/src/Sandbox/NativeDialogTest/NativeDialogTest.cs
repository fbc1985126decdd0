/*
 * Shows a GUI panel of buttons that exercise AppInfo's native features: alert dialogs, a date
 * picker, local notification permission, scheduling and cancelling. The "auto close" variants open
 * the dialog and start a three-second UniRx timer that closes it. Callback results land in msg_
 * and localNotification_, which the top label redraws every GUI pass alongside
 * AppInfo.IsPenDeviceActive.
 */
using System;
using UnityEngine;
using UniRx;
using Sandbox;

namespace Sandbox.NativeDialogTest
{
    /// <summary>
    /// ネイティブダイアログテストクラス.
    /// </summary>
    public class NativeDialogTest : MonoBehaviour
    {
        private string msg_ = string.Empty;
        private bool localNotification_ = false;
        
        private void OnGUI()
        {
            Diagnostics.DefaultGUI.noticeUpdateVariableScreenByOnGUI();
            
            float btnHeight = 48.0f;
            GUILayout.BeginArea(new Rect(32, 32, 512, 512));
            GUILayout.Label(string.Format("msg: {0} localNotification:{1} SPen:{2}", msg_, localNotification_.ToString(), AppInfo.IsPenDeviceActive));
            
            if (GUILayout.Button("alart", GUILayout.MinHeight(btnHeight)))
            {
                AppInfo.alart("タイトル", "本文", "ボタン", () =>
                {

                });
            }

            if (GUILayout.Button("alart auto close", GUILayout.MinHeight(btnHeight)))
            {
                AppInfo.alart("タイトル", "本文", "ボタン", () =>
                {
                });
             
                // Observable.Timer emits once after three seconds. The subscription isn't stored,
                // so closeAlart runs whatever the dialog's state is by then.
                Observable.Timer(TimeSpan.FromSeconds(3)).Subscribe(_ =>
                {
                    AppInfo.closeAlart();
                });
            }
            
            if (GUILayout.Button("datePicker", GUILayout.MinHeight(btnHeight)))
            {
                AppInfo.datePicker("タイトル", "決定", "キャンセル", (r, d) =>
                {
                    // d is the picker's string result and is shown in the label; r is not used.
                    msg_ = d;
                });
            }

            if (GUILayout.Button("datePicker auto close", GUILayout.MinHeight(btnHeight)))
            {
                AppInfo.datePicker("タイトル", "決定", "キャンセル", (r, d) =>
                {
                    msg_ = d;
                });
                
                Observable.Timer(TimeSpan.FromSeconds(3)).Subscribe(_ =>
                {
                    AppInfo.closeDatePicker();
                });
            }

            if (GUILayout.Button("ローカル通知認証", GUILayout.MinHeight(btnHeight)))
            {
                AppInfo.authorizeNotification((r) =>
                {
                    // Stores the permission result so the label shows whether local notifications
                    // were authorized.
                    localNotification_ = r;
                });
            }
            
            if (GUILayout.Button("ローカル通知", GUILayout.MinHeight(btnHeight)))
            {
                // 現在時刻から5秒後
                var t = (Timer.ServerClock.CurrentUTS + 5) * 1000;
                // t is CurrentUTS plus 5, converted to milliseconds; for example 1000 gives (1000
                // + 5) * 1000 = 1005000. The same value goes into the body text, so the scheduled
                // time can be checked on the notification.
                AppInfo.notify("本文:" + t.ToString(), t, DateInterval.Day, "ticker");
            }

            if (GUILayout.Button("ローカル通知キャンセル", GUILayout.MinHeight(btnHeight)))
            {
                AppInfo.cancelNotifications();
            }

            if (GUILayout.Button("ローカル通知全キャンセル", GUILayout.MinHeight(btnHeight)))
            {
                AppInfo.cancelAllNotifications();
            }
            
            GUILayout.EndArea();
        }
    }
}
