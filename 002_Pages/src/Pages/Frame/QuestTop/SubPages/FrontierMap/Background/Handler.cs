using UniRx;
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Background
{
	/// <summary>
	/// The background of the map (the map table's bg prefab): loaded per map, kept under the camera, with its opening animation.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Background/Handler")]
	public sealed class Handler : MonoBehaviourEx
	{
		static readonly int aNHashOpening_g = Animator.StringToHash("Opening");

		GameObject body_;
		uint mapId_;

		/// <summary>The same map keeps the background it has.</summary>
		public IObservable<Unit> build(uint mapId)
		{
			if (body_ != null && mapId_ == mapId) {
				return Observable.ReturnUnit();
			}
			if (body_ != null) {
				Destroy(body_);
				body_ = null;
			}
			mapId_ = mapId;
			return SceneResources.loadAsync<GameObject>(Singleton<Frontier_MapTableAccessor>.Instance.getBgPrefab(mapId)).Select(prefab => {
				body_ = Instantiate(prefab, transform, false);
				return Unit.Default;
			});
		}

		/// <summary>The background follows the camera on the ground plane.</summary>
		public void update(CamController.CamData camData)
		{
			if (body_ == null) { return; }
			body_.transform.localPosition = new Vector3(camData.Pos.x, 0.0f, camData.Pos.z);
		}

		/// <summary>Plays the background's opening, to its Idle state; a background with no animator has none.</summary>
		public IObservable<Unit> showOpening(CamController.CamData camData)
		{
			update(camData);
			var anim = body_ != null ? body_.GetComponent<Animator>() : null;
			if (anim == null) {
				return Observable.ReturnUnit();
			}
			anim.SetTrigger(aNHashOpening_g);
			return Observable.EveryUpdate()
				.First(_ => anim.GetCurrentAnimatorStateInfo(0).shortNameHash == Common.AnimNHash.Idle)
				.Select(_ => Unit.Default);
		}
	}
}
