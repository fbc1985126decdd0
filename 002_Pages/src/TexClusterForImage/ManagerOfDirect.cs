/*
 * Keeps loaded textures as they are and tracks their estimated memory against heapSize, unloading
 * unused ones first when a new texture would go over it.
 */
using UnityEngine;

namespace TexClusterForImage
{
	/// <summary>
	/// 読み込んだテクスチャをそのまま表示する。保持量が heapSize バイトを越えるときは先に未使用の物を解放する
	/// </summary>
	public sealed class ManagerOfDirect : ManagerBase
	{
		private readonly int heapSize_;
		private int usedSize_;

		public ManagerOfDirect(int heapSize)
		{
			heapSize_ = heapSize;
		}

		protected override Slot hold(Texture2D tex)
		{
			// Counts 4 bytes per pixel, so 512x256 is 524288 bytes; the size is stored in holder
			// so that drop subtracts the same amount.
			var size = tex.width * tex.height * 4;
			// The texture is held even if unloading the unused ones does not free enough space.
			if (heapSize_ < usedSize_ + size) unloadUnused();
			usedSize_ += size;
			return new Slot() { texture = tex, uvRect = new Rect(0f, 0f, 1f, 1f), holder = size };
		}

		protected override void drop(Slot slot)
		{
			usedSize_ -= (int)slot.holder;
			Resources.UnloadAsset(slot.texture);
		}
	}
}
