/*
 * Fills the system_message, chara_base and arbeit_combo tables with two combos, wires a Root view
 * to an Elem prefab and a Counter through their private fields, and feeds it a team of chara
 * hashes on each update. With ch_a and ch_b in the team, both combos show on separate rows and the
 * counter reads 2. After ch_b leaves, further updates fade the pair out, leaving only the solo
 * line at y 0 and a count of 1. The view resolves each chara hash to an actress id through
 * chara_base and checks those ids against each combo's list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Common.Arbeit.Window.SubPages.TaskList.TaskHolder.ComboView;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Common
{
    // Common.Arbeit ... ComboView.Root: the combos the selected task's team holds, one line each, with their count;
    // a combo the team no longer holds fades out and its line is pooled again.
    [Collection("Engine")]
    public class ArbeitComboViewTests : TablesTest
    {
        /// <summary>
        /// Builds one arbeit_combo row under fixed numeric field keys: the name is a system_message
        /// key, and the actress ids and the lower limit are stored as long values. Pair lists
        /// actresses 1 and 2 with 2, and solo lists actress 1 with 1.
        /// </summary>
        static Dictionary<object, object> combo(string name, uint[] actressIds, int lowerLimit)
        {
            return new Dictionary<object, object> {
                { 1579384326u, name },
                { 3283867615u, actressIds.Select(i => (object)(long)i).ToList() },
                { 3672932236u, (long)lowerLimit },
            };
        }

        public ArbeitComboViewTests()
        {
            EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            table("system_message", new Dictionary<object, object> {
                { "CMB_PAIR", new Dictionary<object, object> { { 2395922670u, "Pair" } } },
                { "CMB_SOLO", new Dictionary<object, object> { { 2395922670u, "Solo" } } },
            });
            // ch_a maps to actress 1 and ch_b to actress 2. The team is given as "ch_a".cnv()
            // hashes, so the view must go from chara to actress before matching combos.
            table("chara_base", new Dictionary<object, object> {
                { "ch_a", new Dictionary<object, object> { { "actressId".cnv(), (long)1 } } },
                { "ch_b", new Dictionary<object, object> { { "actressId".cnv(), (long)2 } } },
            });
            table("arbeit_combo", new Dictionary<object, object> {
                { "pair", combo("CMB_PAIR", new uint[] { 1, 2 }, 2) },
                { "solo", combo("CMB_SOLO", new uint[] { 1 }, 1) },
            });
            // The accessors read the tables registered above.
            reads<MessageTableAccessor>();
            reads<Chara_BaseTableAccessor>();
            reads<Arbeit_ComboTableAccessor>();
        }



        static GameObject ui(string name)
        {
            // Each object gets a RectTransform, which rectTransform and anchoredPosition in the
            // asserts need.
            return new GameObject(name, typeof(RectTransform));
        }

        [Fact]
        public void TheViewShowsTheTeamsCombosAndFadesOutALostOne()
        {
            var elemPrefab = ui("combo").AddComponent<Elem>();
            var name = ui("name");
            name.transform.SetParent(elemPrefab.transform, false);
            set(elemPrefab, "nameLbl_", name.AddComponent<global::UI.UITextEx>());
            set(elemPrefab, "canvas_", elemPrefab.gameObject.AddComponent<CanvasGroup>());
            var counter = ui("count").AddComponent<Counter>();
            set(counter, "countLbl_", counter.gameObject.AddComponent<global::UI.UITextEx>());
            var root = ui("view").AddComponent<Root>();
            set(root, "elemPrefab_", elemPrefab);
            set(root, "comboCount_", counter);

            uint a = "ch_a".cnv(), b = "ch_b".cnv();
            // A three-slot team with a 0 in the middle slot. Both combos need only actress 1 or
            // actresses 1 and 2, so both should hold.
            root.reset(null, new[] { a, 0u, b });
            // Ten updates of 0.05 s, half a second in all, give the lines time to settle before
            // the checks.
            for (var i = 0; i < 10; i++) root.update(0.05f, new[] { a, 0u, b });

            var shown = root.GetComponentsInChildren<Elem>(true).Where(e => e.IsLiving).ToArray();
            Assert.Equal(new[] { "Pair", "Solo" }, shown.Select(e => e.GetComponentInChildren<global::UI.UITextEx>(true).text).OrderBy(n => n));
            // Two different y positions show that the two combos sit on separate rows.
            Assert.Equal(2, shown.Select(e => e.rectTransform.anchoredPosition.y).Distinct().Count());
            Assert.Equal("2", counter.GetComponent<global::UI.UITextEx>().text);

            // b leaves the team: the pair fades out over a few updates, then its line is free.
            root.update(0.05f, new[] { a, 0u, 0u });
            // After one update without ch_b, the pair is still counted as living, since its
            // fade-out lasts longer than one update.
            Assert.Equal(2, root.GetComponentsInChildren<Elem>(true).Count(e => e.IsLiving));
            // Another half second lets the fade finish, after which the pair's line is no longer
            // living.
            for (var i = 0; i < 10; i++) root.update(0.05f, new[] { a, 0u, 0u });
            var left = root.GetComponentsInChildren<Elem>(true).Where(e => e.IsLiving).ToArray();
            Assert.Single(left);
            Assert.Equal(solo(), left[0].ComboId);
            // The remaining solo line moves up to the first row at y 0.
            Assert.Equal(0f, left[0].rectTransform.anchoredPosition.y);
            Assert.Equal("1", counter.GetComponent<global::UI.UITextEx>().text);
        }

        /// <summary>
        /// ComboId holds the hash of the row key, so solo finds the hash whose key is "solo" by
        /// searching the accessor's HashKeys.
        /// </summary>
        static uint solo()
        {
            return Singleton<Arbeit_ComboTableAccessor>.Instance.HashKeys.First(h => Singleton<Arbeit_ComboTableAccessor>.Instance.getKeyFromHash(h) == "solo");
        }
    }
}
