/*
 * Packs textures into shared square pages, each a LocatedBitBltTexture paired with a
 * TextureAllocator. hold tries each page in turn, adds a new page when none has room, copies the
 * pixels into the allocated cell and unloads the source. The slot carries the page texture and a
 * UV rect for the cell, and drop returns the cell to its allocator. Pixels written by hold are
 * committed in a batch by update.
 */
using System.Collections.Generic;
using UnityEngine;
using MergedTex;

namespace TexClusterForImage
{
	/// <summary>
	/// 小さなテクスチャを TEXTURE_SIZE 四方の共有テクスチャに詰めて表示する。絵は区画の (OFFSET_X, OFFSET_Y) に
	/// 置き、右に PADDING_X の隙間を空ける。共有テクスチャは足りなくなる度に増やす
	/// </summary>
	public sealed class ManagerOfMergedTex : ManagerBase
	{
		private const byte MIN_ELEM_H_BIT_INDEX = 3;

		private readonly int size_, offsetX_, offsetY_, paddingX_;
		private readonly byte maxElemHBitIndex_;
		private readonly List<KeyValuePair<LocatedBitBltTexture, TextureAllocator>> pages_ = new List<KeyValuePair<LocatedBitBltTexture, TextureAllocator>>();

		public ManagerOfMergedTex(int TEXTURE_SIZE, int OFFSET_X, int OFFSET_Y, int PADDING_X)
		{
			// The loop that follows leaves maxElemHBitIndex_ at the largest i with 2 << (i - 1) <=
			// size_; for size_ 1024 that is 10, since 1 << 10 = 1024.
			size_ = TEXTURE_SIZE; offsetX_ = OFFSET_X; offsetY_ = OFFSET_Y; paddingX_ = PADDING_X;
			while ((2 << maxElemHBitIndex_) <= size_) ++maxElemHBitIndex_;
		}

		/// <summary>書き込んだ画素をまとめて転送する</summary>
		public void update()
		{
			foreach (var p in pages_) p.Key.apply();
		}

		protected override Slot hold(Texture2D tex)
		{
			// For example, a 100x50 texture with OFFSET_X 1, OFFSET_Y 1 and PADDING_X 1 asks for a
			// 102x51 cell.
			var w = (uint)(tex.width + offsetX_ + paddingX_);
			var h = (uint)(tex.height + offsetY_);
			// A texture too big for a page gives null, so ManagerRoot moves on to the next
			// manager.
			if (size_ < w || size_ < h) return null;
			TextureAllocator.IElement e = null;
			var page = default(KeyValuePair<LocatedBitBltTexture, TextureAllocator>);
			foreach (var p in pages_) {
				e = p.Value.allocate(w, h);
				if (e != null) { page = p; break; }
			}
			if (e == null) {
				page = new KeyValuePair<LocatedBitBltTexture, TextureAllocator>(new LocatedBitBltTexture(size_), new TextureAllocator((uint)size_, MIN_ELEM_H_BIT_INDEX, maxElemHBitIndex_));
				pages_.Add(page);
				e = page.Value.allocate(w, h);
				if (e == null) return null;
			}
			var x = (int)e.PosX + offsetX_;
			var y = (int)e.PosY + offsetY_;
			page.Key.write(tex, x, y, new Rect(0, 0, tex.width, tex.height));
			// The source is unloaded once its pixels are copied; from then on the slot refers only
			// to the page texture.
			Resources.UnloadAsset(tex);
			// The UV rect divides pixel positions by size_: a 100x50 picture at (65, 1) on a 1024
			// page gets (0.0635, 0.00098, 0.0977, 0.0488).
			return new Slot() {
				texture	= page.Key.Texture,
				uvRect	= new Rect((float)x / size_, (float)y / size_, (float)tex.width / size_, (float)tex.height / size_),
				holder	= new KeyValuePair<TextureAllocator, TextureAllocator.IElement>(page.Value, e),
			};
		}

		protected override void drop(Slot slot)
		{
			var h = (KeyValuePair<TextureAllocator, TextureAllocator.IElement>)slot.holder;
			h.Key.deallocate(h.Value);
		}

		public override void Dispose()
		{
			base.Dispose();
			// Pages are disposed only after base.Dispose has returned every cell through drop.
			foreach (var p in pages_) p.Key.Dispose();
			pages_.Clear();
		}
	}
}
