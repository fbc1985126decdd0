/*
 * Lists a festival's episodes and plays the tapped one. preLoadingProcess fills the static
 * backableData_g, putting the prologue first when the festival table names one, then the server's
 * non-null scenarios. setup then builds the rows from that cache, so the preload must have run
 * first. The cache outlives the page and is reused on return until the festival changes or
 * forceReload_ is set.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;
using Pages.Frame.QuestTop.SubPages.FestaScenaList.EpisodePlayer;
using Pages.Frame.QuestTop.SubPages.FestaScenaList.Holder;

namespace Pages.Frame.QuestTop.SubPages.FestaScenaList
{
	/// <summary>
	/// 祭のエピソード一覧: the festival's prologue and episodes from api_festa_get_scenarios; a tap
	/// plays the episode through the episode player.
	/// </summary>
	public sealed class Main :
		SubPageBaseT<
			Main,
			Main.StaticParameters,
			object/*PreLoadingPrm*/,
			object
		>
	{
		public class PreLoadingPrm {
			public uint fesId;
		}

		public class StaticParameters : StaticParametersBase
		{
			public override string PrefabName { get { return "QuestSubPageFestaScenaList"; } }
			public override string BgPrefabName { get { return null; } }
			/// <summary>
			/// Read from the static cache at each access, so it follows whichever festival the last
			/// preload stored.
			/// </summary>
			public override string BgmName { get { return Singleton<FestaTableAccessor>.Instance.getBgm(backableData_g.fesId); } }
			public override string Title { get { return null; } }

			/// <summary>Reuses the cached episodes of the same festival unless forceReload_ is set.</summary>
			public override IObservable<object> preLoadingProcess(object prm)
			{
				var arg = (PreLoadingPrm)prm;
				// A new nonzero festival drops the cached list; a null parameter or fesId 0 keeps
				// the previous festival. Example: loading festival 5 and then 0 reuses festival
				// 5's episodes.
				if (arg != null && arg.fesId != 0 && arg.fesId != backableData_g.fesId) {
					backableData_g.fesId = arg.fesId;
					backableData_g.scenas = null;
				}
				if (backableData_g.scenas != null && !forceReload_) {
					return base.preLoadingProcess(null);
				}
				// Cleared before the request, so later preloads reuse the cache unless
				// forceReload_ is set again.
				forceReload_ = false;

				var festaTbl = Singleton<FestaTableAccessor>.Instance;
				var param = new Dictionary<string, object> { { "festa_id", festaTbl.getId(backableData_g.fesId) } };
				return WebApi.Caller.api_festa_get_scenarios(param).Select(r => {
					var scenas = new List<ComuScenario>();
					var prolog = festaTbl.getPrologueScriptName(backableData_g.fesId);
					// No prologue name leaves the server's episodes as the whole list.
					if (!string.IsNullOrEmpty(prolog)) {
						scenas.Add(new ComuScenario(prolog));
					}
					if (r.Result.FestaScenarios != null) {
						scenas.AddRange(r.Result.FestaScenarios.Where(i => i != null).Select(i => new ComuScenario(i)));
					}
					backableData_g.scenas = scenas;
					return (object)null;
				});
			}
		}

		private class BackableData {
			public uint fesId;
			public List<ComuScenario> scenas;
		}

		private static BackableData backableData_g = new BackableData();

		[UnityEngine.SerializeField]
		private ScrollHolder holder_ = null;

		[UnityEngine.SerializeField]
		private Body episodePlayer_ = null;

		public override bool IsVisibleSubmitBtn { get { return false; } }

		public override COPView.Root.Info COPVInfo { get { return null; } }

		public void setup()
		{
			episodePlayer_.setup(texManager_);
			holder_.setup(texManager_, (ElemInfo info) => {
				Sound.Player.playSE("button_positive");
				if (!info.scena.IsOpen) {
					Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_EVENT_NOT_START"));
					return;
				}
				episodePlayer_.play(
					info.scena,
					hash => {
						foreach (var s in backableData_g.scenas.Where(s => s.scenarioUId == hash)) { s.readDone(); }
					},
					() => holder_.refreshShown(),
					null);
			});

			// Clearing first keeps a repeated setup from adding the rows twice.
			holder_.removeAll();
			// pushBack keeps the cache order, so the prologue, when present, comes first.
			foreach (var scena in backableData_g.scenas) {
				holder_.pushBack(new ElemInfo(scena));
			}
			holder_.resetViewPos(0.0f);
		}

		protected override bool onTappedBackBtnCore()
		{
			return true;
		}
	}
}
