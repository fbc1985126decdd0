namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies.Street.Buildings {
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WebApi.Decoder;

/// <summary>
/// The town's building slots: each slot shows the model of its facility (the facility table's
/// prefab, from the festival's asset bundle); a build plays the slot's build animation first.
/// </summary>
public sealed class Manager : MonoBehaviourEx {
	public interface ISlot {
		uint bldId { get; }
		void playSelectAnim();
	}

	[SerializeField] private Slot[] slots_ = null;

	private string astBdlPath_;

	public void setup(string astBdlPath, IList<CommonFestaFacilityType> facilities) {
		astBdlPath_ = astBdlPath;
		for (var i = 0; i < slots_.Length; ++i) {
			if (i < facilities.Count) {
				setBuilding(i, StrId.cnv(facilities[i].FacilityId), facilities[i].ReleaseTime, false, null);
			} else {
				slots_[i].clear();
			}
		}
	}

	public ISlot getSlot(int slotIdx) {
		return slotIdx < slots_.Length ? slots_[slotIdx] : null;
	}

	/// <summary>cb runs once the model is in place (after the build animation when withAnim).</summary>
	public void setBuilding(int slotIdx, uint bldId, long releaseTime, bool withAnim, Action cb) {
		var slot = slots_[slotIdx];
		var prefabName = Singleton<Festa_FacilityTableAccessor>.Instance.getPrefabName(bldId);
		// A facility not yet released shows no model until the page reloads after its release time.
		if (string.IsNullOrEmpty(prefabName) || Timer.ServerClock.CurrentUTS < releaseTime) {
			slot.clear(bldId);
			cb?.Invoke();
			return;
		}
		IO.AsyncAssetLoader.loadAssetBundleAssetAsync<GameObject>(astBdlPath_, prefabName)
			.Subscribe(prefab => slot.set(bldId, prefab, withAnim, cb))
			.AddTo(gameObject);
	}

	public void update(float dt) {
		foreach (var s in slots_) s.update(dt);
	}

	[Serializable]
	private sealed class Slot : ISlot {
		[SerializeField] private Transform root_ = null;
		[SerializeField] private Animator anim_ = null;
		[SerializeField] private float buildTime_ = 1f;

		private GameObject model_;
		private float buildRest_ = -1f;
		private Action onBuilt_;

		public uint bldId { get; private set; }

		public void clear(uint id = 0) {
			bldId = id;
			if (model_ != null) Destroy(model_);
			model_ = null;
		}

		public void set(uint id, GameObject prefab, bool withAnim, Action cb) {
			clear(id);
			model_ = Instantiate(prefab, root_, false);
			if (withAnim) {
				if (anim_ != null) anim_.SetTrigger("Build");
				buildRest_ = buildTime_;
				onBuilt_ = cb;
			} else {
				cb?.Invoke();
			}
		}

		public void playSelectAnim() {
			if (anim_ != null) anim_.SetTrigger("Select");
		}

		public void update(float dt) {
			if (buildRest_ < 0f) return;
			buildRest_ -= dt;
			if (0f <= buildRest_) return;
			var cb = onBuilt_;
			onBuilt_ = null;
			cb?.Invoke();
		}
	}
}
}
