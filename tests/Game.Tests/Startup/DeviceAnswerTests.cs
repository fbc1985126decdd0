using UnityEngine;
using Xunit;

namespace Game.Tests.Startup
{
    // The app's version comes from the Android package manager, as the host's device answers it.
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
    }
}
