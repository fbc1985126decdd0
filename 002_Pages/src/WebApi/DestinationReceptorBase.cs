/*
 * Keeps the list of server environments and chooses one to configure the client. A subclass fills
 * the list through setupEnvList from its getDestinationServerListCore, which runs through
 * RpcQueue's predicable. getDestinationServer loads the list first if needed. It then either
 * selects automatically and calls Configs.setup, or registers a debug OnGUI picker. The picker
 * configures the entry the user clicks, stores its ApiAddress in PlayerPrefs under LAST_SERVER_KEY
 * and runs the stored callback_.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace WebApi
{
public abstract class DestinationReceptorBase
{
    /// <summary>
    /// 前回選択したサーバのサーバの保存に使用するキー。
    /// </summary>
    public const string LAST_SERVER_KEY = "LAST_SERVER_KEY";

    /// <summary>
    /// サーバ一覧取得に、既に成功しているかどうか。
    /// AppInfoから。
    /// </summary>
    private bool isValidLastServer_;

    //多分取ってくるだけだから重要度低い＆キャッシュすることも多分ないのでmsgpack使わない
    public sealed class EnvsType
    {
        public string Name { get; private set; }
        public string AssetAddress { get; private set; }
        public string ApiAddress { get; private set; }
        public string BootMode { get; private set; }
        public string DBVersion { get; private set; }
        public string ApkAddress { get; private set; }
        public bool? IsSSLPinning { get; private set; }

        /// <summary>
        /// Null or empty strings become string.Empty, so findServer can Trim BootMode and the
        /// picker can read the ApiAddress Length without null checks. IsSSLPinning stays nullable.
        /// </summary>
        public EnvsType(string name, string assetAddress, string apiAddress, string apkAddress, string bootMode, string dbVersion, bool? sslPinning)
        {
            Name = string.IsNullOrEmpty(name) == false ? name : string.Empty;
            AssetAddress = string.IsNullOrEmpty(assetAddress) == false ? assetAddress : string.Empty;
            ApiAddress = string.IsNullOrEmpty(apiAddress) == false ? apiAddress : string.Empty;
            ApkAddress = string.IsNullOrEmpty(apkAddress) == false ? apkAddress : string.Empty;
            BootMode = string.IsNullOrEmpty(bootMode) == false ? bootMode : string.Empty;
            DBVersion = string.IsNullOrEmpty(dbVersion) == false ? dbVersion : string.Empty;
            IsSSLPinning = sslPinning;
        }
    }

    /// <summary>
    /// This stays null until setupEnvList runs. getDestinationServer checks for null, while
    /// getDestinationServerList checks the count, so a list that came back empty is fetched again.
    /// </summary>
    private List<EnvsType> envList_;

    public IList<EnvsType> EnvList
    {
        get { return envList_; }
    }

    public int EnvListCount
    {
        get { return envList_ == null ? 0 : envList_.Count; }
    }
   
    // 引数にDestinationReceptorを取らないのはpredicable経由でコールしてもらうため
    protected abstract void getDestinationServerListCore(Client client, Action callback);

    public void getDestinationServerList(Action callback)
    {
        // A list that is already loaded runs the callback synchronously.
        if (0 < EnvListCount)
        {
            callback();
            return;
        }

        // The callback goes to the subclass core, which decides when it runs, and the sender is
        // cast to Client.
        ServiceLocator<RpcQueue>.Instance.predicable((sender) =>
        {
            getDestinationServerListCore((Client) sender, callback);
        });
    }

    public void getDestinationServer(Action callback, bool isAuto = true)
    {
        if (envList_ == null)
        {
            // When the list is null, the code fetches it first and selects afterwards. If the
            // fetched list is empty, auto mode leaves Configs unchanged but still runs the
            // callback.
            getDestinationServerList(() => onSelection(callback, isAuto));
            return;
        }

        onSelection(callback, isAuto);
    }

    private Vector2 guiScrollPosition_ = Vector2.zero;

    /// <summary>
    /// This returns false while the list is null or when no button was pressed in this OnGUI pass,
    /// and true once an entry is chosen.
    /// </summary>
    public bool onDebugGUI()
    {
        if (envList_ == null)
        {
            return false;
        }

        var selectIdx = -1;

        guiScrollPosition_ = GUILayout.BeginScrollView(guiScrollPosition_);
        for (int i = 0; i < envList_.Count; i++)
        {
            var env = envList_[i];

            var name = env.Name;
            var url = env.ApiAddress;
            // An ApiAddress of 30 characters or more is cut to its first 30 characters followed by
            // "..".
            var shortUrl = url.Length >= 30 ? url.Substring(0, 30) + ".." : url;

            var label = "Server \n" + name + "\n" + shortUrl;
            if (i == 0 && isValidLastServer_)
            {
                label = "前回選択: \n" + name + "\n" + shortUrl;
            }

            // The entry whose ApiAddress matches the configured host gets a "> " prefix.
            if (url == Configs.WebApiHostName)
            {
                label = "> " + label;
            }

            if (GUILayout.Button(label, GUILayout.MinHeight(64)))
            {
                selectIdx = i;
            }
        }
        GUILayout.EndScrollView();

        // A selection applies that entry's configuration and persists its ApiAddress. The pending
        // callback runs once and is then cleared, so later clicks do not repeat it.
        if (0 <= selectIdx)
        {
            EnvsType last = envList_[selectIdx];
            Configs.setup(last.ApiAddress, last.AssetAddress, last.BootMode, last.DBVersion, last.ApkAddress, last.IsSSLPinning);
            PlayerPrefs.SetString(LAST_SERVER_KEY, last.ApiAddress);

            if (callback_ == null)
            {
            }
            else
            {
                callback_();
            }
            callback_ = null;

            return true;
        }

        return false;
    }

    protected void setupEnvList(IEnumerable<EnvsType> newEnvList)
    {
        // This replaces any earlier list with a new one that enumerates the input once.
        envList_ = new List<EnvsType>();
        foreach (var env in newEnvList)
        {
            envList_.Add(env);
        }
    }

    /// <summary>
    /// This draws the picker inside a fixed 200×420 area at (300, 30) and passes back onDebugGUI's
    /// result.
    /// </summary>
    private bool onDebugSelectedGUI()
    {
        Diagnostics.DefaultGUI.noticeUpdateVariableScreenByOnGUI();

        GUILayout.BeginArea(new Rect(300, 30, 200, 420));
        var isCloseGUI = onDebugGUI();
        GUILayout.EndArea();

        return isCloseGUI;
    }

    private Action callback_;

    /// <summary>
    /// In auto mode the callback runs synchronously. In manual mode it waits in callback_, and a
    /// second call before any selection replaces it.
    /// </summary>
    private void onSelection(Action callback, bool isAuto)
    {
        if (isAuto)
        {
            var last = getAutoSelectServert();
            if (last != null)
            {
                Configs.setup(last.ApiAddress, last.AssetAddress, last.BootMode, last.DBVersion, last.ApkAddress, last.IsSSLPinning);
            }

            callback();
        }
        else
        {
            callback_ = callback;
            UI.OnGUIProxy.regist(onDebugSelectedGUI, -1);
        }
    }

    /// <summary>
    /// With one entry, that entry is used. Otherwise the code looks for the entry whose BootMode
    /// matches AppInfo.DevType, and falls back to the first entry when none matches.
    /// </summary>
    private EnvsType getAutoSelectServert()
    {
        if (envList_ == null || envList_.Count == 0)
        {
            return null;
        }

        if (envList_.Count == 1)
        {            return envList_[0];
        }
        
        EnvsType selectedServer = findServer(AppInfo.DevType);
        if (selectedServer == null)
        {
            selectedServer = envList_[0];
        }
        
        return selectedServer;
    }

    private EnvsType findServer(AppInfo.DevelopmentType devType)
    {
        // If DevType is Debug, the key is "debug", so a BootMode of " Debug " matches after Trim
        // and ToLower. The first match in list order wins.
        var key = devType.ToString().ToLower();

        foreach (var env in envList_)
        {
            if (env.BootMode.Trim().ToLower() == key)
            {
                return env;
            }
        }

        return null;
    }
}

}
