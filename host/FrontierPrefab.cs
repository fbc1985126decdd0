// The host's part for the frontier: the story top's pages laid out so that its three pages (the story's part, the event's,
// the frontier) are in view at once (a paging list shows its page and the next; the margins show three); the frontier
// map's background (its map row's bg prefab, a bundle the app holds).
using System;
using System.Reflection;
using UnityEngine;
using QuestTop = Pages.Frame.QuestTop.SubPages;

namespace Host
{
    public static class FrontierPrefab
    {
        static readonly Shader shader_ = Shader.Find("frontier");

        static Material mat() => new Material(shader_);

        /// <summary>The map's show animation ends with its event _AnimEv_OnBegin, its hide with _AnimEv_OnHidden: sent when
        /// the animator's Visible turns (the Animator stand-in runs no transitions on parameters).</summary>
        public sealed class AnimEvents : MonoBehaviour
        {
            bool visible_;

            void Update()
            {
                var visible = GetComponent<Animator>().GetBool(Common.AnimNHash.Visible);
                if (visible == visible_) return;
                visible_ = visible;
                gameObject.SendMessage(visible ? "_AnimEv_OnBegin" : "_AnimEv_OnHidden");
            }
        }

        /// <summary>A one-shot effect's animation (its state Begin, which ends hidden) plays from its start, as its controller's default state would.</summary>
        public sealed class PlayOnStart : MonoBehaviour
        {
            void Start() { GetComponent<Animator>().Play("Begin"); }
        }

