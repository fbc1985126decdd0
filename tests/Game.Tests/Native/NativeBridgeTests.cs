/*
 * Exercises AppCoreInfo and its receiver objects with no device present. The preference test saves
 * values, drops the cached preferences by reflection so the next load reads the file again, and
 * checks that the file text lacks the plain value. The save-game receiver is driven by a
 * SendMessage and one EngineLoop frame. The pen-state receiver is reached through a registered
 * Android class that answers the support queries, and the static field the test changes is cleared
 * again in a finally block.
 */
using System.IO;
using System.Reflection;
using Almetix;
using UnityEngine;
using Xunit;

namespace Game.Tests.Native
{
    // The device bridges of 001_Care/src/Almetix and the AppCoreInfo* receivers, on a machine without the device.
    public class NativeBridgeTests
    {
        /// <summary>
        /// Nulls the private static preference_g so the next save or load starts from an empty
        /// cache. Called again after saving, so the values asserted next must come from the file
        /// and not from memory.
        /// </summary>
        static void forgetLoadedPreferences()
        {
            // A new process: the preferences are read again from cfg.dat.
            typeof(AppCoreInfo).GetField("preference_g", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void PreferencesSavedToTheFileAreReadBackEncrypted()
        {
            // Clearing first, then forgetting the cache, keeps values from earlier runs out, so
            // "missing" is really absent.
            AppCoreInfo.clearAllPrefs();
            forgetLoadedPreferences();

            Assert.True(AppCoreInfo.saveString("nickname", "alice"));
            Assert.True(AppCoreInfo.saveInteger("stage", 42));
            forgetLoadedPreferences();

            Assert.Equal("alice", AppCoreInfo.loadString("nickname"));
            Assert.Equal(42, AppCoreInfo.loadInteger("stage"));
            // A key that was never saved loads as string.Empty, not null.
            Assert.Equal(string.Empty, AppCoreInfo.loadString("missing"));

            // The path joins persistentDataPath, the bundle identifier and cfg.dat. The assertion
            // then requires that "alice" does not appear as plain text in the stored file.
            var file = Path.Combine(Application.persistentDataPath + "/" + AppCoreInfo.BundleIdentifier, "cfg.dat");
            var stored = File.ReadAllText(file);
            Assert.DoesNotContain("alice", stored);
        }

        [Fact]
        public void SaveGameReceiverHandsTheDeviceMessageToItsCallbackOnce()
        {
            // Reset ensures no receiver is left from earlier tests. While the one created here
            // lives, a second create returns null, as asserted next.
            EngineLoop.Reset();
            string got = null;
            var receiver = AppCoreInfoSaveGames.create(s => got = s);
            Assert.Null(AppCoreInfoSaveGames.create(s => { }));

            receiver.SendMessage("load", "slot-data");
            // One frame delivers "slot-data" to the callback and removes the receiver. After that,
            // Unity's overloaded == reports it null and create succeeds again.
            EngineLoop.Frame();

            Assert.Equal("slot-data", got);
            Assert.True(receiver == null);
            Assert.NotNull(AppCoreInfoSaveGames.create(s => { }));
        }

        [Fact]
        public void PenStateMessageIsStoredAsTheDeviceSendsIt()
        {
            EngineLoop.Reset();
            // isSPenSupported_g is cleared so support is queried anew from the class registered
            // next (isSupported true, isActive false). The finally block clears it again so later
            // tests query afresh.
            var supported = typeof(AppCoreInfo).GetField("isSPenSupported_g", BindingFlags.NonPublic | BindingFlags.Static);
            AndroidDevice.AddClass("net.inc.pyramid.appinfo.SPenSupport").SetMethod("isSupported", a => true).SetMethod("isActive", a => false);
            supported.SetValue(null, null);
            try
            {
                Assert.False(AppCoreInfoSPenSupport.IsPenActive);
                // The "resv" message with "true" turns IsPenActive true, even though the
                // registered isActive answers false.
                GameObject.Find("AppCoreInfoSPenSupport").SendMessage("resv", "true");
                Assert.True(AppCoreInfoSPenSupport.IsPenActive);
            }
            finally
            {
                supported.SetValue(null, null);
                EngineLoop.Reset();
            }
        }
    }
}
