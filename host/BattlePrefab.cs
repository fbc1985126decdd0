// The host's part for the battle's enemies: the prefab data the battle reads beyond a blank placeholder. An enemy's
// base (the unit and its controls on one object, where UnitBase and UnitManager find them), the story enemy's model, its
// logic (AI), and the common disappear action every battle loads (FightPrefab.cs gives its main action).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class BattlePrefab
    {
        /// <summary>The enemy's prefabs and data assets, as bundles by name.</summary>
        public static void Enemy()
        {
            // The enemy's base: its unit wired to the controls beside it (it wakes only when the enemy is let in, after its set-up),
            // its body (bullets touch its model's collider through it).
            var enemy = StoryPrefab.built("EnemyBase", typeof(UnitBase), typeof(EnemyBase), typeof(UnitLockCtrl), typeof(UnitSkillCtrl),
                typeof(UnitBadStatusCtrl), typeof(CollisionAttribute), typeof(Rigidbody));
            foreach (var f in new[] { "enemyBase_", "lockCtrl_", "skillCtrl_", "badStatusCtrl_" })
                HomePrefab.set(enemy.GetComponent<UnitBase>(), f, enemy.GetComponent(typeof(UnitBase).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).FieldType));
            // Shot down, it leaves at once (no blown flight: its defeat is reported, as the battle's end reads it, before the area's end).
            HomePrefab.set(enemy.GetComponent<EnemyBase>(), "destroySec_", 0f);
            AssetBundle.Provide(enemy.name, enemy);
            // Its model: its collider, and its body node, its target.
            var model = StoryPrefab.built(GameServer.Tables.Enemy, typeof(SphereCollider));
            new GameObject(GameServer.Tables.TargetNode).transform.SetParent(model.transform, false);
            AssetBundle.Provide(model.name, model);
            // The enemies' default formation: one place, at its origin.
            var form = StoryPrefab.built("form_enemy_default", typeof(SplineWalker));
            new GameObject("0").transform.SetParent(form.transform, false);
            AssetBundle.Provide(form.name, form);
            AssetBundle.Provide("act_cmn_disappear", named(UnitActionData.create(orders: new UnitActionOrder[0]), "act_cmn_disappear"));
            // Its logic: one section, whose one pattern runs the main action, over again.
            var pattern = new LogicActionPattern();
            HomePrefab.set(pattern, "actions_", new System.Collections.Generic.List<LogicActionPattern.ActionParam> { new LogicActionPattern.ActionParam { Action = GameServer.Tables.EnemyAction } });
            var section = new LogicSection();
            HomePrefab.set(section, "patterns_", new System.Collections.Generic.List<LogicActionPattern> { pattern });
            var logic = named(ScriptableObject.CreateInstance<LogicPerson>(), GameServer.Tables.EnemyLogic);
            HomePrefab.set(logic, "sections_", new System.Collections.Generic.List<LogicSection> { section });
            AssetBundle.Provide(logic.name, logic);
        }

        /// <summary>
        /// The battle's screens (its effects, BattleFxBase, each of its type): the area result, the pause window, and the
        /// effects' controller (BattleTitleProduction) with the retire and retry telops, each ending with its animation.
        /// </summary>
        public static void Screens()
        {
            screen<BattleUI.Fx.AreaResult.FxAreaResult>("BattleAreaResult", BattleUI.Fx.BattleFxCtrl.FxType.AreaResult);
            screen<BattleUI.Fx.Pause.BattlePause>("BattlePause", BattleUI.Fx.BattleFxCtrl.FxType.Pause);
            var ctrl = ((RectTransform)Resources.Load("scenes/BattleTitleProduction", typeof(RectTransform))).gameObject;
            var telops = new[] { BattleUI.Fx.BattleFxCtrl.FxType.Retire, BattleUI.Fx.BattleFxCtrl.FxType.Retry }.Select(t =>
            {
                var telop = StoryPrefab.built("telop" + t, typeof(RectTransform), typeof(Animator), typeof(BattleUI.Fx.BattleTelop)).GetComponent<BattleUI.Fx.BattleTelop>();
                HomePrefab.set(telop, "type_", t);
                return (BattleUI.Fx.BattleFxBase)telop;
            }).ToArray();
            HomePrefab.set(ctrl.GetComponent<BattleUI.Fx.BattleFxCtrl>(), "prefabs_", telops);
            AssetBundle.Provide("BattleTitleProduction", ctrl);
            // The options window the pause window opens (a bundle the app holds): its list, 800 wide and 1000 high, with rows of
            // 100 (a label, a row of four choice buttons, a blank).
            var body = ((RectTransform)Resources.Load("pages/OptionWindow", typeof(RectTransform))).gameObject;
            var holder = HomePrefab.part<Common.OptionWin.ScrollHolder>(body, "OptionWindow/holder_");
            holder.gameObject.AddComponent<UI.UIGraphicPointerInsideChecker>();
            ((RectTransform)holder.transform).sizeDelta = new Vector2(800f, 1000f);
            var elem = HomePrefab.part<Common.OptionWin.ScrollHolder.Elem>(holder.gameObject, "OptionWindow/elementPrefab_");
            var choice = row<Common.OptionWin.BattleUICustom>(elem, "choice_");
            HomePrefab.set(choice, "button_", Enumerable.Range(0, 4).Select(i => HomePrefab.part<UI.UIButtonEx>(choice.gameObject, "OptionWindow/choice" + i)).ToArray());
            row<Common.OptionWin.Label>(elem, "label_");
            row<Common.OptionWin.Blank>(elem, "blank_");
            HomePrefab.set(holder, "elementPrefab_", elem);
            HomePrefab.set(body.GetComponent<Common.OptionWin.Body>(), "holder_", holder);
            HomePrefab.AppBundles("OptionWindow");
            AssetBundle.Provide("OptionWindow", body);
        }

        // A row's part of the options list, 800 by 100 (a prefab of its own), set in its field of the row.
        static T row<T>(Common.OptionWin.ScrollHolder.Elem elem, string field) where T : Common.OptionWin.DetailCompenent
        {
            var part = HomePrefab.part<T>((GameObject)Resources.Load("pages/OptionWindow/rows", typeof(GameObject)), "OptionWindow/" + field);
            ((RectTransform)part.transform).sizeDelta = new Vector2(800f, 100f);
            HomePrefab.set(elem, field, part);
            return part;
        }

        static void screen<T>(string name, BattleUI.Fx.BattleFxCtrl.FxType type) where T : BattleUI.Fx.BattleFxBase
        {
            var go = ((RectTransform)Resources.Load("scenes/" + name, typeof(RectTransform))).gameObject;
            HomePrefab.set(go.GetComponent<T>(), "type_", type);
            AssetBundle.Provide(name, go);
        }

        static T named<T>(T asset, string name) where T : UnityEngine.Object
        {
            asset.name = name;
            return asset;
        }
    }
}
