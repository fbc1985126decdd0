/*
 * Exercises the drag-and-move UI with a manager on a RectTransform, its child elements, and
 * pointer events fed straight into each element's handlers. The first test checks three things: a
 * second begin-drag is refused while one element is dragged, a drop fires DragEndCallback and
 * starts a glide back over frames, and the slot can be dragged again once the glide ends. The
 * second test sets the manager's private area fields through reflection. It then checks that drag
 * positions are clamped so the whole element stays inside that area.
 */
using System.Linq;
using Common.UI.DragMove;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests.UI
{
    // Common.UI.DragMove: the manager takes its child elements as slots and lets one be dragged at a
    // time; a dropped element glides back to its place over frames.
    [Collection("Engine")]
    public class DragMoveTests
    {
        /// <summary>
        /// Each test starts from a reset engine loop, because the tests in this collection share
        /// it.
        /// </summary>
        public DragMoveTests() { EngineLoop.Reset(); }

        static PointerEventData At(float x, float y)
        {
            // Builds a pointer event with only its position set; no EventSystem is passed in.
            return new PointerEventData(null) { position = new Vector2(x, y) };
        }

        [Fact]
        public void OneElementIsDraggedAtATimeAndGlidesBackAfterTheDrop()
        {
            var manager = new GameObject("manager", typeof(RectTransform)).AddComponent<ManagerBase>();
            ElemBase MakeElem(float x)
            {
                var go = new GameObject("elem", typeof(RectTransform));
                go.transform.SetParent(manager.transform, false);
                ((RectTransform)go.transform).sizeDelta = new Vector2(50f, 50f);
                go.transform.localPosition = new Vector3(x, 0f, 0f);
                return go.AddComponent<ElemBase>();
            }
            // The two 50x50 elements sit at x = 0 and x = 100; setup runs after both exist, so it
            // takes them as slots in child order, which the AllElemBase check confirms.
            ElemBase a = MakeElem(0f), b = MakeElem(100f);
            manager.setup(null);
            var ended = new System.Collections.Generic.List<ElemBase>();
            manager.DragEndCallback = e => ended.Add(e);
            Assert.Equal(new[] { a, b }, manager.AllElemBase.ToArray());
            EngineLoop.Frame();

            a.OnBeginDrag(At(0f, 0f));
            // This begin-drag on b arrives while a is still dragged, so it must not start a second
            // drag.
            b.OnBeginDrag(At(100f, 0f));
            Assert.True(a.IsDrag);
            Assert.False(b.IsDrag);

            a.OnDrag(At(30f, 40f));
            // The drag began at the origin and a starts there, so moving the pointer to (30, 40)
            // puts the element exactly at that point.
            Assert.Equal(new Vector3(30f, 40f, 0f), a.transform.localPosition);
            a.OnEndDrag(At(30f, 40f));
            Assert.Equal(new[] { a }, ended);
            Assert.True(a.IsMove);

            // The glide must end within 60 frames, which leaves a back at its slot at the origin.
            Assert.True(EngineLoop.RunUntil(() => !a.IsMove, 60));
            Assert.Equal(Vector3.zero, a.transform.localPosition);
            // The slot is free again for the other element.
            b.OnBeginDrag(At(100f, 0f));
            Assert.True(b.IsDrag);
        }

        [Fact]
        public void ADraggedElementStaysWholeInsideTheManagersArea()
        {
            var manager = new GameObject("manager", typeof(RectTransform)).AddComponent<ManagerBase>();
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // The area fields are private, so they are set by reflection before setup runs.
            typeof(ManagerBase).GetField("useArea_", flags).SetValue(manager, true);
            // Left, top, right, bottom.
            typeof(ManagerBase).GetField("area_", flags).SetValue(manager, new Vector4(-100f, 100f, 100f, -100f));
            var go = new GameObject("elem", typeof(RectTransform));
            go.transform.SetParent(manager.transform, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(40f, 40f);
            var elem = go.AddComponent<ElemBase>();
            manager.setup(null);

            elem.OnBeginDrag(At(0f, 0f));
            elem.OnDrag(At(500f, -500f));
            // The element is 40x40, so its half-size is 20; the pointer at (500, -500) is clamped
            // to x = 100 - 20 = 80 and y = -100 + 20 = -80.
            Assert.Equal(new Vector3(80f, -80f, 0f), elem.transform.localPosition);
            elem.OnDrag(At(-30f, 10f));
            // The point (-30, 10) lies inside those bounds, so it passes through unchanged; the
            // clamp acts only at the edges.
            Assert.Equal(new Vector3(-30f, 10f, 0f), elem.transform.localPosition);
        }
    }
}
