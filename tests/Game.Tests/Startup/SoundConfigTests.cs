/*
 * Each test packs a sound_effect or music table into the file TableAccessor reads, clears the
 * cached accessor singleton so that PlayerConfigUnity.initialize reads the new file, and then
 * checks lookups or playback. The finally blocks clear those singletons again, and where the test
 * needs them they also unload the cached table, delete the file and tear down the sound player or
 * voice objects. This keeps the next test from reading this test's data.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using Xunit;

namespace Game.Tests.Startup
{
    // The sound settings that GameInitializer gives PlayerConfigUnity, read from the master data.
    [Collection("EngineLoop")]
    public class SoundConfigTests
    {
        static void writeTable(string tableName, Dictionary<string, Dictionary<string, object>> rows)
        {
            // The outer keys and the column names are boxed to object because the packer takes a
            // Dictionary<object, object>. Column names are passed through StrId.cnv before they
            // are packed.
            var table = rows.ToDictionary(r => (object)r.Key,
                r => (object)r.Value.ToDictionary(c => (object)StrId.cnv(c.Key), c => c.Value));
            var bytes = new JsonTablePacker().Pack(new Dictionary<object, object> { { tableName, table } });
            // This overwrites any file an earlier test left at that path, so whatever reads the
            // table next gets these rows.
            File.WriteAllBytes(TableAccessor.getFilePath(tableName + ".json"), bytes);
        }

        /// <summary>
        /// Loop is always false and delaySec always 0.1 here; a caller wanting a looping row sets
        /// loop on the returned dictionary afterwards.
        /// </summary>
        static Dictionary<string, object> row(string key, string fileName, double volume, int lowCent, int highCent, int stepCent)
        {
            return new Dictionary<string, object> { { "key", key }, { "fileName", fileName }, { "volume", volume }, { "loop", false },
                { "lowCent", lowCent }, { "highCent", highCent }, { "stepCent", stepCent }, { "delaySec", 0.1 } };
        }

        [Fact]
        public void SoundEffectsAreReadInOrderUntilTheTableEnds()
        {
            // CorePlayerUnity's SE table reads "0", "1", … and stops at the first id with no row.
            writeTable("sound_effect", new Dictionary<string, Dictionary<string, object>>
            {
                { "0", row("button_ok", "se/ok", 0.8, -100, 100, 50) },
                { "1", row("", "se/ok_2", 1, 0, 0, 1) },
            });
            // Clearing before initialize makes the accessor read the file just written instead of
            // a table held from an earlier test.
            Singleton<Sound_EffectTableAccessor>.clear();
            Sound.PlayerConfigUnity.initialize(new Config.SoundConfigsParametersUnity());
            try
            {
                var first = Sound.PlayerConfigUnity.getSoundInfo("0");
                Assert.Equal("button_ok", first.Key);
                Assert.Equal("se/ok", first.FileName);
                // Volume is packed as a double and read back as a float, so 0.8 is compared to
                // three decimal places.
                Assert.Equal(0.8f, first.Volume, 3);
                Assert.Equal(-100, first.LowCent);
                Assert.Equal(100, first.HighCent);
                Assert.Equal(50, first.StepCent);
                // Row "1" has an empty key and is still read, giving string.Empty rather than
                // null.
                Assert.Equal(string.Empty, Sound.PlayerConfigUnity.getSoundInfo("1").Key);
                // No row "2" exists, so the lookup gives null.
                Assert.Null(Sound.PlayerConfigUnity.getSoundInfo("2"));
            }
            finally
            {
                Singleton<Sound_EffectTableAccessor>.clear();
            }
        }

        [Fact]
        public void ALoopingSoundEffectPlaysOnUntilItIsStopped()
        {
            // A plain effect ends after its length (the stand-in's clips are empty: after its 0.1 s delay); one whose row
            // loops plays on until it is stopped. Each clip is in a bundle of its own among the app's files.
            var loop = row("charge_loop", "se_charge_loop", 1, 0, 0, 1);
            loop["loop"] = true;
            writeTable("sound_effect", new Dictionary<string, Dictionary<string, object>>
            {
                { "0", row("button_ok", "se_ok", 1, 0, 0, 1) },
                { "1", loop },
            });
            // Both the table cache and the accessor are dropped, or the player would still see the
            // rows written by the earlier test.
            TableAccessor.Instance.unload("sound_effect.json");
            Singleton<Sound_EffectTableAccessor>.clear();
            UnityEngine.EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            Host.StartPrefab.WriteBuiltIn();
            // Each clip named by the rows needs a bundle among the app's files before the player
            // can load it.
            Host.HomePrefab.AppBundles("se_ok", "se_charge_loop");
            Sound.PlayerConfigUnity.initialize(new Config.SoundConfigsParametersUnity());
            Sound.Player.setup(null);
            try
            {
                UnityEngine.EngineLoop.Frame();
                int once = Sound.Player.playSE("button_ok"), looping = Sound.Player.playSE("charge_loop");
                Assert.True(Sound.Player.isSEPlaying(once));
                Assert.True(Sound.Player.isSEPlaying(looping));
                // Sixty frames at 1/30 s a frame is two seconds, far past the plain effect's 0.1 s
                // delay, so only the looping one should still be playing.
                for (int i = 0; i < 60; i++) UnityEngine.EngineLoop.Frame();
                Assert.False(Sound.Player.isSEPlaying(once));
                Assert.True(Sound.Player.isSEPlaying(looping));
                Sound.Player.stopSE(looping);
                Assert.False(Sound.Player.isSEPlaying(looping));
            }
            finally
            {
                UnityEngine.Object.Destroy(Configs.SoundCorePlayer.gameObject);
                // In Unity, Destroy takes effect at the end of a frame, so this frame removes the
                // player before the next test runs.
                UnityEngine.EngineLoop.Frame();
                File.Delete(TableAccessor.getFilePath("sound_effect.json"));
                TableAccessor.Instance.unload("sound_effect.json");
                Singleton<Sound_EffectTableAccessor>.clear();
            }
        }

        [Fact]
        public void AVoiceLoadEndsOnceItsCueSheetIsReady()
        {
            // The scenario's and the battle's voice loads wait for the load's end. The voice bundle is in the asset cache,
            // as the loader leaves a downloaded one.
            UnityEngine.EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            // The bundle is cached under the converted URL in group "", the key the voice player
            // looks up.
            var url = Configs.AssetPathConverter.convertAssetBundlePath("voice_t.acb", false);
            var file = Path.Combine(UnityEngine.Application.temporaryCachePath, "voice_t.acb.unity3d");
            File.WriteAllText(file, "UnityFS");
            var bundle = new IO.AssetBundleAccessor();
            bundle.setupAsync(UnityEngine.AssetBundle.LoadFromFile(file), false, true).Subscribe();
            // The bundle is cached under the same group and converted URL that the voice load uses
            // to look it up.
            ServiceLocator<IO.AssetCache>.Instance.load("", url, bundle);
            var voice = new UnityEngine.GameObject("voice").AddComponent<Sound.AliceVoicePlayer>();
            try
            {
                var ended = false;
                voice.loadVoiceAsset("voice_t", "voice_t", "voice_t").Subscribe(_ => { }, () => ended = true);
                // The loop stops once the load completes, or after ten frames if it never does.
                for (int i = 0; i < 10 && !ended; i++) UnityEngine.EngineLoop.Frame();
                Assert.True(ended);
                Assert.True(voice.isLoadedVoiceAsset("voice_t"));
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(voice.gameObject);
                ServiceLocator<IO.AssetCache>.Instance.unload("", url);
                // As AssetCacheTests shows, a released bundle leaves the cache only after the
                // flush.
                ServiceLocator<IO.AssetCache>.Instance.unloadFlushForce();
                File.Delete(file);
            }
        }

        [Fact]
        public void UnknownMusicGivesAnEmptyFileName()
        {
            // The BGM players skip a music id whose file name is empty.
            writeTable("music", new Dictionary<string, Dictionary<string, object>>
            {
                { "bgm_title", new Dictionary<string, object> { { "id", "bgm_title" }, { "fileName", "bgm/title" }, { "volume", 0.5 } } },
            });
            // Clearing the music accessor makes it read the table just written.
            Singleton<MusicTableAccessor>.clear();
            Sound.PlayerConfigUnity.initialize(new Config.SoundConfigsParametersUnity());
            try
            {
                Assert.Equal("bgm/title", Sound.PlayerConfigUnity.getMusicInfo("bgm_title").FileName);
                Assert.Equal(0.5f, Sound.PlayerConfigUnity.getMusicInfo("bgm_title").Volume, 3);
                // An unknown music id gives an entry with an empty file name instead of null,
                // unlike an unknown effect id.
                Assert.Equal(string.Empty, Sound.PlayerConfigUnity.getMusicInfo("bgm_none").FileName);
            }
            finally
            {
                Singleton<MusicTableAccessor>.clear();
            }
        }
    }
}
