/*
 * Shows a debug overlay, on every OnGUI pass, of AppInfo environment checks: root, release build,
 * genuine install, emulator, attached debugger and mock-location permission, each as ○ for true or
 * × for false, then the UID that AppInfo.getUID returns for the argument 40720.
 */
using Diagnostics;
using UnityEngine;

namespace Sandbox
{
    public class CrackCheckTest : MonoBehaviour
    {
        private void OnGUI()
        {
            DefaultGUI.noticeUpdateVariableScreenByOnGUI();
            GUILayout.BeginArea(new Rect(32.0f, 16.0f, 512, 512));
            GUILayout.Label("root: " + (AppInfo.IsRoot ? "○" : "×"));
            GUILayout.Label("release: " + (AppInfo.IsRelease ? "○" : "×"));
            GUILayout.Label("genuine: " + (AppInfo.IsGenuine ? "○" : "×"));
            GUILayout.Label("emulator: " + (AppInfo.IsEmulator ? "○" : "×"));
            GUILayout.Label("debugger: " + (AppInfo.IsDebuggerConnected ? "○" : "×"));
            GUILayout.Label("mockLocation: " + (AppInfo.IsMockLocationAllowed ? "○" : "×"));
            GUILayout.Label("UID: " + AppInfo.getUID(40720));
            GUILayout.EndArea();
        }
    }
}
