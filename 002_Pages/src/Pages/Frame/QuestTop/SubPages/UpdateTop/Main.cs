/*
 * Shows the multiplayer chapter list, with recommended-match, room-ID search and followed-players
 * search buttons. preLoadingProcess runs two chained requests: first the parts for the multi quest
 * and multi event types, then the chapters of those parts. Both results are cached in the static
 * backableData_g, and later loads reuse the cache until forceReload_ is set. setup wires the tap
 * callback to onSelected and fills the list from the cached chapters. Each button first checks
 * multiplayer suppression, and each successful join opens the battle room with a fade.
 */
namespace Pages.Frame.QuestTop.SubPages.UpdateTop
{
	using Common.PageLayout;
	using Config;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UI;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;
	using WebApi.Decoder.Api.Matching;
	using WebApi.Decoder.Api.Quest;
	using WebApi.Decoder;
	using Caller = WebApi.Caller;
	using TexCls = TexClusterForImage.ManagerRoot;

	/// <summary>
	/// メインクラス.
	/// </summary>
	public sealed class Main : SubPages.SubPageBaseT<Main, Main.StaticParameters, object, object>
	{
		[SerializeField]
		private Holder.ScrollHolder holder_ = null;
		[SerializeField]
		private UIButtonEx recommendBtn_ = null;
		[SerializeField]
		private UIButtonEx idSearchBtn_ = null;
		[SerializeField]
		private UIButtonEx frendSearchBtn_ = null;

		private const float WAIT_MIN_SEC_LOADING = 3f;
		
		/// <summary>
		/// BackableData.
		/// </summary>
		private class BackableData
		{
			/// <summary>
			/// partDataList stays null until the first load; preLoadingProcess checks it to decide
			/// whether to fetch.
			/// </summary>
			public CommonQuestPartInfoType[] partDataList;	// part一覧.
			public CommonQuestChapterType[] chapters;		// chapter一覧.
		}
		/// <summary>
		/// backableData.
		/// </summary>
		private static BackableData backableData_g = new BackableData();
		

		/// <summary>
		/// StaticParameters.
		/// </summary>
		public class StaticParameters : StaticParametersBase
		{
			/// <summary>
			/// Prefab名.
			/// </summary>
			public override string PrefabName { get { return "QuestSubPageUpdateTop"; } }
			/// <summary>
			/// BG-Prefab名.
			/// </summary>
			public override string BgPrefabName { get { return null; } }
			/// <summary>
			/// BGM名.
			/// </summary>
			public override string BgmName { get { return "bgm_quest_page"; } }
			/// <summary>
			/// タイトル名.
			/// </summary>
			public override string Title { get { return null; } }

			/// <summary>
			/// ロード前処理.
			/// </summary>
			/// <param name="prm">パラメータ.</param>
			public override UniRx.IObservable<object> preLoadingProcess(object prm)
			{
				// A cached part list skips both requests unless a reload was forced; the flag is
				// cleared only on the fetching path.
				if (null != backableData_g.partDataList && !this.forceReload_) {
					// 既にロード済み.
					return base.preLoadingProcess(null);
				}
				this.forceReload_ = false;
				// リセット.
				
				// Web通信生成.
				List<Dictionary<string, object>> conds = new List<Dictionary<string, object>>();
				conds.Add(new Dictionary<string, object>{
					{ "quest_type", QuestType.MultiQuest.Index }
				});
				conds.Add(new Dictionary<string, object>{
					{ "quest_type", QuestType.MultiEvent.Index }
				});
				var param = new Dictionary<string, object>{
					{ "conditions", conds }
				};
				
				// Observableを返す.
				return Caller
					.api_quest_get_parts(param)
					.Select(ret => {
						// Keeps only the parts that have an entry in the part table.
						backableData_g.partDataList = ret.Result.Parts.Where(i => 
							{ return Update_Quest_PartTableAccessor.Instance.containsKey(i.PartId); })
							.ToArray();
						return backableData_g.partDataList;
					})
					.SelectMany((ret) => {
						// The chapter request starts only after the parts arrive and sends one
						// condition per kept part. If no part was kept, the conditions list is
						// sent empty.
						var cond_IEnum = new List<Dictionary<string, object>>();
						for (int i = 0; ret.Length > i; ++i) {
							cond_IEnum.Add(new Dictionary<string, object> {
								{ "quest_type", ret[i].QuestType },
								{ "part_id", ret[i].PartId }
							});
						}
						var param_IDic = new Dictionary<string, object>{
							{ "conditions", cond_IEnum }
						};
						return Caller
							.api_quest_get_chapters(param_IDic)
							.Select(r => {
								backableData_g.chapters = r.Result.Chapters.ToArray();
								return backableData_g.chapters;
							});
					})
					.Select(ret => {
						// The loaded chapters stay in backableData_g; the observable only emits
						// null.
						return null as object;
					});
			}
		}



		
		/// <summary>
		/// タブキーの有無.
		/// </summary>
		public override bool IsVisibleSubmitBtn { get { return false; } }



		/// <summary>
		/// Captured once in setup; the recommend button reads this stored result.
		/// </summary>
		private BattleReadyCheck.Result readyCheck_ = null;
		
