/*
 * Checks that UIResistIconCtrl.set(index, gain) gives the icon at that index the weak sprite for a
 * positive gain, the strong one for a negative gain and the normal one for zero. It also checks
 * that an index past the icon array is ignored and that clear hides every icon. The private fields
 * are wired through Wiring.set, and the same three sprites are shared by both icons.
 */
using BattleUI;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Battle
{
    // The resist icons: the damage gain of an attack against the target's resist
    // (UnitBattleParam.calcAttackAvailability) picks weak, normal or strong.
    [Collection("Engine")]
    public class ResistIconTests
    {
        public ResistIconTests() { EngineLoop.Reset(); }

        /// <summary>
        /// The texture is null, but every call makes a new Sprite, so Assert.Same can tell weak,
        /// normal and strong apart.
        /// </summary>
        static Sprite sprite() => Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);

        [Fact]
        public void TheDamageGainPicksTheResistIcon()
        {
            Sprite weak = sprite(), normal = sprite(), strong = sprite();
            var icons = new UIResistIcon[2];
            var images = new global::UI.UIImageEx[2];
            for (int i = 0; i < icons.Length; i++)
            {
                var go = new GameObject("resist" + i);
                images[i] = go.AddComponent<global::UI.UIImageEx>();
                icons[i] = go.AddComponent<UIResistIcon>();
                set(icons[i], "img_", images[i]);
                set(icons[i], "weak_", weak);
                set(icons[i], "normal_", normal);
                set(icons[i], "strong_", strong);
            }
            // The controller holds its icons only through the icons_ array set just below, so the
            // number of icons is the length of that array, 2 here.
            var ctrl = new UIResistIconCtrl();
            set(ctrl, "icons_", icons);

            ctrl.set(0, 0.25f);     // 25% more damage than the attack's own value: a weakness
            Assert.Same(weak, images[0].sprite);
            ctrl.set(1, -0.3f);     // resisted
            Assert.Same(strong, images[1].sprite);
            // The same icon goes from weak to normal here, so a later set replaces an earlier one
            // rather than keeping it.
            ctrl.set(0, 0f);
            Assert.Same(normal, images[0].sprite);
            Assert.True(icons[0].gameObject.activeSelf);

            // Index 2 with two icons is out of range, and the test expects no exception from it.
            ctrl.set(2, 1f);        // past the icons: ignored
            ctrl.clear();
            Assert.False(icons[0].gameObject.activeSelf);
            Assert.False(icons[1].gameObject.activeSelf);
        }
    }
}
