/*
 * Packs many source textures into a fixed number of shared atlas textures and gives each object
 * that uses one the UV offset and scale of its region. A caller's allocation parameter is claimed
 * by the first binder whose allocateObjInit accepts it, and that binder's CoreAllocationParam then
 * goes to allocateAndMergeObjTexListAutoRetry. That method drops duplicates and textures already
 * present, copies the rest into the first atlas with room, and re-packs every atlas from scratch
 * when something does not fit. Each _AllocationInfo keeps a linked list of the objects using its
 * texture; the atlas region is freed once that list is empty and the texture is not pinned.
 * Textures that never fit are shown through a placeholder region, and Dispose must run before
 * finalization.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PMath;
using UnityEngine;
using Diagnostics;
using Container;

namespace MergedTex
{
	public class Manager : IDisposable
	{
		/// <summary>
		/// Binders receive this manager as parent before any allocation; each of the textureNum
		/// atlases gets its own allocator built from the same width and bit indices.
		/// </summary>
		public Manager(int textureWidth, byte minElemHBitIndex, byte maxElemHBitIndex, int textureNum, BinderBase[] binders)
		{
			foreach (var b in binders) b.setParent(this);
			textureSets_ = new _TextureSet[textureNum];
			for (var i = 0; i < textureSets_.Length; ++i) textureSets_[i] = new _TextureSet(textureWidth, minElemHBitIndex, maxElemHBitIndex);
			binders_ = binders;
		}
		/// <summary>
		/// Returns a snapshot array of the atlas textures, in the same order as the texture sets
		/// are searched for free space.
		/// </summary>
		public IEnumerable<Texture2D> Textures { get { return textureSets_.Select(i => i.locatedTex.Texture).ToArray(); } }
		/// <summary>
		/// Releases every object still linked to any texture through the binder it was registered
		/// with, and returns the infos to the pool; a second call throws.
		/// </summary>
		public virtual void Dispose() {
			if (isDisposed_) throw new InvalidOperationException();
			foreach (var ii in objAllocateInfos_) {
				for (var i = ii.Value.objects; i != null; i = i.next) i.binder.releaseOnlyObjCore(i.obj);
				objAllocationInfoPool_.free(ii.Value);
			}
			if (memIsFullTexAllocInfo_ != null) {
				objAllocationInfoPool_.free(memIsFullTexAllocInfo_);
				memIsFullTexAllocInfo_ = null;
			}
			foreach (var i in textureSets_) i.Dispose();
			isDisposed_ = true;
		}

		/// <summary>
		/// Also true for pinned textures with no objects, and for textures that did not fit, since
		/// those are recorded too.
		/// </summary>
		public bool isAlreadyAllocated(uint texNameHash) {
			return objAllocateInfos_.ContainsKey(texNameHash);
		}
		/// <summary>
		/// The first pass builds CAPs in the same order as alcPrms, and the second pass matches
		/// them by index i, so alcPrms must enumerate the same sequence twice.
		/// </summary>
		public void allocObj(IEnumerable<BinderBase.IAllocationParam> alcPrms) {
			var CAPs = temporaryCAPListPool_.alloc();
			CAPs.Clear();
			foreach (var j in alcPrms) {
				var done = false;
				BinderBase.CoreAllocationParam cap;
				for (var k = 0; k < binders_.Length; ++k) {
					var b = binders_[k];
					if (!b.allocateObjInit(j, out cap)) continue;
					CAPs.Add(cap);
					done = true;
					break;
				}
				if (!done) { Error.stop("not supported type of allocation: " + j.GetType().Name); return; }
			}
			// All textures of the batch are merged before any object is created, so a re-pack
			// caused by this batch happens before these objects receive UVs.
			allocateAndMergeObjTexListAutoRetry(CAPs);
			{
				var i = 0;
				foreach (var alcPrm in alcPrms) {
					// OnlyPinTexture only reserves the texture; no result object is created or
					// linked.
					if (alcPrm.Mode != BinderBase.AllocationMode.OnlyPinTexture) {
						var obj = CAPs[i].binder.onlyCreateResultObjCore(alcPrm);
						applyToObj(CAPs[i].texNameHash, obj, CAPs[i].binder);
					}
					++i;
				}
			}
		}
		/// <summary>
		/// Single-parameter path: the first binder that accepts the parameter handles it, and the
		/// loop returns right after.
		/// </summary>
		public void allocObj(BinderBase.IAllocationParam alcPrm) {
			BinderBase.CoreAllocationParam cap;
			for (var i = 0; i < binders_.Length; ++i) {
				var binder = binders_[i];
				if (!binder.allocateObjInit(alcPrm, out cap)) continue;
				
				var CAPs = temporaryCAPListPool_.alloc();
				CAPs.Clear();
				CAPs.Add(cap);
				allocateAndMergeObjTexListAutoRetry(CAPs);
				temporaryCAPListPool_.free(CAPs);
				
				if (alcPrm.Mode != BinderBase.AllocationMode.OnlyPinTexture) {
					var obj = binder.onlyCreateResultObjCore(alcPrm);
					applyToObj(cap.texNameHash, obj, binder);
				}
				return;
			}
			Error.stop("not supported type of allocation: " + alcPrm.GetType().Name);
		}
		/// <summary>
		/// The binder that recognises the object reports its texture hash; unrecognised objects
		/// stop with an error.
		/// </summary>
		public void deallocObj(System.Object obj) {
			uint texHash;
			for (var i = 0; i < binders_.Length; ++i) {
				var binder = binders_[i];
				if (!binder.deallocateObjInit(obj, out texHash)) continue;
				deallocObjCore(texHash, obj);
				return;
			}
			Error.stop("not supported type of deallocation: " + obj.GetType().Name);
		}
		/// <summary>
		/// Draws each atlas as a square of side 128*scale, at least 5 px, from right to left along
		/// the bottom edge with a 1 px gap; at scale 1 the first one starts at Screen.width - 133.
		/// </summary>
		public void showDebugGUI(float scale = 1f) {
			var w = Mathf.Max((int)(128 * scale), 5); var x = Screen.width - w - 5;
			foreach (var i in Textures) {
				GUI.DrawTexture(new Rect(x, Screen.height - w - 5, w, w), i);
				x -= (w + 1);
			}
		}
		/// <summary>
		/// Every texture is marked pinned, so it stays in an atlas even when no object uses it,
		/// until a deallocation finds it unpinned.
		/// </summary>
		public void precacheTextures(IEnumerable<Texture2D> textures) {
			var binder = new BinderForTexture(textures, false);
			var alcParams = temporaryCAPListPool_.alloc();
			alcParams.Clear();
			foreach (var i in textures) {
				var p = new BinderBase.CoreAllocationParam(CRC32.compute(i.name), i.name, true, binder);
				alcParams.Add(p);
			}
			allocateAndMergeObjTexListAutoRetry(alcParams);
			temporaryCAPListPool_.free(alcParams);
		}
		
		
		
		//	protected impl.
		//
		protected _TextureSet[] textureSets_;
		/// <summary>
		/// Region of the placeholder texture; it is kept outside objAllocateInfos_ and is reloaded
		/// first after every re-pack.
		/// </summary>
		protected _AllocationInfo memIsFullTexAllocInfo_;
		/// <summary>
		/// Keyed by texture name hash; holds one entry per texture, including those that got no
		/// atlas region.
		/// </summary>
		protected Dictionary<uint, _AllocationInfo> objAllocateInfos_ = new Dictionary<uint, _AllocationInfo>();
		private BinderBase[] binders_;
		private FlexibleObjectPool<List<BinderBase.CoreAllocationParam>> temporaryCAPListPool_ = new FlexibleObjectPool<List<BinderBase.CoreAllocationParam>>(1, new List<BinderBase.CoreAllocationParam>(), a => new List<BinderBase.CoreAllocationParam>());
		private FlexibleObjectPool<_AllocationInfo> objAllocationInfoPool_ = new FlexibleObjectPool<_AllocationInfo>(1, new _AllocationInfo(), a => new _AllocationInfo());
		private bool isDisposed_;
		/// <summary>
		/// Within one batch a repeated hash is merged, and a pinned duplicate replaces the earlier
		/// entry; a hash already allocated only has its pinned flag raised.
		/// </summary>
		protected void allocateAndMergeObjTexListAutoRetry(List<BinderBase.CoreAllocationParam> paramList) {
			if (isDisposed_) throw new InvalidOperationException();
			var tempList = temporaryCAPListPool_.alloc();
			tempList.Clear();
			foreach (var i in paramList) {
				var same = false;
				for (var j = 0; j < tempList.Count; ++j) {
					if (tempList[j].texNameHash == i.texNameHash) {
						same = true;
						if (i.isPinned) tempList[j] = i;
						break;
					}
				}
				if (!same) {
					_AllocationInfo ai0;
					if (objAllocateInfos_.TryGetValue(i.texNameHash, out ai0)) {
						ai0.isPinned |= i.isPinned;
					} else {
						tempList.Add(i);
					}
				}
			}
			if (tempList.Count != 0) {
				// A non-null result lists textures that found no room; the fallback below rebuilds
				// every atlas, including the entries just added.
				var notAllocatedTextureNames = allocateAndMergeObjTexList(tempList);
				if (notAllocatedTextureNames != null) {
					var oldObjAllocInfos = objAllocateInfos_.ToArray();
					objAllocateInfos_ = new Dictionary<uint, _AllocationInfo>();
					memIsFullTexAllocInfo_ = null;
					// Resetting replaces each allocator with an empty one, so all old regions are
					// forgotten; the pixels are simply overwritten by the next writes.
					for (var i = 0; i < textureSets_.Length; ++i) textureSets_[i].resetAllocator();
					// Sorts the infos by texture height ascending and then reverses them, so the
					// tallest are placed first; heights 32, 128, 64 are placed as 128, 64, 32.
					Array.Sort(oldObjAllocInfos.Select(i => i.Value.texH).ToArray(), oldObjAllocInfos);
					oldObjAllocInfos = oldObjAllocInfos.Reverse().ToArray();
					notAllocatedTextureNames = allocateAndMergeObjTexList(oldObjAllocInfos.Select(i => new BinderBase.CoreAllocationParam(i.Key, i.Value.texName, i.Value.isPinned, i.Value.oneOfBinder)).ToList());
					if (notAllocatedTextureNames != null) {
						var s = (string)null;
						foreach (var i in notAllocatedTextureNames) s = s != null ? s + ", " + i : i;
            		}
					foreach (var i in oldObjAllocInfos) {
						// applyToObj computes new UVs from the rebuilt entry and pushes fresh
						// nodes onto it; the next assignment then replaces that list with the old
						// chain, so each entry keeps the same nodes in the same order.
						for (var j = i.Value.objects; j != null; j = j.next) applyToObj(i.Key, j.obj, j.binder);
						objAllocateInfos_[i.Key].objects = i.Value.objects;	// move descending object linkage.
					}
				}
			}
			temporaryCAPListPool_.free(tempList);
		}
		/// <summary>
		/// Unlinks one object; only when the texture is unpinned and has no objects left is its
		/// region returned to the allocator and its info to the pool. The binder's release always
		/// runs last.
		/// </summary>
		protected void deallocObjCore(uint texNameHash, System.Object obj) {
			if (isDisposed_) throw new InvalidOperationException();
			_AllocationInfo ai;
			if (!objAllocateInfos_.TryGetValue(texNameHash, out ai)) { Error.stop("the object is already removed or not allocated! : " + obj); return; }
			var binder = ai.removeObj(obj);
			if (!ai.isPinned && ai.objects == null) {
				//	delete reference counter lower 0 , delete from memory.
				if (ai.allocElement != null) ai.texSet.texAllocator.deallocate(ai.allocElement);
				objAllocateInfos_.Remove(texNameHash);
				objAllocationInfoPool_.free(ai);	// AllocationInformationの再利用
			}
			binder.releaseOnlyObjCore(obj);
		}
		/// <summary>
		/// Requires the hash to be present in objAllocateInfos_, because the indexer throws
		/// otherwise; the object is then linked at the head of the entry's list.
		/// </summary>
		protected void applyToObj(uint texNameHash, System.Object obj, BinderBase binder) {
			if (isDisposed_) throw new InvalidOperationException();
			var ai = objAllocateInfos_[texNameHash];
			if (ai.allocElement == null) {
				// A texture without a region uses the placeholder: offset is the region position
				// plus half a texel, scale is size minus one, both divided by atlas width; a 64x64
				// region at (256,0) in a 1024 atlas gives offset (0.2505, 0.0005) and scale
				// 0.0615.
				var memTex = memIsFullTexAllocInfo_.texSet.locatedTex;
				binder.applyToObjWithParamCore(ai, obj, memTex, ((Vector2)(new Vector2(0.5f + memIsFullTexAllocInfo_.allocElement.PosX, 0.5f + memIsFullTexAllocInfo_.allocElement.PosY) / memTex.Width)), ((Vector2)(new Vector2(memIsFullTexAllocInfo_.texW - 1, memIsFullTexAllocInfo_.texH - 1) / memTex.Width)));
			} else {
				var locatedTex = ai.texSet.locatedTex;
				Vector2 offset, scale;
				binder.calcUVOffsetAndScale(ai, locatedTex, out offset, out scale);
				binder.applyToObjWithParamCore(ai, obj, locatedTex, offset, scale);
			}
			ai.addObjFirst(obj, binder);
		}
		/// <summary>
		/// Reports through Error.stop when the manager is collected without Dispose having been
		/// called.
		/// </summary>
		~Manager() {
			if (!isDisposed_) Error.stop("解放されていません");
		}
		




		/// <summary>
		/// Loads the placeholder from Resources when none is present and places it first as a
		/// pinned entry, then unloads the asset once its pixels are copied. Every parameter is
		/// recorded in objAllocateInfos_ whether or not it fit, so Dictionary.Add throws on a
		/// duplicate hash; this is why the caller removes duplicates first.
		/// </summary>
		private IEnumerable<string> allocateAndMergeObjTexList(List<BinderBase.CoreAllocationParam> paramList) {
			var notAllocatedTextureName = (List<string>)null;
			if (memIsFullTexAllocInfo_ == null) {
				const string memTexName = "Common/memoryIsFullTex";
				var memTex = Resources.Load<Texture2D>(memTexName);
				if (memTex == null) { Error.stop(); return null; }
				memIsFullTexAllocInfo_ = tryAllocateAndMergeTexOne(CRC32.compute(memTexName), memTexName, memTex, true, null);
				// The placeholder is placed into empty or reset atlases first, so failing to fit
				// here means it is larger than any atlas.
				if (memIsFullTexAllocInfo_.allocElement == null) throw new System.SystemException();
				Resources.UnloadAsset(memTex);
			}
			foreach (var i in paramList) {
				// The loaded wrapper is disposed at the end of each iteration, after its pixels
				// have been copied into the atlas.
				using (var loadedTex = i.binder.loadTex(i.texName)) {
					if (loadedTex.texture == null) { Error.stop(" texture : " + i.texName + " is not found"); return null; }
					var t = tryAllocateAndMergeTexOne(i.texNameHash, i.texName, loadedTex.texture, i.isPinned, i.binder);
					if (t.allocElement == null) {
						if (notAllocatedTextureName == null) {
							notAllocatedTextureName = new List<string>();
							notAllocatedTextureName.Add(loadedTex.name);
						} else {
							notAllocatedTextureName.Add(loadedTex.name);
						}
					}
					objAllocateInfos_.Add(i.texNameHash, t);
				}
			}
			// Uploads every atlas once per pass, after all writes, rather than once per texture.
			for (var i = 0; i < textureSets_.Length; ++i) textureSets_[i].locatedTex.apply();
			return notAllocatedTextureName;
		}
		/// <summary>
		/// First fit across texture sets in order; on success the whole source is copied to the
		/// allocated position.
		/// </summary>
		private _AllocationInfo tryAllocateAndMergeTexOne(uint texNameHash, string texName, Texture2D srcTex, bool isPinned, BinderBase oneOfBinder) {
			var ai = objAllocationInfoPool_.alloc();
			for (var i = 0; i < textureSets_.Length; ++i) {
				var texSet = textureSets_[i];
				var e = texSet.texAllocator.allocate((uint)srcTex.width, (uint)srcTex.height);
				if (e != null) {
					texSet.locatedTex.write(srcTex, (int)e.PosX, (int)e.PosY, new Rect(0, 0, srcTex.width, srcTex.height));
					ai.setup(texNameHash, texName, e, texSet, srcTex.width, srcTex.height, isPinned, oneOfBinder);
					return ai;
				}
			}
			// Without room, the info still records size, name and pinned flag, which the re-pack
			// sort and later re-allocation use.
			ai.setup(texNameHash, texName, null, null, srcTex.width, srcTex.height, isPinned, oneOfBinder);
			return ai;
		}
	}



	/// <summary>
	/// Pairs one atlas texture with its region allocator; the bit indices are stored so
	/// resetAllocator can build a new empty allocator of the same shape.
	/// </summary>
	public class _TextureSet : IDisposable
	{
		public LocatedBitBltTexture locatedTex;
		public TextureAllocator texAllocator;
		private byte minElemHBitIndex_, maxElemHBitIndex_;
		public _TextureSet(int texWidth, byte minElemHBitIndex, byte maxElemHBitIndex) {
			minElemHBitIndex_ = minElemHBitIndex;
			maxElemHBitIndex_ = maxElemHBitIndex;
			locatedTex = new LocatedBitBltTexture(texWidth);
			resetAllocator();
		}
		public void Dispose() {
			if (locatedTex != null) locatedTex.Dispose();
			locatedTex = null;
		}
		public void resetAllocator() {
			texAllocator = new TextureAllocator((uint)locatedTex.Width, minElemHBitIndex_, maxElemHBitIndex_);
		}
	}
	/// <summary>
	/// Per-texture record: its region and atlas (both null when it did not fit), its source size,
	/// and a doubly linked list of using objects with the newest at the head.
	/// </summary>
	public sealed class _AllocationInfo
	{
		public TextureAllocator.IElement allocElement;
		public _TextureSet texSet;
		public uint texNameHash;
		public string texName;
		public int texW, texH;
		public LinkedObjNode objects;
		public bool isPinned;
		public BinderBase oneOfBinder;
		public sealed class LinkedObjNode
		{
			public System.Object obj;
			public BinderBase binder;
			public LinkedObjNode prev, next;
			public void setup(System.Object obj, BinderBase binder, _AllocationInfo.LinkedObjNode prev, _AllocationInfo.LinkedObjNode next) {
				this.obj = obj;
				this.binder = binder;
				this.prev = prev;
				this.next = next;
			}
		}
		/// <summary>
		/// Free nodes shared by all infos, chained through next; removeObj pushes onto it and
		/// addObjFirst pops from it.
		/// </summary>
		private static LinkedObjNode linkedObjNodePool_g;
		public _AllocationInfo() {
		}
		/// <summary>
		/// Infos are reused from a pool, so setup expects the object list to be already empty.
		/// </summary>
		public void setup(uint texNameHash, string texName, TextureAllocator.IElement allocElement, _TextureSet texSet, int texW, int texH, bool isPinned, BinderBase oneOfBinder) {
			if (objects != null) Error.stop();
			this.texNameHash = texNameHash;
			this.texName = texName;
			this.allocElement = allocElement;
			this.texSet = texSet;
			this.texW = texW;
			this.texH = texH;
			this.isPinned = isPinned;
			this.oneOfBinder = oneOfBinder;
		}
		/// <summary>
		/// Takes a node from the shared free list, or creates one, and pushes it as the new head,
		/// fixing the old head's prev link.
		/// </summary>
		public void addObjFirst(System.Object obj, BinderBase binder) {
			LinkedObjNode lon;
			if (linkedObjNodePool_g == null) lon = new LinkedObjNode();
			else {
				lon = linkedObjNodePool_g;
				linkedObjNodePool_g = lon.next;
			}
			lon.setup(obj, binder, null, this.objects);
			this.objects = lon;
			if (this.objects.next != null) this.objects.next.prev = this.objects;
		}
		/// <summary>
		/// Linear search by reference; the matching node is unlinked, cleared and pushed onto the
		/// free list, and the binder it was linked with is returned for the caller's release.
		/// </summary>
		public BinderBase removeObj(System.Object obj) {
			for (var i = this.objects; i != null; i = i.next) {
				if (i.obj == obj) {
					var binder = i.binder;
					if (i.prev == null) this.objects = i.next;
					else i.prev.next = i.next;
					if (i.next != null) i.next.prev = i.prev;
					i.setup(null, null, null, linkedObjNodePool_g);
					linkedObjNodePool_g = i;
					return binder;
				}
			}
			Error.stop("the object is already removed or not allocated! : " + obj); return null;
		}
	}
}
