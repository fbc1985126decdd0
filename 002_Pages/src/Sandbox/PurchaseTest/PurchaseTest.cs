/*
 * Runs an in-app purchase test through PurchaseUtility.Instance, with an IMGUI panel that depends
 * on isLogin_. When logged out it shows only a login button. When logged in it shows state labels
 * and buttons to purchase, log out and restore. A purchase passes onPurchase as the result
 * callback and gamePurchase as a coroutine-style step that waits on an alert before reporting
 * success. OnDestroy logs out if a login is still active.
 */
using SocialService;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sandbox.PurchaseTest
{
    /// <summary>
    /// 購入テスト.
    /// </summary>
    public class PurchaseTest : MonoBehaviour
    {
        private const string PRODUCT_ID1 = "REMOVED_PRODUCT_ID";
        private const string PRODUCT_ID2 = "REMOVED_PRODUCT_ID";

        private bool isLogin_ = false;

        private void OnDestroy()
        {
            if (isLogin_)
            {
                PurchaseUtility.Instance.logout();
            }
        }

        void OnGUI()
        {
            Diagnostics.DefaultGUI.noticeUpdateVariableScreenByOnGUI();
            
            if (!isLogin_)
            {
                loginGui();
            }
            else
            {
                float btnHeight = 100.0f;

                GUILayout.BeginArea(new Rect(32, 32, 256, 512));

                GUILayout.Label(string.Format("IsRunning: {0}", PurchaseUtility.Instance.IsRunning.ToString()));
                GUILayout.Label(string.Format("RestoreState: {0}", PurchaseUtility.Instance.RestoreState.ToString()));
                GUILayout.Label(string.Format("ErrorState: {0}", PurchaseUtility.Instance.ErrorState.ToString()));

                if (GUILayout.Button("購入", GUILayout.MinHeight(btnHeight)))
                {
                    // The lambda builds a fresh gamePurchase iterator for whatever receipt
                    // PurchaseUtility passes in.
                    PurchaseUtility.Instance.purchase(PRODUCT_ID1, onPurchase, r => gamePurchase(r));
                }

                if (GUILayout.Button("ログアウト", GUILayout.MinHeight(btnHeight)))
                {
                    PurchaseUtility.Instance.logout();
                    // Cleared at once here, whereas login sets the flag only after its alert is
                    // dismissed.
                    isLogin_ = false;
                }

                if (GUILayout.Button("リストア", GUILayout.MinHeight(btnHeight)))
                {
                    PurchaseUtility.Instance.restore(onRestore);
                }

                GUILayout.EndArea();
            }
        }

        void loginGui()
        {
            float btnHeight = 100.0f;
            GUILayout.BeginArea(new Rect(32, 32, 256, 512));

            if (GUILayout.Button("ログイン", GUILayout.MinHeight(btnHeight)))
            {
                PurchaseUtility.Instance.login(new string[] { PRODUCT_ID1, PRODUCT_ID2 }, onLogin);
            }

            GUILayout.EndArea();
        }
        
        void onLogin(bool r)
        {
            if (r)
            {
                AppInfo.alart(string.Empty, "ログイン成功", "ok", () =>
                {
                    // isLogin_ changes only when the alert's ok is pressed, so the panel switches
                    // after the user acknowledges the result, on success and failure alike.
                    isLogin_ = r;
                });
            }
            else
            {
                AppInfo.alart(string.Empty, "ログイン失敗", "ok", () =>
                {
                    isLogin_ = r;
                });
            }
        }

        void onPurchase(bool r, SocialService.PurchaseUtility.Receipt rec)
        {
            // ここに処理きても！！
            if (r)
            {
                // getErrorStateString appends a hint when ErrorState reports an uncertain purchase
                // or completion.
                AppInfo.alart(string.Empty, "購入成功 " + getErrorStateString(), "ok");
            }
            else
            {
                AppInfo.alart(string.Empty, "購入失敗 " + getErrorStateString(), "ok");
            }

            if (r && rec != null)
            {
                // ゲーム側の処理成功した
            }
        }
        
        void onRestore(bool r)
        {
            if (r)
            {
                AppInfo.alart(string.Empty, "リストア成功 " + getErrorStateString(), "ok");
            }
            else
            {
                AppInfo.alart(string.Empty, "リストア失敗 " + getErrorStateString(), "ok");
            }
        }

        /// <summary>
        /// While the alert is open, each step yields a default pair (Key false, Value null). The
        /// alert callback sets the captured r, which ends the loop so a single (true, null) pair
        /// follows.
        /// </summary>
        IEnumerator<KeyValuePair<bool, object>> gamePurchase(PurchaseUtility.Receipt rec)
        {
            bool r = false;
            // ゲーム側の処理中のWindow等をだす
            AppInfo.alart(string.Empty, "ゲーム側の処理中等...", "ok", () =>
            {
                r = true;
            });

            while (!r)
            {
                yield return default(KeyValuePair<bool, object>);
            }

            // ゲーム側の処理が終わったということで正常終了
            yield return new KeyValuePair<bool, object>(true, null);
        }

        string getErrorStateString()
        {
            // Only two ErrorStatus values produce text; any other state returns an empty string,
            // so the alert shows just the base message.
            switch (PurchaseUtility.Instance.ErrorState)
            {
                case SocialService.PurchaseUtility.ErrorStatus.PurchasingUnknown:
                    return "購入したかも?";
                case SocialService.PurchaseUtility.ErrorStatus.CompleteUnknown:
                    return "完了できてないかも?";
            }

            return string.Empty;
        }
    }
}
