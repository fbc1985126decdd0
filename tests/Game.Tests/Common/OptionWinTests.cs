using System.Collections.Generic;
using System.Linq;
using Common.OptionWin;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;
using Setting = Common.OptionWin.ScrollHolder.Setting;

namespace Game.Tests.Common
{
    // Common.OptionWin: a row of choice buttons over one option; the current choice is the button that
    // cannot be pressed, and pressing another sets the option (and so saves it).
    [Collection("EngineLoop")]
    public class OptionWinTests : System.IDisposable
    {
        // The options are saved: what a test sets is taken away again.
        public void Dispose()
        {
            Config.OptionParameters.deleteAll();
            Singleton<Config.OptionParameters>.clear();
        }

        static BattleUICustom row(int buttons)
        {
            var go = new GameObject("row", typeof(RectTransform));
            var r = go.AddComponent<BattleUICustom>();
            set(r, "button_", Enumerable.Range(0, buttons).Select(i => child<global::UI.UIButtonEx>(r, "b" + i)).ToArray());
            return r;
        }

        [Fact]
        public void PressingAChoiceSetsTheOptionAndMovesTheCurrentMark()
        {
            EngineLoop.Reset();
            Singleton<Config.OptionParameters>.clear();
            Config.OptionParameters.deleteAll();
            var camera = Config.OptionParameters.Instance.BattleCameraSetting;
            var info = new ScrollHolder.ElemInfo("camera", (int)camera.Value, v => camera.Value = (Config.OptionParameters.BattleCameraEnum)v,
                new Setting(0, "far"), new Setting(1, "middle"), new Setting(2, "near"));
            var r = row(4);
            r.setup(null, 0f);
            r.reset(null, info);
            var buttons = get<global::UI.UIButtonEx[]>(r, "button_");

            // Near is the default: its button is the one that cannot be pressed; the fourth has no choice.
            Assert.Equal(new[] { true, true, false }, buttons.Take(3).Select(b => b.interactable));
            Assert.False(buttons[3].gameObject.activeSelf);

            buttons[0].onClick.Invoke();
            Assert.Equal(Config.OptionParameters.BattleCameraEnum.Far, camera.Value);
            Assert.Equal(0, info.id);
            Assert.Equal(new[] { false, true, true }, buttons.Take(3).Select(b => b.interactable));
            Assert.Equal((int)Config.OptionParameters.BattleCameraEnum.Far, PlayerPrefs.GetInt(Config.OptionParameters.getKey("BattleCameraSetting"), -1));
        }

        [Fact]
        public void AValueNoChoiceHoldsStartsOnTheFirstChoice()
        {
            var applied = new List<int>();
            var info = new ScrollHolder.ElemInfo("mode", 7, applied.Add, new Setting(0, "a"), new Setting(1, "b"));
            Assert.Equal(0, info.id);
            int done = -1;
            info.onChange(1, r => done = r);
            Assert.Equal(new[] { 1 }, applied);
            Assert.Equal(1, done);
        }
    }
}
