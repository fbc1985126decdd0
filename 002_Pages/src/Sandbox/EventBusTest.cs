/*
 * Registers a small receiver object on an event bus for the component's lifetime and posts a
 * random int to the bus from a GUI button. The receiver's recv logs the int it is given.
 */
using UnityEngine;
using Diagnostics;

namespace Sandbox
{
    public class EventBusTest : MonoBehaviour
    {
        private class Hoge
        {

            void recv(int val)
            {
                Debug.Log("aaaaaaaaaaaaaaaaa:" + val);
            }
        }

        Hoge hoge_;
        EventBus bus_ = new EventBus();

        void Awake()
        {
            hoge_ = new Hoge();
            // Registering in Awake and unregistering in OnDestroy keeps the bus from holding the
            // receiver after this component is gone.
            bus_.register(hoge_);
        }
        void OnDestroy()
        {
            bus_.unregister(hoge_);
        }

        void OnGUI()
        {
            // 一時描画対応
            DefaultGUI.noticeUpdateVariableScreenByOnGUI();

            // ボタンサイズ
            float btnSize = 48.0f;

            GUILayout.BeginArea(new Rect(32, 32, 512.0f, 512.0f));
            {
                if (GUILayout.Button("call", GUILayout.MinHeight(btnSize)))
                {
                    // The int overload of Random.Range excludes its top, so posted values run from
                    // 0 to 0xfffe.
                    bus_.post(Random.Range(0, 0xffff));
                }
            }
            GUILayout.EndArea();
        }
    }
}
