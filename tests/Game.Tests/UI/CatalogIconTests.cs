using System.Collections.Generic;
using System.Linq;
using Common.CatalogIcon;
using TexClusterForImage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.UI
{
    // Common.CatalogIcon: an icon looks its picture up in the catalog table, borrows it from the
    // texture cluster and adds the count once the picture is there.
    [Collection("Engine")]
    public class CatalogIconTests : Common.TablesTest
    {
        public CatalogIconTests()
        {
            EngineLoop.Reset();
            var row = new Dictionary<string, object> {
                { "id", "item_a" }, { "type", 20 }, { "rare", 1 }, { "icon", "icon_item_a" },
                { "sortPriority", 1.0 }, { "sellPriceIds", new List<object>() }, { "sellPriceAmounts", new List<object>() },
            };
            var rows = new Dictionary<object, object> {
                { "item_a", row.ToDictionary(c => (object)StrId.cnv(c.Key), c => c.Value) },
            };
            // The table and its loaded accessor go with the test (Dispose): a later game scene reads the one it installs.
            table("catalog", rows);
            reads<CatalogTableAccessor>();
        }

        [Fact]
        public void AutoHandlerShowsTheItemsPictureAndCount()
        {
            var direct = new ManagerOfDirect(1 << 20);
            var texMngr = new ManagerRoot(new ManagerOfMergedTex(256, 1, 2, 1), direct);
            // The picture is already held by the cluster, as after an earlier load.
            var tex = new Texture2D(64, 64);
            var key = ImageWithTexCluster.calcKey("icon_item_a", "icon_item_a");
            direct.bind(key, tex, new GameObject("other").AddComponent<RawImage>());
            direct.unbind(key);

            var handler = new GameObject("icon", typeof(RectTransform)).AddComponent<AutoHandler>();
            Assert.False(handler.IsInitialized);
            handler.setup(texMngr);
            handler.load(StrId.cnv("item_a"), 3);
            EngineLoop.Frame();

            var image = handler.Body.Image.RawImage;
            Assert.Same(tex, image.texture);
            Assert.True(image.enabled);
            var amount = handler.Body.GetComponentsInChildren<Text>(true).Single();
            Assert.True(amount.gameObject.activeSelf);
            Assert.Equal("×3", amount.text);

            handler.Body.isValid = false;
            Assert.NotEqual(Color.white, image.color);

            // Id 0 is no item: the picture goes and so does the count.
            handler.load(0u);
            EngineLoop.Frame();
            Assert.Null(image.texture);
            Assert.False(amount.gameObject.activeSelf);
        }

        [Fact]
        public void TheCountWaitsForThePicture()
        {
            var texMngr = new ManagerRoot(new ManagerOfMergedTex(256, 1, 2, 1), new ManagerOfDirect(1 << 20));
            var icon = Root.create(texMngr, new GameObject("parent", typeof(RectTransform)).GetComponent<RectTransform>());
            // Nothing holds this picture and no asset bundle has it: it never arrives.
            icon.load(StrId.cnv("item_a"), 5);
            for (var i = 0; i < 5; i++) { EngineLoop.Frame(); icon.update(Time.deltaTime); }
            Assert.NotEqual(ManagerRoot.HandlerState.Complete, icon.Image.CurrentState);
            Assert.False(icon.GetComponentsInChildren<Text>(true).Single().gameObject.activeSelf);
        }
    }
}
