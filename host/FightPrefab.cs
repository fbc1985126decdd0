// The host's part for the battle's fight: the bullets' effect, which the battle pools for the starter's and the enemy's
// shots (the bullet and its collision attribute are added to each copy by the battle).
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class FightPrefab
    {
        /// <summary>
        /// The enemy's main action, the bullets' effect, the skill buttons' kinds, the special's model, the lock cursors, the failure window and the reward sub-page's chests, as
        /// bundles by name, and what the bullets touch.
        /// </summary>
        public static void Bullet()
        {
            // The lock cursors the battle UI puts over a target: UI objects.
            foreach (var name in new[] { "UIMainLock", "UISubLock", "UIEnableLock", "UIWeakLock", "UIChanceGauge", "UILimitGauge", "UIVMediumLock" })
                AssetBundle.Provide(name, ((RectTransform)Resources.Load("scenes/" + name, typeof(RectTransform))).gameObject);
            // The party unit's bust, its body collider's node (the costume model's).
            var costume = ConfigPrefab.Costume();
            if (costume.transform.Find("Body_3_bust") == null) new GameObject("Body_3_bust").transform.SetParent(costume.transform, false);
            // The project's layer matrix: a side's bullets touch neither its own units nor the push-back colliders.
            foreach (var (bullet, layer) in new[] { ("PlayerBullet", "Player"), ("PlayerBullet", "PlayerPushBack"), ("EnemyBullet", "Enemy"), ("EnemyBullet", "PlayerPushBack") })
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer(bullet), LayerMask.NameToLayer(layer));
            // The damage numbers' colours (normal, player, critical, recovery) and their attributes' colours.
            var ui = ((RectTransform)Resources.Load("scenes/" + typeof(BattleUI.BattleUICtrl).FullName, typeof(RectTransform))).GetComponent<BattleUI.BattleUICtrl>();
            var damage = typeof(BattleUI.BattleUICtrl).GetField("damageCtrl_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ui);
            HomePrefab.set(damage, "colors_", new[] { Color.white, Color.red, Color.yellow, Color.green });
            HomePrefab.set(damage, "attrParam_", ConfigPrefab.AttrColors());
            // The skill buttons' kinds, in their list's order (special, first, second).
            var skills = (System.Collections.Generic.List<BattleUI.UISkillButton>)typeof(BattleUI.BattleUICtrl).GetField("skillButtonList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ui);
            for (int i = 0; i < skills.Count; i++) HomePrefab.set(skills[i], "skillType_", (BattleUI.UISkillButton.SkillType)i);
            // The enemy's main action, 2 s long (its logic runs it over again): at its start, its shot (its shot list's first, command 1).
            var attack = UnitActionOrder.create(actionTime: 2f, type: UnitActionType.Attack.ToString(), orderParams: new[] {
                new UnitActionOrderParamPair { key = UnitActionOrderParamKey.CommandIndex, value = "0" },
                new UnitActionOrderParamPair { key = UnitActionOrderParamKey.ShotIndex, value = "1" } });
            var action = UnitActionData.create(finishTime: 2f, orders: new[] { attack });
            action.name = GameServer.Tables.EnemyAction;
            AssetBundle.Provide(action.name, action);
            // The failure window (effect type Failed, with its continue, retry and retire buttons) among the effects' controller's.
            var failed = ((RectTransform)Resources.Load("scenes/BattleFailed", typeof(RectTransform))).GetComponent<BattleUI.Fx.BattleFailed>();
            HomePrefab.set(failed, "type_", BattleUI.Fx.BattleFxCtrl.FxType.Failed);
            var fx = ((RectTransform)Resources.Load("scenes/BattleTitleProduction", typeof(RectTransform))).GetComponent<BattleUI.Fx.BattleFxCtrl>();
            var screens = (BattleUI.Fx.BattleFxBase[])typeof(BattleUI.Fx.BattleFxCtrl).GetField("prefabs_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fx);
            HomePrefab.set(fx, "prefabs_", screens.Concat(new[] { failed }).ToArray());
            // The reward sub-page's chests: their list (400 wide and high, rows of 100) and their covers, one a kind (none, bronze,
            // silver, gold), opened over their place.
            var reward = (GameObject)Resources.Load("pages/StageResultSubPageReward", typeof(GameObject));
            var chests = HomePrefab.part<Pages.Frame.StageResult.SubPages.Reward.ChestHolder.ScrollHolder>(reward, "StageResultSubPageReward/chestHolder_");
            ((RectTransform)chests.transform).sizeDelta = new Vector2(400f, 400f);
            var chest = HomePrefab.part<Pages.Frame.StageResult.SubPages.Reward.ChestHolder.Elem>(chests.gameObject, "StageResultSubPageReward/elementPrefab_");
            ((RectTransform)chest.transform).sizeDelta = new Vector2(100f, 100f);
            HomePrefab.set(chests, "elementPrefab_", chest);
            var covers = HomePrefab.part<Pages.Frame.StageResult.SubPages.Reward.ChestCovers>(reward, "StageResultSubPageReward/chestCover_");
            HomePrefab.set(covers, "coverTemplates_", Enumerable.Range(0, 4).Select(i => HomePrefab.part<RectTransform>(covers.gameObject, "StageResultSubPageReward/cover" + i).gameObject).ToArray());
            HomePrefab.set(covers, "coverRoot_", covers.transform);
            var page = reward.GetComponent<Pages.Frame.StageResult.SubPages.Reward.Main>();
            HomePrefab.set(page, "chestHolder_", chests);
            HomePrefab.set(page, "chestCover_", covers);
            AssetBundle.Provide(reward.name, reward);
            // The special's model: a hidden part (shown when the special starts) whose animator plays the special's timing states,
            // whose clips' events go to its SpAttackEvent: the start's (h01) takes the unit's control and fires the special's shot at
            // 0.5 s, the end's (h03) gives it back at 0.5 s.
            var sp = StoryPrefab.built("sp_001", typeof(SpAttackBody));
            var model = new GameObject("model", typeof(Animator), typeof(SpAttackEvent));
            model.transform.SetParent(sp.transform, false);
            model.SetActive(false);
            var spCtrl = new RuntimeAnimatorController { name = "sp_001" };
            foreach (var (state, events) in new[] { ("h01", new[] { (0f, SpAttackEvent.EventType.ControlleOff), (0.5f, SpAttackEvent.EventType.ShotEvent) }),
                ("h03", new[] { (0.5f, SpAttackEvent.EventType.ControlleOn) }) })
                spCtrl.AddState(new AnimationClip { name = state, length = 1f, events = events.Select(e => new AnimationEvent { functionName = "Event", time = e.Item1, intParameter = (int)e.Item2 }).ToArray() });
            model.GetComponent<Animator>().runtimeAnimatorController = spCtrl;
            AssetBundle.Provide(sp.name, sp);
            AssetBundle.Provide(GameServer.Tables.BulletEffect, StoryPrefab.built(GameServer.Tables.BulletEffect, typeof(Common.EffectBody)));
        }
    }
}