        public static void Prefabs()
        {
            var top = (GameObject)Resources.Load("pages/QuestSubPageStoryTop", typeof(GameObject));
            var pages = HomePrefab.part<QuestTop.StoryTop.Holder.ScrollHolder>(top, "QuestSubPageStoryTop/holder_");
            ((RectTransform)pages.transform).sizeDelta = new Vector2(1200f, 400f);
            HomePrefab.set(pages, "marginTop_", 400f);
            HomePrefab.set(pages, "marginBottom_", 400f);
            HomePrefab.set(top.GetComponent<QuestTop.StoryTop.Main>(), "holder_", pages);
            AssetBundle.Provide("QuestSubPageStoryTop", top);

            // The map page's ground: a look (a cell material, a label material, no statue) for every kind of cell.
            var map = (GameObject)Resources.Load("pages/QuestSubPageFrontierMap", typeof(GameObject));
            // The page covers the screen (a touch on it is at the screen's centre, where the camera looks).
            var rect = map.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            rect.position = new Vector2(Screen.width / 2, Screen.height / 2);
            var ground = HomePrefab.part<QuestTop.FrontierMap.Ground.Root>(map, "QuestSubPageFrontierMap/ground_");
            var looks = ScriptableObject.CreateInstance<QuestTop.FrontierMap.Ground.VisInfoSetList>();
            var sets = new System.Collections.Generic.List<QuestTop.FrontierMap.Ground.VisInfoSetList.VisInfoSet>();
            foreach (QuestTop.FrontierMap.Ground.GlidType type in System.Enum.GetValues(typeof(QuestTop.FrontierMap.Ground.GlidType)))
                sets.Add(new QuestTop.FrontierMap.Ground.VisInfoSetList.VisInfoSet { type = type, CellVis = new QuestTop.FrontierMap.Ground.Cell.VisInfo { mat = mat() }, LabelMat = mat() });
            HomePrefab.set(looks, "sets_", sets.ToArray());
            HomePrefab.set(ground, "visInfos_", looks);
            HomePrefab.set(ground, "baseCVI_", new QuestTop.FrontierMap.Ground.Cell.VisInfo { mat = mat() });
            var net = HomePrefab.part<QuestTop.FrontierMap.Ground.NetMesh>(ground.gameObject, "QuestSubPageFrontierMap/ground_/nMesh_");
            HomePrefab.set(net, "matLine_", mat());
            HomePrefab.set(net, "matPlane_", mat());
            HomePrefab.set(ground, "nMesh_", net);
            // The fader of the ground's materials: the ground's shader and its fading twin, the fades' curves (flat).
            var fader = HomePrefab.part<QuestTop.FrontierMap.Ground.MatFaderCtrl>(ground.gameObject, "QuestSubPageFrontierMap/ground_/matFaderCtrl_");
            var fade = typeof(QuestTop.FrontierMap.Ground.MatFaderCtrl);
            var pair = System.Array.CreateInstance(fade.GetNestedType("ShaderPair", BindingFlags.NonPublic), 1);
            var shaders = Activator.CreateInstance(pair.GetType().GetElementType());
            shaders.GetType().GetField("main").SetValue(shaders, shader_);
            shaders.GetType().GetField("inFade").SetValue(shaders, Shader.Find("frontier_fade"));
            pair.SetValue(shaders, 0);
            HomePrefab.set(fader, "shaderPairs_", pair);
            foreach (var f in new[] { "animPrmCell_", "animPrmLabel_", "animPrmNet_" })
            {
                var prm = Activator.CreateInstance(fade.GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).FieldType);
                foreach (var curve in prm.GetType().GetFields()) if (curve.FieldType == typeof(AnimationCurve)) curve.SetValue(prm, new AnimationCurve());
                HomePrefab.set(fader, f, prm);
            }
            HomePrefab.set(ground, "matFaderCtrl_", fader);
            HomePrefab.set(map.GetComponent<QuestTop.FrontierMap.Main>(), "ground_", ground);
            // The map's show and hide animator, on the object of its RootAnim, with the events its animations send.
            var anim = HomePrefab.part<QuestTop.FrontierMap.RootAnim>(map, "QuestSubPageFrontierMap/anim_");
            HomePrefab.set(anim, "anim_", anim.gameObject.AddComponent<Animator>());
            anim.gameObject.AddComponent<AnimEvents>();
            HomePrefab.set(map.GetComponent<QuestTop.FrontierMap.Main>(), "anim_", anim);
            // The top UI's parts lie deeper than a blank prefab is filled: it is given as a part of its own.
            var topUI = HomePrefab.part<QuestTop.FrontierMap.TopUI>(map, "QuestSubPageFrontierMap/topUI_");
            HomePrefab.set(map.GetComponent<QuestTop.FrontierMap.Main>(), "topUI_", topUI);
            // The march difficulty label sits in a frame of its own, which the top UI hides outside a march.
            var frame = new GameObject("marchDifficultyFrame", typeof(RectTransform));
            frame.transform.SetParent(topUI.transform, false);
            HomePrefab.set(topUI, "marchDifficulty_", HomePrefab.part<UI.UITextEx>(frame, "QuestSubPageFrontierMap/topUI_/marchDifficultyFrame/marchDifficulty_"));
            // The accumulated bonus gauge: a bar.
            var accum = HomePrefab.part<QuestTop.FrontierMap.AccumGauge.Handler>(topUI.gameObject, "QuestSubPageFrontierMap/topUI_/accumGauge_");
            HomePrefab.set(accum, "gauge_", HomePrefab.part<UI.GaugeBar>(accum.gameObject, "QuestSubPageFrontierMap/topUI_/accumGauge_/gauge_"));
            HomePrefab.set(topUI, "accumGauge_", accum);
            // The cells' effects (an opening, a remote opening, a clear, a guard's and a timer's release): a blank prefab each (an
            // object of the scene was gone once a battle had changed the scene, and the map's update stopped at the clear's effect).
            var fx = HomePrefab.part<QuestTop.FrontierMap.Fx.HexFx.Root>(map, "QuestSubPageFrontierMap/fxHexFx_");
            HomePrefab.set(fx, "fxPrefabs_", Array.ConvertAll(Enum.GetNames(typeof(QuestTop.FrontierMap.Fx.HexFx.Root.FxType)),
                n => (GameObject)Resources.Load("pages/QuestSubPageFrontierMap/fxHexFx_/" + n, typeof(GameObject))));
            HomePrefab.set(map.GetComponent<QuestTop.FrontierMap.Main>(), "fxHexFx_", fx);
            // The hex detail: its root holds its texts and buttons (its hide hides them until a hex is chosen).
            var detail = HomePrefab.part<QuestTop.FrontierMap.Windows.HexDetail.Handler>(map, "QuestSubPageFrontierMap/hexDtlWin_");
            var root = new GameObject("root_", typeof(RectTransform));
            root.transform.SetParent(detail.transform, false);
            HomePrefab.set(detail, "root_", root);
            foreach (var text in new[] { "name_", "desc_" }) HomePrefab.set(detail, text, HomePrefab.part<UI.UITextEx>(root, "QuestSubPageFrontierMap/hexDtlWin_/root_/" + text));
            foreach (var button in new[] { "submitBtn_", "skipBtn_", "cancelBtn_" }) HomePrefab.set(detail, button, HomePrefab.part<UI.UIButtonEx>(root, "QuestSubPageFrontierMap/hexDtlWin_/root_/" + button));
            HomePrefab.set(map.GetComponent<QuestTop.FrontierMap.Main>(), "hexDtlWin_", detail);
            // The map's clear effect: its animation plays 1 s and ends hidden (the map's update then goes on to the clear's rewards).
            var clearFx = HomePrefab.part<QuestTop.FrontierMap.Fx.OneShotUI.Handler>(map, "QuestSubPageFrontierMap/fxStgClr_");
            var clearAnim = ((GameObject)Resources.Load("pages/QuestSubPageFrontierMap/fxStgClr_/bodyPrefab_", typeof(GameObject))).AddComponent<Animator>();
            clearAnim.runtimeAnimatorController = new RuntimeAnimatorController { name = "StageClear" };
            clearAnim.runtimeAnimatorController.AddState("Begin", 1f, "Hidden");
            clearAnim.gameObject.AddComponent<PlayOnStart>();
            HomePrefab.set(clearFx, "bodyPrefab_", clearAnim);
            HomePrefab.set(map.GetComponent<QuestTop.FrontierMap.Main>(), "fxStgClr_", clearFx);
            // The top UI's next map button (its body, made when the top UI is set up: an animator and the button).
            var quit = HomePrefab.part<QuestTop.FrontierMap.QuitMapBtn.Handler>(topUI.gameObject, "QuestSubPageFrontierMap/topUI_/quitMapBtn_");
            var next = ((RectTransform)Resources.Load("pages/nextMapPrefab_", typeof(RectTransform))).GetComponent<QuestTop.FrontierMap.QuitMapBtn.NextMap.Body>();
            HomePrefab.set(next, "anim_", next.gameObject.AddComponent<Animator>());
            HomePrefab.set(next, "btn_", HomePrefab.part<UI.UIFlipButton>(next.gameObject, "nextMapPrefab_/btn_"));
            HomePrefab.set(quit, "nextMapPrefab_", next);
            HomePrefab.set(topUI, "quitMapBtn_", quit);
            AssetBundle.Provide("QuestSubPageFrontierMap", map);

            HomePrefab.AppBundles(GameServer.Frontier.Background);
            AssetBundle.Provide(GameServer.Frontier.Background, StoryPrefab.built(GameServer.Frontier.Background));
        }
    }
}