		/// <summary>
		/// 初期化処理.
		/// </summary>
		/// <param name="onSelected">onSelected.</param>
		public void setup(
			Action<QuestType, uint, uint> onSelected)
		{
			this.readyCheck_ = BattleReadyCheck.evaluate();
			
			this.holder_.setup(
				this.texManager_,
				(info) => {
					Sound.Player.playSE("button_positive");
					// Part and chapter ids are converted with StrId.cnv before reaching
					// onSelected.
					onSelected(
						info.questType,
						StrId.cnv(info.partId),
						StrId.cnv(info.id));
				});
			this.resetupList(0.0f);

			this.recommendBtn_.onClick.AddListener(() => {
				if (!this.Parent.checkSuppression(Common.Suppression.Mode.Multi, "SYSTEM_MSG_SPR_QUE_MLT")) {
					return;
				}

				if (this.readyCheck_.errorArmCapOver) {
					// ギアオーバー.
					SubPages.GearOverWin.Body.create(
						FramePageController.WindowRoot);
				} else {
					var lfx = Common.LoadingEffect.play(
						Common.LoadingEffect.Type.Connecting);
					// Only the party number is sent, with no part or chapter. AddTo ties the
					// subscription to this GameObject, so the subscription is disposed when the
					// GameObject is destroyed.
					Caller
						.api_matching_recommended_join_lobby(new Dictionary<string, object>{
							{ "party_number", Pages.Frame.PartyTop.PartyEditManager.Instance.showingNormalPartyIdx }
						})
						.Subscribe((r) => {
							lfx.Dispose();
							if (RandomJoinStatus.isSucress(r.Result.State)) {
								// 成功.
								this.parent_.ParentPage.transWithFading<BattleRoomPage>(
									new Pages.Frame.BattleRoom.MainPage.MainPageOpenParam(
										QuestType.getFromIndex(r.Result.Lobby.QuestType),
										StrId.cnv(r.Result.Lobby.SectionId),
										r.Result.Lobby,
										null,
										false));
							} else {
								// 失敗.
								RandomJoinStatus.openErrorWin(r.Result.State);
							}
						})
						.AddTo(this.gameObject);
				}
			});

			this.idSearchBtn_.onClick.AddListener(() => {
				if (!this.Parent.checkSuppression(Common.Suppression.Mode.Multi, "SYSTEM_MSG_SPR_QUE_MLT")) {
					return;
				}

				// Filled in by the second callback of create. The response handler closes the
				// window through this captured variable, and the null check covers a window that
				// was never set.
				QuestTop.IDSearchWin.Body window = null;
				QuestTop.IDSearchWin.Body.create(
					(roomId) => {
						var lfx = Common.LoadingEffect.play(
							Common.LoadingEffect.Type.Connecting);
						Caller
							.api_matching_join_lobby(new Dictionary<string, object>{
								{ "room_id", roomId }
							})
							.Subscribe((r) => {
								lfx.Dispose();
								if (JoinStatus.isSucress(r.Result.State)) {
									// 成功.
									this.parent_.ParentPage.transWithFading<BattleRoomPage>(
										new Pages.Frame.BattleRoom.MainPage.MainPageOpenParam(
											QuestType.getFromIndex(r.Result.Lobby.QuestType),
											StrId.cnv(r.Result.Lobby.SectionId),
											r.Result.Lobby,
											null,
											false));
								} else {
									// 失敗.
									JoinStatus.openErrorWin(r.Result.State);
								}
								// Closes the search window after the response, whether the join
								// succeeded or failed.
								window?.close(null,true);
							})
							.AddTo(this.gameObject);
					},
					(a) => {
						window = a; });
			});

			this.frendSearchBtn_.onClick.AddListener(() => {
				if (!this.Parent.checkSuppression(Common.Suppression.Mode.Multi, "SYSTEM_MSG_SPR_QUE_MLT")) {
					return;
				}

				// The followed-players window supplies a lobby directly, so the battle room opens
				// without another request here.
				Common.RoomListWin.Body.showMultiFolow(
					this.texManager_,
					(lobbyInfo) => {
						this.parent_.ParentPage.transWithFading<BattleRoomPage>(
							new Pages.Frame.BattleRoom.MainPage.MainPageOpenParam(
								QuestType.getFromIndex(lobbyInfo.QuestType),
								StrId.cnv(lobbyInfo.SectionId),
								lobbyInfo,
								null,
								false));
					});
			});
		}

		/// <summary>
		/// BackBtn操作.
		/// </summary>
		protected override bool onTappedBackBtnCore()
		{
			// Allows back navigation without marking any reload.
			return true;
		}


		/// <summary>
		/// リスト再構成.
		/// </summary>
		/// <param name="viewPos">進みを合わせるか.</param>
		private void resetupList(float viewPos)
		{
			this.holder_.removeAll();

			// Every cached chapter is listed, with no battle table check; push orders them by
			// sortPriority.
			foreach (var chapter in backableData_g.chapters) {
				this.holder_.push(new Holder.ElemInfo(chapter));
			}

			this.holder_.resetViewPos(viewPos);
		}
	}
}
