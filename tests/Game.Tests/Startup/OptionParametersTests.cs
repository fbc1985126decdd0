using UnityEngine;
using Xunit;

namespace Game.Tests.Startup
{
    // The options live in PlayerPrefs: what a page sets is what Title reads by key and what the next start loads.
    [Collection("EngineLoop")]
    public class OptionParametersTests
    {
        [Fact]
        public void OptionsAreSavedReadBackAndResetToDefaults()
        {
            Singleton<Config.OptionParameters>.clear();
            Config.OptionParameters.deleteAll();
            var options = Config.OptionParameters.Instance;
            Assert.Equal(0, options.IsForce9x16Mode.Value);
            options.IsForce9x16Mode.Value = 2;
            options.BattleCameraSetting.Value = Config.OptionParameters.BattleCameraEnum.Far;
            options.IsShowRewardWin.Value = false;

            Assert.Equal(2, PlayerPrefs.GetInt(Config.OptionParameters.getKey("IsForce9x16Mode"), 0));
            Singleton<Config.OptionParameters>.clear();
            var next = Config.OptionParameters.Instance;
            Assert.Equal(2, next.IsForce9x16Mode.Value);
            Assert.Equal(Config.OptionParameters.BattleCameraEnum.Far, next.BattleCameraSetting.Value);
            Assert.False(next.IsShowRewardWin.Value);

            // Title's option reset: delete the stored values, then setup loads the defaults.
            Config.OptionParameters.deleteAll();
            next.setup();
            Assert.Equal(0, next.IsForce9x16Mode.Value);
            Assert.True(next.IsShowRewardWin.Value);
            Assert.False(PlayerPrefs.HasKey(Config.OptionParameters.getKey("IsForce9x16Mode")));
        }
    }
}
