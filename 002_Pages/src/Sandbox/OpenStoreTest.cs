/*
 * Lets a tester type an app id into a text field and open the store page for it through
 * AppInfo.openStoreApp.
 */
using UnityEngine;

namespace Sandbox
{
    /// <summary>
    /// AppInfoテストクラス.
    /// </summary>
    public class OpenStoreTest : MonoBehaviour
    {
        string appId_ = "REMOVED_APPID"; 

        private void OnGUI()
        {
            Diagnostics.DefaultGUI.noticeUpdateVariableScreenByOnGUI();

            float btnHeight = 48.0f;

            // The field's return value is written back every pass, so edits persist between
            // frames.
            appId_ = GUI.TextField(new Rect(140, 4, 512, 400), appId_);
            
            GUILayout.BeginArea(new Rect(4, 4, 128, 400));

            if (GUILayout.Button("ストアへ誘導", GUILayout.MinHeight(btnHeight)))
            {
                AppInfo.openStoreApp(appId_);
            }
            
            GUILayout.EndArea();
        }
    }
}
