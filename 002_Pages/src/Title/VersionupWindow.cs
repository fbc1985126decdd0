/*
 * Shows the version-up notice loaded from the resource path jp/title/VersionupWindow in one of
 * three modes: a forced update, a recommended update or a multi-device stop. All three public
 * create methods go through create. Its callback casts the created body to this class and calls
 * setup with the mode and the two callbacks. setup turns the messages and buttons on or off by
 * mode, and wires each button so the window closes first and its callback runs after.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Title
{
  /// <summary>
  /// バージョンアップの案内: 強制（ストアへのみ）、推奨（次へ進む / ストアへ）、複数端末での利用停止（閉じるのみ）.
  /// </summary>
  public sealed class VersionupWindow : ResourcesSimpleWindow.BodyBase
  {
    enum Mode
    {
      Force,
      Recommend,
      MultiDeviceForce,
    }

    public static void createForce(RectTransform parent, Action closeCallback)
    {
      // Force passes no next callback; the close callback runs after the store button, which is
      // the only button shown in this mode.
      create(parent, Mode.Force, null, closeCallback);
    }

    public static void createRecommend(RectTransform parent, Action nextCallback, Action storeCallback)
    {
      // The store callback is passed in as the close callback, so it runs after the store button
      // has opened the store.
      create(parent, Mode.Recommend, nextCallback, storeCallback);
    }

    public static void createMultiDeviceForce(RectTransform parent, Action closeCallback)
    {
      create(parent, Mode.MultiDeviceForce, null, closeCallback);
    }

    static void create(RectTransform parent, Mode mode, Action nextCallback, Action closeCallback)
    {
      ResourcesSimpleWindow.create(parent,
                                   "jp/title/VersionupWindow",
                                   Vector2.zero,
                                   null,
                                   false,
                                   false,
                                   (ret) => ((VersionupWindow)ret).setup(mode, nextCallback, closeCallback));
    }

    private void setup(Mode mode, Action nextCallback, Action closeCallback)
    {
      // Unassigned message objects are skipped by the null-conditional calls; the three buttons
      // are used without a check and must be assigned.
      forceMsg_?.SetActive(mode == Mode.Force);
      recommendMsg_?.SetActive(mode == Mode.Recommend);
      multiDeviceMsg_?.SetActive(mode == Mode.MultiDeviceForce);
      nextBtn_.gameObject.SetActive(mode == Mode.Recommend);
      storeBtn_.gameObject.SetActive(mode != Mode.MultiDeviceForce);
      closeBtn_.gameObject.SetActive(mode == Mode.MultiDeviceForce);

      // Listeners are added, not replaced, so calling setup twice on one window would run each
      // callback twice.
      nextBtn_.onClick.AddListener(() => onClose(nextCallback));
      storeBtn_.onClick.AddListener(() =>
      {
        AppInfo.openStoreApp(AppInfo.BundleIdentifier);
        onClose(closeCallback);
      });
      closeBtn_.onClick.AddListener(() => onClose(closeCallback));
    }

    void onClose(Action callback)
    {
      // The window is closed before the callback runs; a null callback is skipped.
      close(null, true);
      if(callback != null) {
        callback();
      }
    }

    [SerializeField]
    private GameObject forceMsg_ = null;
    [SerializeField]
    private GameObject recommendMsg_ = null;
    [SerializeField]
    private GameObject multiDeviceMsg_ = null;
    [SerializeField]
    private Button nextBtn_ = null;
    [SerializeField]
    private Button storeBtn_ = null;
    [SerializeField]
    private Button closeBtn_ = null;
  }
}
