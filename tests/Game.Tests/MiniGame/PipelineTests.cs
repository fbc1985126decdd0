/*
 * Builds a pipeline puzzle's object tree by hand and checks where its walker stands once the
 * scenario player sets it up. The root stays inactive while the body gets its canvas group, area,
 * grid layout, drag manager with two horizontal pieces, walker, end index and test buttons. It is
 * then activated, and a scenario player is created. One engine frame runs before setup is called.
 * The test then checks the walker's current piece and its anchored position.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Common.Wiring;
using Pipeline = Scenario.MiniGame.DragPuzzle.Pipeline;
using DragMove = Scenario.MiniGame.DragPuzzle.DragMove;

namespace Game.Tests.MiniGame
{
    // The pipeline puzzle as its prefab holds it: a grid of two straight pieces (start and end) under its drag
    // manager, and the walker that follows the pipes, set up by the scenario player.
    [Collection("Engine")]
    public class PipelineTests
    {
        /// <summary>
        /// Each test starts from a reset engine loop, so objects from an earlier test do not carry
        /// over.
        /// </summary>
        public PipelineTests() { EngineLoop.Reset(); }

        static GameObject Ui(string name, GameObject parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        [Fact]
        public void SetUpTheWalkerStandsAtTheStartOfTheStartPiece()
        {
            var root = new GameObject("pipeline", typeof(RectTransform));
            // While the object is inactive, Unity holds back Awake on the components added to it.
            // They run only once every field has been set and the root is activated.
            root.SetActive(false);
            var body = root.AddComponent<Pipeline.Body>();
            set(body, "cg_", root.AddComponent<CanvasGroup>());
            ((RectTransform)root.transform).sizeDelta = new Vector2(200f, 100f);
            set(body, "area_", root.transform);
            var glg = root.AddComponent<GridLayoutGroup>();
            glg.cellSize = new Vector2(100f, 100f);
            set(body, "glg_", glg);
            var manager = Ui("pieces", root).AddComponent<DragMove.Manager>();
            set(body, "manager_", manager);
            for (int i = 0; i < 2; ++i)
            {
                var piece = Ui("piece" + i, manager.gameObject);
                ((RectTransform)piece.transform).sizeDelta = new Vector2(100f, 100f);
                // The pieces sit side by side in 100-wide cells: piece0 at x 0 and piece1 at x
                // 100.
                piece.transform.localPosition = new Vector3(i * 100f, 0f, 0f);
                var p = piece.AddComponent<DragMove.Peice>();
                set(p, "image_", piece.AddComponent<UIRawImageEx>());
                set(p, "direction_", DragMove.Peice.Direction.Horizontal);
                Ui("text", piece).AddComponent<UITextEx>();
            }
            var walker = Ui("walker", root).AddComponent<Pipeline.Walker>();
            set(body, "walker_", walker);
            set(body, "endIdx_", 1);
            foreach (var btn in new[] { "testResetBtn_", "testPlayBtn_", "testShuffleBtn_", "testQuickBtn_" })
                set(body, btn, Ui(btn, root).AddComponent<UIButtonEx>());
            root.SetActive(true);
            var player = new GameObject("ScenarioPlayer").AddComponent<global::Scenario.ScenarioPlayer>();
            // Setup is called only after this frame, so the player and the activated components
            // have had their first frame.
            EngineLoop.Frame();

            body.setup(player);
            Assert.Same(manager.getElem(0), walker.CurrentPeice);
            // The expected -50 is half of a 100-wide piece to the left of x 0. That is the left
            // edge of the horizontal start piece.
            Assert.Equal(new Vector2(-50f, 0f), ((RectTransform)walker.transform).anchoredPosition);
        }
    }
}
