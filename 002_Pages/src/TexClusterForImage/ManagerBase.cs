/*
 * Counts how many images use each cached texture slot, by key. bind reuses a held key or asks the
 * subclass to hold a new texture, bindHolding points the RawImage at the slot's texture and UV
 * rect and adds a reference, and unbind removes one. Slots at zero stay cached until unloadUnused
 * or Dispose passes them to the subclass's drop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TexClusterForImage
{
	/// <summary>
	/// 読み込んだテクスチャを保持して RawImage に表示させる置き場。キーごとに使っている数を数え、
	/// 誰も使わなくなった物は unloadUnused で解放する
	/// </summary>
	public abstract class ManagerBase : IDisposable
	{
		protected sealed class Slot
		{
			public Texture2D	texture;
			public Rect			uvRect;
			public int			refCount;
			public object		holder;
		}

		protected Dictionary<ulong, Slot> slots_ = new Dictionary<ulong, Slot>();

		public bool isHolding(ulong key) { return slots_.ContainsKey(key); }

		/// <summary>既に持っているキーを image に表示する</summary>
		public void bindHolding(ulong key, RawImage image)
		{
			// The key must already be held, or the indexer throws KeyNotFoundException.
			var s = slots_[key];
			++s.refCount;
			image.texture	= s.texture;
			image.uvRect	= s.uvRect;
		}

		/// <summary>読み込んだ tex を持って image に表示する。持てない物なら false</summary>
		public bool bind(ulong key, Texture2D tex, RawImage image)
		{
			if (isHolding(key)) { bindHolding(key, image); return true; }
			var s = hold(tex);
			if (s == null) return false;
			slots_.Add(key, s);
			bindHolding(key, image);
			return true;
		}

		public void unbind(ulong key)
		{
			Slot s;
			// The count never goes below zero, so an extra unbind leaves it at zero.
			if (slots_.TryGetValue(key, out s) && 0 < s.refCount) --s.refCount;
		}

		public void unloadUnused()
		{
			// Keys are collected first because a Dictionary cannot be changed while it is being
			// enumerated.
			var keys = new List<ulong>();
			foreach (var i in slots_) if (i.Value.refCount == 0) keys.Add(i.Key);
			foreach (var k in keys) { drop(slots_[k]); slots_.Remove(k); }
		}

		public virtual void Dispose()
		{
			foreach (var i in slots_) drop(i.Value);
			slots_.Clear();
		}

		protected abstract Slot hold(Texture2D tex);
		protected abstract void drop(Slot slot);
	}
}
