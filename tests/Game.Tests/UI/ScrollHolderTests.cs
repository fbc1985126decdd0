/*
 * Tests the paging scroll holder through the tutorial tips holder. MakeHolder builds a 200x100
 * holder whose page prefab is set by reflection while the holder is inactive. The first test
 * pushes six pages and snaps through them; at each page, the pages in view must sit 200 apart. It
 * also checks that only two or three element objects ever exist, and that snapping past the last
 * page stays on it. The second test puts a texture under the page's key in a direct texture
 * manager, then checks that hiding images clears the page's RawImage and showing them restores the
 * same texture.
 */
using System.Linq;
using System.Reflection;
using Common.TutorialTipsWin.Holder;
using TexClusterForImage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.UI
{
    // Sub.UI.PagingScrollHolder through the tutorial tips holder: one page a screen, element objects
    // made only for the pages in view and handed back to the pool as the holder snaps on.
    [Collection("Engine")]
    public class ScrollHolderTests
    {
        public ScrollHolderTests() { EngineLoop.Reset(); }

        static ScrollHolder MakeHolder(bool withImage = false)
        {
            var prefab = new GameObject("page", typeof(RectTransform)).AddComponent<Elem>();
            if (withImage)
            {
                var img = new GameObject("img", typeof(RectTransform));
                img.transform.SetParent(prefab.transform, false);
                img.AddComponent<RawImage>();
                SetField(prefab, "image_", img.AddComponent<ImageWithTexCluster>());
            }
            prefab.rectTransform.sizeDelta = new Vector2(200f, 100f);
            var go = new GameObject("holder", typeof(RectTransform));
            // The holder stays inactive while its fields are set, because Unity delays Awake of
            // components added to an inactive object until SetActive(true).
            go.SetActive(false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(200f, 100f);
            go.AddComponent<global::UI.UIGraphicPointerInsideChecker>();
            var holder = go.AddComponent<ScrollHolder>();
            SetField(holder, "elemPrefab_", prefab);
            go.SetActive(true);
            return holder;
        }

        static void SetField(object o, string name, object value)
        {
            // Walks up the base types, because DeclaredOnly finds a private field only on the type
            // that declares it.
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(o, value); return; }
            }
        }

        // Freed elements stay in the pool, parked far off-screen.
        static Elem[] Shown(ScrollHolder holder)
        {
            // Keeps only the elements within 1000 of the centre on x.
            return holder.GetComponentsInChildren<Elem>().Where(e => Mathf.Abs(e.transform.localPosition.x) < 1000f).ToArray();
        }

        [Fact]
        public void PagesAreLaidOutOneAScreenAndElementObjectsAreReused()
        {
            var holder = MakeHolder();
            holder.setup(null, null);
            for (var i = 0; i < 6; i++) holder.pushBack(new ElemInfo("tips_" + i));
            EngineLoop.Frame();
            EngineLoop.Frame();

            Assert.Equal(6, holder.ElemNum);
            Assert.Equal("tips_0", holder.CurrentPageInfo.texName);
            // The screen is one page (200) wide, so one page shows, or two while the holder sits
            // between pages.
            Assert.InRange(Shown(holder).Length, 1, 2);
            Assert.All(Shown(holder), e => Assert.Equal(200f, e.Width));

            for (var page = 1; page < 6; page++)
            {
                holder.snapNext();
                Assert.True(EngineLoop.RunUntil(() => holder.CurrentPageInfo.texName == "tips_" + page, 60));
                // Thirty more frames let the snap motion settle before positions are measured.
                EngineLoop.RunUntil(() => false, 30);
                // Pages in view sit one page width apart.
                var xs = Shown(holder).Select(e => e.transform.localPosition.x).OrderBy(x => x).ToArray();
                Assert.InRange(xs.Length, 1, 3);
                for (var i = 1; i < xs.Length; i++) Assert.Equal(200f, xs[i] - xs[i - 1], 1);
            }
            // Six pages were shown through the few element objects that a screen needs.
            Assert.InRange(holder.GetComponentsInChildren<Elem>(true).Length, 2, 3);

            holder.snapNext();
            EngineLoop.RunUntil(() => false, 40);
            // Snapping past the last page leaves the holder on tips_5.
            Assert.Equal("tips_5", holder.CurrentPageInfo.texName);
        }

        [Fact]
        public void PagesDropTheirPicturesWhileTheHolderHidesImagesAndTakeThemBack()
        {
            var direct = new ManagerOfDirect(1 << 20);
            var texMngr = new ManagerRoot(new ManagerOfMergedTex(256, 1, 2, 1), direct);
            var tex = new Texture2D(64, 64);
            // The key is built the same way the page builds its lookup, so binding then unbinding
            // on a throwaway RawImage leaves the texture with the direct manager for the page to
            // receive.
            var key = ImageWithTexCluster.calcKey("tips_a", "tips_a");
            direct.bind(key, tex, new GameObject("other").AddComponent<RawImage>());
            direct.unbind(key);

            var holder = MakeHolder(true);
            holder.setup(texMngr, null);
            holder.pushBack(new ElemInfo("tips_a"));
            EngineLoop.Frame();
            var image = Shown(holder).Single().GetComponentInChildren<RawImage>();
            // The page receives the very texture instance that was bound under the key.
            Assert.Same(tex, image.texture);

            // Paging turns the pictures off while it moves, and on again after.
            holder.setVisibleImage(false);
            Assert.Null(image.texture);
            holder.setVisibleImage(true);
            Assert.Same(tex, image.texture);
        }
    }
}
