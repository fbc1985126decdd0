using System;
using UnityEngine;
using Xunit;

namespace Game.Tests.Startup
{
    // The app's version comes from the Android package manager, and the safe area from the device's information class, as
    // the host's device answers them.
    [Collection("EngineLoop")]
    public class DeviceAnswerTests
    {
        // The device's package manager answers this app's package with the version.
        internal static void giveAppVersion(string version)
        {
            var info = AndroidDevice.NewObject("android.content.pm.PackageInfo").SetField("versionName", version);
            var pm = AndroidDevice.NewObject("android.content.pm.PackageManager").SetMethod("getPackageInfo", a => (string)a[0] == "app.id" ? info : null);
            var context = AndroidDevice.NewObject("android.content.Context").SetMethod("getPackageManager", a => pm).SetMethod("getPackageName", a => "app.id");
            AndroidDevice.AddClass("com.unity3d.player.UnityPlayer")
                .SetField("currentActivity", AndroidDevice.NewObject("android.app.Activity").SetMethod("getApplicationContext", a => context));
        }

        [Fact]
        public void AppVersionIsThePackageManagersAnswer()
        {
            try
            {
                giveAppVersion("2.3.4");
                Assert.Equal("2.3.4", Almetix.AppCoreInfo.getAppVersion());
            }
            finally
            {
                AndroidDevice.Clear();
            }
            Assert.Throws<AndroidJavaException>(() => Almetix.AppCoreInfo.getAppVersion());
        }

        // The insets set on the host's device (left, top, right, bottom) give the safe area, which a safe-area rect follows.
        [Fact]
        public void TheSafeAreaRectFollowsTheDevicesInsets()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("SAFE_AREA_INSETS", "80,0,80,40");
            try
            {
                Host.DevicePrefab.SafeArea();
                SafeAreaPlugin.reset();
                Assert.Equal(new Rect(80f, 40f, 1760f, 1040f), SafeAreaPlugin.getRect());
                var rect = new GameObject("safeAreaRect_").AddComponent<RectTransform>();
                rect.gameObject.AddComponent<Core.SafeArea.AutoSafeAreaRectTransform>();
                EngineLoop.Frame();
                Assert.Equal(new Vector2(80f / 1920f, 40f / 1080f), rect.anchorMin);
                Assert.Equal(new Vector2(1840f / 1920f, 1f), rect.anchorMax);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SAFE_AREA_INSETS", null);
                AndroidDevice.Clear();
                SafeAreaPlugin.reset();
                EngineLoop.Reset();
            }
        }
    }
}
