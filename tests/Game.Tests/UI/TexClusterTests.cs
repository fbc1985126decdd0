/*
 * Exercises the two picture stores behind RawImage. The merged store packs small textures into a
 * shared atlas page and gives each image its uvRect; it refuses a texture wider than the page. A
 * freed slot is only reclaimed after unbind and then unloadUnused, and a picture of the same size
 * reuses that slot. The direct store assigns the texture as it is and keeps unbound textures until
 * a new bind needs the heap space.
 */
using TexClusterForImage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.UI
{
    // TexClusterForImage stores: small pictures share an atlas page, large ones are held as they are.
    [Collection("Engine")]
    public class TexClusterTests
    {
        public TexClusterTests() { EngineLoop.Reset(); }

        static RawImage NewImage() { return new GameObject("img").AddComponent<RawImage>(); }

        [Fact]
        public void MergedStorePacksSmallPicturesAndFreesUnusedSlots()
        {
            var merged = new ManagerOfMergedTex(256, 1, 2, 1);
            RawImage a = NewImage(), b = NewImage(), c = NewImage();
            Assert.True(merged.bind(1, new Texture2D(32, 32), a));
            Assert.True(merged.bind(2, new Texture2D(64, 16), b));
            // 300 pixels is wider than the 256-pixel page, so bind returns false.
            Assert.False(merged.bind(3, new Texture2D(300, 16), c));
            Assert.Same(a.texture, b.texture);
            Rect ra = a.uvRect, rb = b.uvRect;
            // This is the separating-axis test for two rectangles: it is false, so the two UV
            // rects do not overlap.
            Assert.False(ra.xMin < rb.xMax && rb.xMin < ra.xMax && ra.yMin < rb.yMax && rb.yMin < ra.yMax);
            // 32 / 256 = 0.125 of the page width.
            Assert.Equal(32f / 256f, ra.width, 4);

            merged.unbind(1);
            // unbind alone only releases the image; unloadUnused is what frees the slot.
            merged.unloadUnused();
            Assert.False(merged.isHolding(1));
            Assert.True(merged.isHolding(2));
            // The freed slot is taken again by the next picture of its size.
            Assert.True(merged.bind(4, new Texture2D(32, 32), c));
            Assert.Equal(ra, c.uvRect);
            merged.Dispose();
        }

        [Fact]
        public void DirectStoreFreesUnusedTexturesWhenItsHeapIsFull()
        {
            // The heap holds exactly one 64 × 64 texture at 4 bytes a pixel, so any second texture
            // forces an eviction.
            var direct = new ManagerOfDirect(64 * 64 * 4);
            RawImage a = NewImage(), b = NewImage();
            var t1 = new Texture2D(64, 64);
            Assert.True(direct.bind(1, t1, a));
            Assert.Same(t1, a.texture);
            direct.unbind(1);
            // An unbound texture is still held until its space is needed.
            Assert.True(direct.isHolding(1));
            // This bind only fits after the unused first texture is dropped.
            Assert.True(direct.bind(2, new Texture2D(64, 64), b));
            Assert.False(direct.isHolding(1));
        }
    }
}
