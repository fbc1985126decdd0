/*
 * Fetches the accumulated frontier bonus for the party currently shown and opens a Body window
 * with it. show starts the request, and update must be called each frame to drive the open window.
 * The completion callback hands back the bonus result the window reports. Only one window may be
 * open at a time, and body_ tracks it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UniRx;
using UnityEngine;

using LoadingEffect = Common.LoadingEffect;
using WebApi;
using WebApi.Decoder;
using WebApi.Decoder.Api.Frontier;
using Pages.Frame.PartyTop;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.AccumReachedWin
{
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Windows/AccumReachedWin/Handler")]
	public sealed class Handler : MonoBehaviourEx
	{
		#region serialize field

		[SerializeField]
		Body bodyPrefab_;

		#endregion

		#region field

		Body body_;

		#endregion

		#region public

		public void show(Action<CommonFrontierAccumBonusType> onComplete)
		{
			// Calling show while a window is still open is an error. body_ is cleared only by the
			// window's completion callback or on destroy.
			if (null != body_) {
				Diagnostics.Error.stop(String.Empty);
			}

			var loading = LoadingEffect.play(LoadingEffect.Type.Connecting);

			//api
			var param = new Dictionary<string, object> {
				{ "party_number", PartyEditManager.Instance.showingNormalPartyIdx }
			};
			Caller.api_frontier_get_accum_bonus(param, null, false).Subscribe(r => {
				loading.Dispose();
				loading = null;

				body_ = Instantiate(bodyPrefab_, FramePageController.WindowRoot, false);
				body_.setup(
					r.Result.Detail.AccumBonus,
					StrId.cnv(r.Result.Detail.PartyPrivateCubes.Select(x => x.UnitId).ToArray()),
					StrId.cnv(r.Result.Detail.PartyPrivateCubes.Select(x => x.PrivateCube).ToArray()),
					ret => {
					// The reference is dropped before the caller is notified, so the caller may
					// call show again from inside onComplete.
					body_ = null;

					onComplete?.Invoke(ret);
				});
			});
		}

		public void update()
		{
			if(null == body_) {
				return;
			}

			body_.update();
		}

		#endregion

		void OnDestroy()
		{
			UnityEngine.Object.DestroyImmediate(body_?.gameObject);
			body_ = null;
		}
	}
}
