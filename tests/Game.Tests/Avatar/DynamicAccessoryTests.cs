/*
 * One test shows that after an avatar's accessories are all removed, an accessory set on again is
 * still put on by its animation event. Steps run in order: the accessory table row is read, the
 * pool is filled from the kept prefab and awaited, then the avatar's animator plays a clip whose
 * event names slot 0, and the controller is wired to the avatar and the pool before the event is
 * fired.
 */
using System.Collections.Generic;
using Common.Avatar;
using Scenario.DynamicAccessory;
using UniRx;
using UnityEngine;
using Xunit;
using static Game.Tests.Battle.SceneWiring;

namespace Game.Tests.Avatar
{
    // Common.Avatar.DynamicAccessoryController: an avatar's animation events put its accessories on from the pool of
    // Scenario.DynamicAccessory.Root, by the accessory table's prefab and attach node.
    [Collection("EngineLoop")]
    public class DynamicAccessoryTests : Common.TablesTest
    {
        public DynamicAccessoryTests()
        {
            // Clears the frame state that other tests in the EngineLoop collection leave behind.
            EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            // The attach node "head" is the name the avatar's child transform gets below, so the
            // spawned accessory ends up where the final assertion looks.
            columns("dynamic_accessory", new Dictionary<string, Dictionary<string, object>> {
                { "acs_a", new Dictionary<string, object> { { "id", "acs_a" }, { "prefabName", "acs_a" }, { "attachNodeName", "head" } } },
            });
            reads<Dynamic_AccessoryTableAccessor>();
        }

        [Fact]
        public void AnimationEventsStillSpawnAccessoriesAfterRemoveAll()
        {
            // The prefab carries a BodyBase, the component the test later finds under the head.
            var prefab = AsPrefab(new GameObject("acs_a", typeof(BodyBase)));
            KeepBundle("acs_a", true, prefab);
            var root = new GameObject("root").AddComponent<Root>();
            root.request(StrId.cnv("acs_a"));
            bool pooled = false;
            // The pool fills over frames; the test waits up to 30 of them before the avatar uses
            // the root.
            root.createPool().Subscribe(_ => pooled = true);
            Assert.True(EngineLoop.RunUntil(() => pooled, 30));

            // The avatar's clip calls for the accessory of slot 0 at 0.1 s.
            var avatar = new GameObject("avatar").AddComponent<AliceAvatar>();
            var head = new GameObject("head").transform;
            head.SetParent(avatar.transform, false);
            var anim = new GameObject("model").AddComponent<Animator>();
            anim.transform.SetParent(avatar.transform, false);
            var ctrl = new RuntimeAnimatorController { name = "avatar" };
            ctrl.AddState(new AnimationClip { name = "motion", length = 1f, events = new[] { new AnimationEvent { functionName = "onDynamicAccessoryForceApport", time = 0.1f, stringParameter = "0" } } });
            anim.runtimeAnimatorController = ctrl;
            anim.Play("motion");

            var accessories = avatar.gameObject.AddComponent<DynamicAccessoryController>();
            accessories.setup(avatar);
            accessories.setRoot(root);
            // Removing everything before setting slot 0 is the case under test.
            accessories.removeAll();
            accessories.setAttachment(0, "acs_a");
            // The 0.5 s passed here reaches past the event's 0.1 s time, and the event's string
            // "0" names slot 0, so it spawns acs_a.
            accessories.tryCallAnimEventIn(0.5f);
            Assert.NotNull(head.GetComponentInChildren<BodyBase>());
        }
    }
}
