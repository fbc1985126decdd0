/*
 * Tests the merged-texture manager with one image binder, whose loader builds a blank Texture2D
 * sized from a "w x h" name. Image objects receive the shared atlas and a UV rectangle inside it.
 * The first test places two different pictures and checks that their rectangles do not overlap,
 * and that releasing one frees only its own slot. The second shows that one name allocated twice
 * shares a single slot, which lasts until both users release it.
 */
using MergedTex;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // MergedTex.Manager with BinderForImage: pictures packed into one shared atlas, bound to RawImages by UV rectangle.
    [Collection("Engine")]
    public class MergedTexTests
    {
        public MergedTexTests() { EngineLoop.Reset(); }

        static Manager MakeManager()
        {
            // 256 wide atlas, element heights 8..64; every picture "w x h" is loaded at that size.
            return new Manager(256, 3, 6, 1, new BinderBase[] { new BinderForImage(name => {
                var wh = name.Split('x');
                // A name such as "64x16" splits on 'x' into width 64 and height 16.
                return new Texture2D(int.Parse(wh[0]), int.Parse(wh[1]));
            }, false) });
        }

        static MergedImageTexObj MakeImage()
        {
            var img = new GameObject("img").AddComponent<MergedImageTexObj>();
            // One frame runs after AddComponent so the image component's Start has run before
            // allocation.
            EngineLoop.Frame();
            return img;
        }

        [Fact]
        public void ImagesShareTheAtlasInSeparateSlotsAndFreeThemOnRelease()
        {
            var mgr = MakeManager();
            var a = MakeImage();
            var b = MakeImage();
            mgr.allocObj(new BinderForImage.ImageAllocationParam("32x32", a));
            mgr.allocObj(new BinderForImage.ImageAllocationParam("64x16", b));

            var atlas = System.Linq.Enumerable.First(mgr.Textures);
            Assert.Same(atlas, a.RawImage.texture);
            Assert.Same(atlas, b.RawImage.texture);
            Assert.NotEqual(0u, a.TexNameHash);
            var ra = a.RawImage.uvRect; var rb = b.RawImage.uvRect;
            // Two rectangles overlap only when their ranges overlap on both axes, so this requires
            // that at least one axis is apart.
            Assert.False(ra.xMin < rb.xMax && rb.xMin < ra.xMax && ra.yMin < rb.yMax && rb.yMin < ra.yMax);
            // 32 texels of a 256 atlas, less one texel against bleeding.
            Assert.Equal(31f / 256f, ra.width, 4);

            var hashA = a.TexNameHash;
            a.forceRelease();
            Assert.Equal(0u, a.TexNameHash);
            // Release clears both the name hash (0 means unallocated) and the RawImage's texture.
            Assert.Null(a.RawImage.texture);
            Assert.False(mgr.isAlreadyAllocated(hashA));
            // Freeing a leaves b's slot in place.
            Assert.True(mgr.isAlreadyAllocated(b.TexNameHash));
            b.forceRelease();
            mgr.Dispose();
        }

        [Fact]
        public void OneNameIsOneSlotKeptUntilItsLastUserReleases()
        {
            var mgr = MakeManager();
            var a = MakeImage();
            var b = MakeImage();
            mgr.allocObj(new BinderForImage.ImageAllocationParam("16x16", a));
            mgr.allocObj(new BinderForImage.ImageAllocationParam("16x16", b));
            // The same name maps to the same slot, so both images get identical rectangles.
            Assert.Equal(a.RawImage.uvRect, b.RawImage.uvRect);

            var hash = a.TexNameHash;
            a.forceRelease();
            // The slot survives the first release because b still uses it.
            Assert.True(mgr.isAlreadyAllocated(hash));
            Assert.Equal(hash, b.TexNameHash);
            b.forceRelease();
            Assert.False(mgr.isAlreadyAllocated(hash));
            mgr.Dispose();
        }
    }
}
