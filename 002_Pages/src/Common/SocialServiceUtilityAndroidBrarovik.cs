/*
 * Android implementation of the social service utility: sign-in, sign-out and achievements go
 * through NetworkNative's Google Play Games calls, and cloud saves go through AppCoreInfo with a
 * snapshots client fetched from the current Unity activity over JNI. Three pieces of state shape
 * every call: isLogin_, isCloudSaveAvailable_, and a running flag read both as isRunning_ and as
 * IsRunning. Save and load require a completed login with cloud save available, and refuse to
 * start while another operation is marked running. Most results arrive through callbacks; a true
 * return only means the request was started.
 */
using System;
using Gen = WebApi.Decoder.Api;
using UniRx;
using UnityEngine;
using Almetix;

namespace Common
{
    /// <summary>
    /// ソーシャルが使っているクラス
    /// </summary>
    public class SocialServiceUtilityAndroidBrarovik : SocialService.SocialServiceUtility
    {
        /// <summary>
        /// 作成して呼んでくれる？
        /// Androidじゃないと絶対に呼ばないで
        /// </summary>
        public SocialServiceUtilityAndroidBrarovik()
        {
            clear();
        }

        /// <summary>
        /// セーブデータのキーを取得する
        /// </summary>
        private static string getKey()
        {
            // The save slot name is the bundle identifier with ".s1" appended; for a bundle "a.b"
            // the key is "a.b.s1".
            return Configs.BundleIdentifier + ".s1";
        }

        /// <summary>
        /// クライアントを取得する
        /// </summary>
        private static AndroidJavaObject getApiClient()
        {
            // Returns null when the UnityPlayer class or its current activity is unavailable. The
            // class and activity wrappers are disposed on leaving the using blocks, but the
            // returned client is outside them and stays usable.
            AndroidJavaObject ret = null;
            using (var activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var activity = activityClass != null ?
                    activityClass.GetStatic<AndroidJavaObject>("currentActivity") : null)
                {
                    ret = activity != null ?
                        activity.Call<AndroidJavaObject>("getSnapshotsClient") : null;
                }
            }
            return ret;
        }

        /// <summary>
        /// ログイン
        /// </summary>
        public override bool login(Action<bool> callback)
        {
            // A sign-in already in progress rejects a second request with false rather than
            // starting another.
            if (isRunning_)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return false;
            }
            // Already signed in: flags are set and the callback fires synchronously, with no
            // native sign-in.
            if (NetworkNative.GoGooglePlayGamesIsSignedIn())
            {
                isLogin_ = true;
                isCloudSaveAvailable_ = true;
                if (callback != null)
                {
                    callback(true);
                }
                return true;
            }
            try
            {
                isRunning_ = true;
                // Flags are updated only when the native callback reports; true here only means
                // the request was sent.
                NetworkNative.GoGooglePlayGamesSignIn((r) =>
                    {
                        isLogin_ = r;
                        isRunning_ = false;
                        isCloudSaveAvailable_ = r;
                        if (callback != null)
                        {
                            callback(isLogin_);
                        }
                    }
                );
                return true;
            }
            catch (Exception e)
            {
                // Clears the running flag so later calls are not blocked; the callback is not
                // invoked in this path, and false is returned.
                isRunning_ = false;
            }
            return false;
        }

        /// <summary>
        /// セーブロードのためにログインを行う
        /// </summary>
        public override bool loginSaveLoad(Action<bool> callback)
        {
            // NOTE: ログインという一連の作業なので、特定の処理の中で呼ばれても分けて呼ぶことにします。
            return login(callback);
        }

        /// <summary>
        /// ログアウト
        /// </summary>
        public override void logout()
        {
            // Not signed in natively: local flags are cleared at once and no sign-out call is
            // made.
            if (!NetworkNative.GoGooglePlayGamesIsSignedIn())
            {
                isCloudSaveAvailable_ = false;
                isLogin_ = false;
                return;
            }
            if (IsRunning)
            {
                return;
            }
            IsRunning = true;
            try
            {
                // Flags are cleared only when the sign-out callback arrives, whatever its result.
                NetworkNative.GoGooglePlayGamesSignOut((r) =>
                    {
                        IsRunning = false;
                        isLogin_ = false;
                        isCloudSaveAvailable_ = false;
                    }
                );
            }
            catch (Exception e)
            {
                isRunning_ = false;
            }
        }

        /// <summary>
        /// セーブを実行する
        /// </summary>
        public override bool save(string data, Action<bool> callback)
        {
            // Saving needs a login, cloud save available and no operation running; otherwise the
            // callback gets false immediately.
            if (!isLogin_ || IsRunning || !isCloudSaveAvailable_)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return false;
            }
            var apiClient = getApiClient();
            if (apiClient == null)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return false;
            }
            IsRunning = true;
            // The connect call is made before the save starts; data is encrypted before upload,
            // and success means the reply string is exactly "ok".
            NetworkNative.GoGoolgePlayGamesConnect();
            AppCoreInfo.saveSaveGame(apiClient, getKey(), AppInfo.encryptString(data), (i) =>
                {
                    IsRunning = false;
                    if (callback != null)
                    {
                        callback(i == "ok");
                    }
                }
            );
            return true;
        }

        /// <summary>
        /// ロードを実行する
        /// </summary>
        public override bool load(Action<bool, string> callback)
        {
            if (!isLogin_ || IsRunning || !isCloudSaveAvailable_)
            {
                if (callback != null)
                {
                    callback(false, null);
                }
                return false;
            }
            var apiClient = getApiClient();
            if (apiClient == null)
            {
                if (callback != null)
                {
                    callback(false, null);
                }
                return false;
            }
            IsRunning = true;
            AppCoreInfo.loadSaveGame(apiClient, getKey(), (i) =>
                {
                    IsRunning = false;
                    // The loaded string is decrypted first, and success means the decrypted result
                    // is non-null.
                    string response = AppInfo.decryptString(i);
                    if (callback != null)
                    {
                        callback(response != null, response);
                    }
                }
            );
            return true;
        }

        /// <summary>
        /// アチーブメントをアンロックする
        /// </summary>
        public override bool updateAchievement(string id, double ratio, Action<bool> callback)
        {
            // Not logged in, or busy, means no unlock and a false return.
            if (!isLogin_ || isRunning_)
            {
                return false;
            }
            NetworkNative.unlockAchievement(id);
            if (callback != null)
            {
                // With a callback, the utility stays busy until the callback fires one frame
                // later, so another unlock in the same frame returns false.
                isRunning_ = true;
                Observable.ReturnUnit().DelayFrame(1)
                    .Subscribe(
                        _ => callback(true),
                        () => isRunning_ = false);
            }
            else
            {
                isRunning_ = false;
            }
            return true;
        }

        /// <summary>
        /// アチーブメント一覧の表示を行う
        /// </summary>
        public override void showAchievements()
        {
            // Silently does nothing when not logged in or busy.
            if (!isLogin_ || isRunning_)
            {
                return;
            }
            NetworkNative.showAchievementsList();
        }
    }
}
