/*
 * Provides an on-screen PvP matching test panel. Awake creates a Common.Network.PvPMatchingUtility
 * and a MatchingTestProtocol3 component on a new GameObject, then sets up the protocol with the
 * utility's client context. Buttons join, leave, cancel, send random data and run state and time
 * syncs. Update pumps the utility every frame, and OnGUI shows status, the last sent and received
 * data and each room member. Data received by the protocol reaches resv, which keeps it as text.
 * Unity log messages are captured into log_ between Awake and OnDestroy.
 */
using System;
using PMath;
using RTC;
using RTC.Protocol;
using UnityEngine;

namespace Sandbox.MatchingTest
{
    /// <summary>
    /// マッチングテスト.
    /// </summary>
    public class MatchingTest : MonoBehaviour
    {
        private Common.Network.PvPMatchingUtility pvpMatchingUtility_ = null;
        private MatchingTestProtocol3 protocol_ = null;
        private GUIStyle guiStyle_ = null;
        /// <summary>
        /// Set to a progress text when a button is pressed and overwritten when the join, leave or
        /// sync callback runs.
        /// </summary>
        private string status_ = string.Empty;
        private string log_ = string.Empty;
        private string sendData_ = string.Empty;
        private string resvData_ = string.Empty;

        /// <summary>
        /// Order matters: the protocol's setup reads pvpMatchingUtility_.Manager.State.Context, so
        /// the utility must exist first.
        /// </summary>
        private void Awake()
        {
            // Removed in OnDestroy.
            Application.logMessageReceived += handleLog;

            // マッチング作成
            pvpMatchingUtility_ = new Common.Network.PvPMatchingUtility(null);

            // プロ―トコル作成
            protocol_ = (new GameObject()).AddComponent<MatchingTestProtocol3>();

            // テキストスタイル
            guiStyle_ = new GUIStyle();
            guiStyle_.fontSize = 30;
            guiStyle_.normal = new GUIStyleState();
            guiStyle_.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

            // プロトコルセットアップ
            protocol_.setup(resv, pvpMatchingUtility_.Manager.State.Context);
        }

        /// <summary>
        /// ログ表示.
        /// </summary>
        private void handleLog(string logString, string stackTrace, LogType type)
        {
            // Each message is prepended, so the newest line comes first.
            log_ = logString + "\n" + log_;
        }

        /// <summary>
        /// 更新.
        /// </summary>
        private void Update()
        {
            // マッチング更新
            pvpMatchingUtility_.update();
        }

        private void OnDestroy()
        {
            Application.logMessageReceived -= handleLog;

            pvpMatchingUtility_.Dispose();
            pvpMatchingUtility_ = null;
        }

        /// <summary>
        /// Receive callback passed to protocol_.setup; only the latest Hoge is kept, as text.
        /// </summary>
        private void resv(MatchingTestProtocol3.Hoge data)
        {
            this.resvData_ = data.toString();
        }

        private void OnGUI()
        {
            string title = typeof(MatchingTestProtocol3).Name + "\n状態:" + status_;
            GUI.Label(new Rect(64, 8f, 128, 64), title, guiStyle_);

            GUILayout.BeginArea(new Rect(32, 80, 128, 512));

            if (GUILayout.Button("接続", GUILayout.MinHeight(64f)))
            {
                status_ = "接続中:";
                // When the join finishes, the result's string form becomes the status and both
                // data displays are cleared for the new session.
                pvpMatchingUtility_.join(null, (r) =>
                {
                    status_ = r.ToString();
                    sendData_ = resvData_ = string.Empty;
                });
            }

            if (GUILayout.Button("切断", GUILayout.MinHeight(64f)))
            {
                status_ = "切断中";
                // When the leave finishes, status and both data displays are cleared.
                pvpMatchingUtility_.leave(() =>
                {
                    status_ = string.Empty;
                    sendData_ = resvData_ = string.Empty;
                });
            }

            if (GUILayout.Button("キャンセル", GUILayout.MinHeight(64f)))
            {
                pvpMatchingUtility_.cancel();
            }

            // 送信
            if (GUILayout.Button("送信", GUILayout.MinHeight(64f)))
            {
                // Four floats in the range 0 to 10 are drawn; sendData_ records them so they can
                // be compared with the received line on the other client.
                var hoge = new MatchingTestProtocol3.Hoge(
                    UnityEngine.Random.Range(0.0f, 10.0f),
                    UnityEngine.Random.Range(0.0f, 10.0f),
                    UnityEngine.Random.Range(0.0f, 10.0f),
                    UnityEngine.Random.Range(0.0f, 10.0f));
                sendData_ = hoge.toString();
                protocol_.send(hoge);
            }

            // プレイヤー同士の同期確認
            if (GUILayout.Button("同期", GUILayout.MinHeight(64f)))
            {
                status_ = "同期中";
                // State sync: the status changes only when the protocol's callback runs.
                protocol_.sync(() =>
                {
                    status_ = "同期完了";
                });
            }

            // 時間同期確認
            if (GUILayout.Button("時間同期", GUILayout.MinHeight(64f)))
            {
                status_ = "時間同期中";
                protocol_.syncTime(() =>
                {
                    status_ = "同期完了";
                });
            }

            GUILayout.EndArea();
            GUILayout.BeginArea(new Rect(180, 96, 500, 512));
            GUILayout.Label("プレイヤー情報");

            GUILayout.Label("送信:" + this.sendData_);
            GUILayout.Label("受信:" + this.resvData_);
            {
                // RoomData is enumerated member by member; send and receive times and counts are
                // added only for the member flagged IsSelf.
                Room room = pvpMatchingUtility_.Manager.State.Context.RoomData;
                foreach (var mem in room)
                {
                    var str = string.Empty;
                    str += mem.SlotId + ":userid: " + mem.UserId + " isOnline: " + (mem.IsOnline ? "OK" : "NG") + " : " + (mem.IsSelf ? "自分" : "他人");
                    if (mem.IsSelf)
                    {
                        str += " send:" + mem.LastSendTime + " ct:" + mem.SendCount;
                        str += " recv:" + mem.LastRecvTime + " ct:" + mem.RecvCount;
                    }
                    GUILayout.Label(str);
                }
            }

            GUILayout.EndArea();
        }
    }
}
