/*
 * Checks start-up set-up. Config.ConfigsParameters takes its server host from the GAME_SERVER_URL
 * environment variable when it is constructed. Sound.Player stays valid from setup until its core
 * player's GameObject is destroyed.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests.Startup
{
    // GameInitializer's set-up: Configs with the game's parameters, then the sound player behind Sound.Player.
    [Collection("EngineLoop")]
    public class StartupChainTests
    {
        [Fact]
        public void TheServerListHostComesFromTheSettingAndDefaultsToThisMachine()
        {
            // The variable is read when ConfigsParameters is constructed, so set and unset are
            // built on either side of the change. It is cleared before unset so that later tests
            // see no value.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:1");
            var set = new Config.ConfigsParameters();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            var unset = new Config.ConfigsParameters();

            Assert.Equal("http://127.0.0.1:1", set.PubReceptionServerHost);
            Assert.Equal("http://127.0.0.1:1", set.DevReceptionServerHost);
            // When the variable is unset, the host defaults to this machine; the check leaves the
            // port open.
            Assert.StartsWith("http://127.0.0.1:", unset.PubReceptionServerHost);
            Configs.initialize(unset);
            Assert.True(Configs.IsInitialized);
        }

        [Fact]
        public void SoundPlayerIsValidFromSetupUntilItsPlayerIsDestroyed()
        {
            EngineLoop.Reset();
            // No sound effects in the master data: the player sets up with an empty effect table.
            System.IO.File.Delete(TableAccessor.getFilePath("sound_effect.json"));
            Singleton<Sound_EffectTableAccessor>.clear();
            Configs.initialize(new Config.ConfigsParameters());
            Sound.PlayerConfigUnity.initialize(new Config.SoundConfigsParametersUnity());
            var ready = false;
            // The ready callback has already run when setup returns, with no frame stepped.
            Sound.Player.setup(() => ready = true);
            Assert.True(ready);
            Assert.True(Sound.Player.IsValid);
            Assert.False(Sound.Player.IsBgmFading);

            UnityEngine.Object.Destroy(Configs.SoundCorePlayer.gameObject);
            // The destroy takes effect with this frame, after which IsValid is false.
            EngineLoop.Frame();
            Assert.False(Sound.Player.IsValid);
        }
    }
}
