namespace Scenario {
using System;
using System.Collections;
using System.Collections.Generic;
using IO;
using PageCommon;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Avatar = Scenario.Character.Avatar;

/// <summary>
/// Ending stage: actors' pictures (chara_base image) on the stage's actor images, and per target a queue of
/// animator states that play in order. A tap (isClick) ends the state playing.
/// </summary>
public class EffectiveStage : MonoBehaviour {
	[SerializeField]
	private Animator[] targets_ = null;

	[SerializeField]
	private RawImage[] actorImages_ = null;

	private readonly Dictionary<int, List<string>> anims_ = new Dictionary<int, List<string>>();
	private Func<bool> isClick_ = () => false;

	public IDisposable AnimHandle { get; set; }

	/// <summary>The stage is drawn by the node's camera.</summary>
	public void setup(Camera camera, ScenarioNode node, Func<bool> isClick) {
		var canvas = GetComponentInChildren<Canvas>(true);
		if(null != canvas) {
			canvas.worldCamera = camera;
		}
		isClick_ = isClick ?? isClick_;
	}

	public void addAnim(int target, string animId) {
		if(!anims_.ContainsKey(target)) {
			anims_.Add(target, new List<string>());
		}
		anims_[target].Add(animId);
	}

	public void clearAnim(int target) {
		anims_.Remove(target);
	}

	/// <summary>Loads actor i's picture into actor image i; completes when all are shown.</summary>
	public UniRx.IObservable<Unit> setActor(Avatar[] actors, uint[] exActressIds) {
		var cb = Chara_BaseTableAccessor.Instance;
		var loads = new List<UniRx.IObservable<Unit>>();
		for(int i = 0; i < actors.Length && i < (actorImages_?.Length ?? 0); ++i) {
			var image = actorImages_[i];
			var path = cb.getImage(actors[i].CharaBaseId);
			loads.Add(AsyncAssetLoader.loadAssetBundleAsync(Configs.AssetPathConverter.convertAssetBundlePath(path))
				.loadAsync<Texture2D>(path)
				.Select(tex => { image.texture = tex; return Unit.Default; }));
		}
		return loads.Count == 0 ? Observable.Return(Unit.Default) : Observable.WhenAll(loads).Select(_ => Unit.Default);
	}

	/// <summary>Plays every target's queue; sends once when all have ended.</summary>
	public UniRx.IObservable<Unit> play() {
		return Observable.FromCoroutine(playing);
	}

	private IEnumerator playing() {
		foreach(var anim in anims_) {
			var animator = (anim.Key < (targets_?.Length ?? 0)) ? targets_[anim.Key] : null;
			if(null == animator) {
				continue;
			}
			foreach(var state in anim.Value) {
				animator.Play(state, 0, 0f);
				yield return null;
				while(animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f && !isClick_()) {
					yield return null;
				}
			}
		}
	}
}
}
