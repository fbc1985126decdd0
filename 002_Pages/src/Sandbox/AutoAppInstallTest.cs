/*
 * Test screen that downloads an app package from the address typed into the text field and passes
 * it to AppInfo.installApp. While isRunning_ is set, a byte counter fed by the progress callback
 * replaces the menu, and the finish callback brings the menu back.
 */
using UnityEngine;
using System;


namespace Sandbox
{
    using UnityObject = UnityEngine.Object;

    public class AutoAppInstallTest:MonoBehaviour
    {
        bool isRunning_ = false;
        string msg_ = "http://203.0.113.10/download/sandbox/ise_dev.apk";
        /// <summary>
        /// Bytes downloaded so far, as reported by the progress callback; -1 until the first
        /// report.
        /// </summary>
        long progress_ = -1;

        void onMenu()
        {
            const float minHeight = 48f;
            msg_ = GUI.TextField(new Rect(140, 4, 512, 400), msg_);
            GUILayout.BeginArea(new Rect(4,4,128,400));
            {
                if (GUILayout.Button("インストール" , GUILayout.MinHeight(minHeight)))
                {
                    isRunning_ = true;
                    AppInfo.installApp(msg_, 
                        r=>progress_ = r, 
                        finish_b=>{
                            // The finish flag is ignored: either outcome returns to the menu.
                            isRunning_ = false;
                        });
                }
            }
            GUILayout.EndArea();
        }
        void onInstall()
        {
            GUILayout.BeginArea(new Rect(4,4,512,400));
            GUILayout.Label("[ダウンロード後自動的にインストール画面へ移行します]");
            GUILayout.Label("ダウンロード中: "+progress_.ToString()+" byte");
            GUILayout.EndArea();
        }

        void OnGUI()
        {
            Diagnostics.DefaultGUI.noticeUpdateVariableScreenByOnGUI();
            if (!isRunning_) {
                onMenu();
            }
            else
            {
                onInstall();
            }
        }
    }
}
