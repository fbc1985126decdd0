// Stand-in for the in-app web view plugin (WebViewObjectEx): a plain web view that keeps its place and visibility and the
// last message the page sent (CallFromJS), and loads the URL it is given (its text kept and logged; nothing is shown).
using System;
using UnityEngine;

public class WebViewObjectEx : WebViewObjectExBase, IDisposable
{
    Action<string> callback_;

    public RectTransform Parent { get; private set; }
    public Rect Rect { get; private set; }
    public string Host { get; private set; }
    public string UserAgent { get; private set; }
    public string Url { get; private set; }
    public bool IsVisible { get; private set; }
    public bool IsDisposed { get; private set; }
    public string Message { get; private set; }
    public string Page { get; private set; }

    public static WebViewObjectEx create(Action<string> callback, RectTransform parent, Rect rect, string host, string userAgent, bool transparent)
    {
        return new WebViewObjectEx { callback_ = callback, Parent = parent, Rect = rect, Host = host, UserAgent = userAgent };
    }

    public void loadURL(string url)
    {
        Url = url;
        try
        {
            using (var client = new System.Net.WebClient()) Page = client.DownloadString(url);
        }
        catch (System.Net.WebException e)
        {
            Page = e.Message;
        }
        Debug.Log("web view " + url + ": " + Page);
    }

    public void setVisibility(bool visible) { IsVisible = visible; }

    // A message from the page's script.
    public void CallFromJS(string message)
    {
        Message = message;
        if (callback_ != null) callback_(message);
    }

    public void Dispose()
    {
        IsDisposed = true;
        IsVisible = false;
    }
}
