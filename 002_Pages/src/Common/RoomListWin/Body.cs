/*
 * Shows a fullscreen list of matching lobbies in one of three modes: quest rooms for one section
 * with random-match, create and refine buttons, received invitations, or lobbies of mutual
 * followers. The public show methods all go through show, which opens the window and runs setup on
 * the new body. setup stores the callbacks, wires the buttons and row taps, and starts the first
 * list load. Each list load is held in loadingHandle_, so a newer load replaces one still pending,
 * and resetHolder rebuilds the rows from the response. Join, accept, random-match and create calls
 * dismiss their loading effect, check quest expiry or status, and close the window after invoking
 * the matching callback on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UI;
using Common.RoomListWin.Holder;
using UniRx;
using WebApi;
using WebApi.Decoder.Api.Matching;
using WebApi.Decoder;
using Pages.Frame.QuestTop;
using Pages.Frame.PartyTop;
using Pages.Frame.BattleRoom.RoomConfigWin;
using RoomConfigWin = Pages.Frame.BattleRoom.RoomConfigWin;
using RoomRefineWin = Pages.Frame.BattleRoom.RoomRefineWin;
using GearOverWin = Pages.Frame.QuestTop.SubPages.GearOverWin;

namespace Common.RoomListWin {
	public sealed class Body : FullscreenWindow.BodyBaseT<Body, object> {
		/// <summary>
		/// Chooses which list API loadList calls; only Full shows the matching buttons and uses the
		/// smaller bottom height.
		/// </summary>
		private enum Type : int {
			Full,
			Invite,
			MultFolow,
		}

		[SerializeField]
		float holderBottomS_ = 240f;
		[SerializeField]
		float holderBottomL_ = 140f;
		[SerializeField]
		UIButtonEx updateButton_;
		[SerializeField]
		GameObject matchingBtnRoot_;
		[SerializeField]
		UIButtonEx randomMatchButton_;
		[SerializeField]
		UIButtonEx createRoomButton_;
		[SerializeField]
		UIButtonEx refineRoomButton_;
		[SerializeField]
		UITextEx searchText_;
		[SerializeField]
		UITextEx emptyText_;
		[SerializeField]
		ScrollHolder holder_;
		[SerializeField]
		RectTransform holderBase_;

		System.Action<CommonLobbyType> onJoin_;
		System.Action<CommonLobbyType> onRandomJoin_;
		System.Action<CommonLobbyType, RoomConfigWin.Body.Setting> onCreateRoom_;
		System.Action onGoTop_;
		System.Action<int> onClose_;
		/// <summary>
		/// Assigning a new disposable here disposes the previous one, so only the latest list
		/// request can reach resetHolder.
		/// </summary>
		UniRx.SerialDisposable loadingHandle_ = new UniRx.SerialDisposable ();
		/// <summary>
		/// Seconds a user-triggered reload waits before sending its request.
		/// </summary>
		const float WAIT_MIN_SEC_LOADING = 3f;
		/// <summary>
		/// Static, so the refine filter outlives this window and applies to every later instance;
		/// while it is null, tags rank 0 and round 0 are sent.
		/// </summary>
		static RoomRefineWin.Body.Setting searchSet_g = null;
		/// <summary>
		/// Evaluated once in setup; every later tap uses this snapshot.
		/// </summary>
		BattleReadyCheck.Result readyCheck_;

		public static void showMultiQuest (
			TexClusterForImage.ManagerRoot texManager
			, int questType
			, uint sectionId
			, System.Action<CommonLobbyType> onJoin
			, System.Action<CommonLobbyType> onRandomJoin
			, System.Action<CommonLobbyType, RoomConfigWin.Body.Setting> onCreateRoom
			, long? expireAt
			, System.Action onGoTop
			)
		{
			// Full mode passes no onClose, so closing reports nothing to the caller.
			show (
				texManager
				, questType
				, sectionId
				, onJoin
				, onRandomJoin
				, onCreateRoom
				, expireAt
				, onGoTop
				, null
				, Type.Full
			);

		}

		public static void showInvite (
			TexClusterForImage.ManagerRoot texManager
			, System.Action<CommonLobbyType> onJoin
			, System.Action<int> onClose
			)
		{
			// Invite mode lists invitations only, so questType and sectionId are 0; onClose
			// receives the row count when the window is closed by its button.
			show (
				texManager
				, 0
				, 0
				, onJoin
				, null
				, null
				, null
				, null
				, onClose
				, Type.Invite
			);

		}

		public static void showMultiFolow (
			TexClusterForImage.ManagerRoot texManager
			, System.Action<CommonLobbyType> onJoin
			)
		{
			// Mutual-follow mode needs only the join callback.
			show (
				texManager
				, 0
				, 0
				, onJoin
				, null
				, null
				, null
				, null
				, null
				, Type.MultFolow
			);

		}

		static FullscreenWindow.RootFrame show (
			TexClusterForImage.ManagerRoot texManager
			, int questType
			, uint sectionId
			, System.Action<CommonLobbyType> onJoin
			, System.Action<CommonLobbyType> onRandomJoin
			, System.Action<CommonLobbyType, RoomConfigWin.Body.Setting> onCreateRoom
			, long? expireAt
			, System.Action onGoTop
			, System.Action<int> onClose
			, Type type
			)
		{
			// The lambda runs after the "RoomListWindow" body is created and passes every caller
			// argument on to setup.
			return showCore ("RoomListWindow"
				, Configs.getMessageStr ("SYSTEM_MSG_ROOMLIST_WIN_TITLE_LBL")
				, null
				, (body, prm) => {
					body.setup (
						texManager
						, questType
						, sectionId
						, onJoin
						, onRandomJoin
						, onCreateRoom
						, expireAt
						, onGoTop
						, onClose
						, type
					);
				}
			);
		}

		void OnDestroy()
		{
			loadingHandle_.Disposable = null;
		}

		public override void onCloseBtn ()
		{
			if (onClose_ != null) {
				// Reports how many rows are listed at close time, for example 3 invitations shown
				// gives onClose_(3).
				onClose_ (holder_.Elements.Count ());
			}
			base.onCloseBtn ();
		}

        void setup (
			TexClusterForImage.ManagerRoot texManager
			, int  questType
			, uint sectionId
			, System.Action<CommonLobbyType> onJoin
			, System.Action<CommonLobbyType> onRandomJoin
			, System.Action<CommonLobbyType, RoomConfigWin.Body.Setting> onCreateRoom
			, long? expireAt
			, System.Action onGoTop
			, System.Action<int> onClose
			, Type type
			)
		{
			onJoin_ = onJoin;
			onRandomJoin_ = onRandomJoin;
			onCreateRoom_ = onCreateRoom;
			onGoTop_ = onGoTop;
			onClose_ = onClose;

			var isMulti = type == Type.Full;
			holderBase_.sizeDelta = new Vector2 (
				holderBase_.sizeDelta.x
				, isMulti						? holderBottomS_ 
												: holderBottomL_
			);
			matchingBtnRoot_.SetActive (isMulti);

			// Expiry is checked before reloading, so an ended quest shows the ended dialog and
			// closes instead of refreshing; a manual refresh uses the forced wait.
			updateButton_.onClick.AddListener(()=>{
				if(TimeG.ExpireChecker.isExpire (expireAt)) {
					TimeG.ExpireChecker.openEndedDiag (onGoTop_, parent_.rectTransform.parent as RectTransform);
					parent_.close();
					return;
				}

				loadList(sectionId, questType, type, true);
			});

			// The gear window's close callback calls base.onCloseBtn, which closes this window
			// without the onClose_ count report of the override.
			System.Action openGearOverWin = () => {
				GearOverWin.Body.create (parent_.rectTransform.parent as RectTransform, () => { base.onCloseBtn (); });
			};

			readyCheck_ = BattleReadyCheck.evaluate ();

			randomMatchButton_.onClick.AddListener (() => {
				if (readyCheck_.errorArmCapOver) {
					openGearOverWin ();
					return;
				}

				// The part, chapter and section ids are all derived from sectionId through the
				// quest type's tables.
				var partTbl = Singleton<Update_Quest_PartTableAccessor>.Instance;
				var questTypeObj = QuestType.getFromIndex (questType);
				var lfx = LoadingEffect.play (LoadingEffect.Type.Connecting);
				// Tags come from the current static refine filter, so random matching honours the
				// last refine choice.
				var tags = new Dictionary<string, object> () {
					{ "rank", searchSet_g == null ? 0 : searchSet_g.tagRank}
					, { "round", searchSet_g == null ? 0 : searchSet_g.tagRound}
				};
				var reqParam = new Dictionary<string, object> () {
					{ "quest_type", questType}
					, { "part_id", partTbl.getId (questTypeObj.SecTbl.getPartId (sectionId)) }
					, { "chapter_id", questTypeObj.ChapTbl.getId (questTypeObj.SecTbl.getChapterId (sectionId)) }
					, { "section_id", questTypeObj.SecTbl.getId (sectionId) }
					, { "party_number", PartyEditManager.Instance.showingNormalPartyIdx }
					, { "tags", tags}
				};

				WebApi.Caller.api_matching_random_join_lobby (reqParam)
					.SelectMany (r => {
						// On a failed match with the quest still live, the list is reloaded before
						// the subscriber below shows the error window.
						if (!RandomJoinStatus.isSucress (r.Result.State) && !TimeG.ExpireChecker.isExpire (expireAt)) {
							loadList(sectionId, questType, type);
						}

						// Passes the response on unchanged after the side effect above.
						return Observable.ReturnUnit ().Select (_ => r);
					})
					.Subscribe (r => {

						// The loading effect is dismissed for every response, before any branch.
						lfx.Dispose();

						if (RandomJoinStatus.isSucress(r.Result.State)) {
							if(onRandomJoin_ != null) {
								onRandomJoin_ (r.Result.Lobby);
							}
							parent_.close();
						}
						else if( TimeG.ExpireChecker.isExpire (expireAt) ) {
							TimeG.ExpireChecker.openEndedDiag (onGoTop_, parent_.rectTransform.parent as RectTransform);
							parent_.close();
						}
						else {
							RandomJoinStatus.openErrorWin(r.Result.State, parent_.rectTransform.parent as RectTransform);
						}
					}).AddTo (gameObject);
			});

			createRoomButton_.onClick.AddListener (() =>{
				if (readyCheck_.errorArmCapOver) {
					openGearOverWin ();
					return;
				}
				// The request is sent only after the room config window returns its settings in
				// ret, and those same settings are handed to onCreateRoom_.
				RoomConfigWin.Body.create (true, (ret) => {
					var questTypeObj = QuestType.getFromIndex (questType);
					var lfx = LoadingEffect.play (LoadingEffect.Type.Connecting);
					var tags = new Dictionary<string, object> () {
						{ "rank", ret.tagRank}
						, { "round", ret.tagRound}
					};
					var reqParam = new Dictionary<string, object> () {
						{ "quest_type", questType}
						, { "section_id", questTypeObj.SecTbl.getKeyFromHash (sectionId)}
						, { "multi_level_range", ret.multiLvRange}
						, { "level_range", ret.playerLvRange}
						, { "access_level", ret.entryLvRange}
						, { "party_number", PartyEditManager.Instance.showingNormalPartyIdx }
						, { "comment", ret.comment }
						, { "tags", tags}
					};

					WebApi.Caller.api_matching_create_lobby (reqParam)
						.Subscribe (r => {
							lfx.Dispose();

							// Expiry is tested before the status, so an ended quest shows the
							// ended dialog and skips onCreateRoom_ whatever the server returned.
							if(TimeG.ExpireChecker.isExpire (expireAt)) {
								TimeG.ExpireChecker.openEndedDiag (onGoTop_, parent_.rectTransform.parent as RectTransform);
								parent_.close();
							}
							else if(ConfigStatus.isSucress(r.Result.Status)) {
								if(onCreateRoom_ != null) {
									onCreateRoom_(r.Result.Lobby, ret);
								}
								parent_.close();
							}
							else {
								ConfigStatus.openErrorWin(r.Result.Status, parent_.rectTransform.parent as RectTransform);
							}
						}).AddTo (gameObject);
				
				}, null, null, parent_.rectTransform.parent as RectTransform);

			});

			refineRoomButton_.onClick.AddListener (() => {
				if(TimeG.ExpireChecker.isExpire (expireAt)) {
					TimeG.ExpireChecker.openEndedDiag (onGoTop_, parent_.rectTransform.parent as RectTransform);
					parent_.close();
					return;
				}

				RoomRefineWin.Body.create (ret => {

					// The chosen filter is stored statically, then a forced reload applies it.
					searchSet_g = ret;

					loadList (sectionId, questType, type, true);

				}, null, parent_.rectTransform.parent as RectTransform);

			});


			// A row tap plays the sound, then stops at the gear check before any join request.
			holder_.setup (texManager, (info)=>{
				Sound.Player.playSE ("button_positive");

				if (readyCheck_.errorArmCapOver) {
					openGearOverWin ();
					return;
				}
				
				// Invite mode accepts the invitation; the other modes join the lobby directly.
				if (type == Type.Invite) {
                    acceptInvite (info, expireAt, questType, sectionId, type);
                }
                else {
                    joinLobby (info, expireAt, questType, sectionId, type);
                }
			});

			// The first load sends its request without the forced wait.
			loadList (sectionId, questType, type);
		}

		/// <summary>
		/// The refine and update buttons stay disabled until resetHolder re-enables them when a
		/// list arrives.
		/// </summary>
		void loadList(uint id, int questType, Type type, bool isForceWait = false) {
			emptyText_.gameObject.SetActive (false);
			searchText_.gameObject.SetActive (true);
			
			refineRoomButton_.interactable = false;
			updateButton_.interactable = false;

			switch (type) {
			case Type.Full:
				loadListSerach (id, QuestType.getFromIndex (questType), isForceWait);
				break;

			case Type.Invite:
				loadListInvitation (isForceWait);
				break;

			case Type.MultFolow:
				loadListMutualFollowers (isForceWait);
				break;
			}

		}

		/// <summary>
		/// Rows are replaced wholesale; the empty text is shown only for a list of 0 lobbies.
		/// </summary>
		void resetHolder(IList<CommonLobbyType> list) {
			searchText_.gameObject.SetActive (false);
			emptyText_.gameObject.SetActive (0 == list.Count);
			
			refineRoomButton_.interactable = true;
			updateButton_.interactable = true;

			holder_.removeAll ();
			foreach (var elem in list) {
				holder_.pushBack (new ElemInfo (elem));
			}
		}

		void loadListSerach(uint sectionId, QuestType questType, bool isForceWait = false) {
			// Tags are read when the load starts, so a filter stored during the wait is not used
			// by this request.
			var tags = new Dictionary<string, object> () {
				{ "rank", searchSet_g == null ? 0 : searchSet_g.tagRank}
				, { "round", searchSet_g == null ? 0 : searchSet_g.tagRound}
			};

			// Forced loads emit after WAIT_MIN_SEC_LOADING seconds; otherwise Return fires at once
			// and the request goes out immediately.
			var wait = isForceWait ? Observable.Timer (TimeSpan.FromSeconds(WAIT_MIN_SEC_LOADING)) : Observable.Return (0L);

			// Also tied to gameObject, so the request is dropped when the window is destroyed.
			loadingHandle_.Disposable =  wait
				.SelectMany (r => {
					var reqParam = new Dictionary<string, object> () {
						{ "quest_type", questType.Index}
						, { "section_id", questType.SecTbl.getKeyFromHash (sectionId)}
						, { "tags", tags}
					};

					return WebApi.Caller.api_matching_list_lobby (reqParam);
				})

				.Subscribe (r => {
					resetHolder (r.Result.Lobbies);
				}).AddTo (gameObject);

		}

		void loadListInvitation (bool isForceWait = false) {
			var wait = isForceWait
				? Observable.Timer (TimeSpan.FromSeconds (WAIT_MIN_SEC_LOADING))
				: Observable.Return (0L);

			// Same wait-then-request pattern as loadListSerach, without tags.
			loadingHandle_.Disposable = wait
				.SelectMany(_ => WebApi.Caller.api_matching_list_invitation () )
				.Subscribe (r => {
					resetHolder (r.Result.Lobbies);
				}).AddTo (gameObject);

		}

		void loadListMutualFollowers (bool isForceWait = false) {
			var wait = isForceWait
				? Observable.Timer (TimeSpan.FromSeconds (WAIT_MIN_SEC_LOADING))
				: Observable.Return (0L);

			// Same pattern, calling the mutual-follow lobby list.
			loadingHandle_.Disposable = wait
				.SelectMany(_ => WebApi.Caller.api_matching_list_mutual_follow_lobby () )
				.Subscribe (r => {
					resetHolder (r.Result.Lobbies);
				}).AddTo (gameObject);
			
		}

        /// <summary>
        /// Expiry is checked before the join result; on failure the error window opens and the list
        /// reloads without waiting, so the stale row is refreshed.
        /// </summary>
        void joinLobby (ElemInfo info, long? expireAt, int questType, uint sectionId, Type type) {
            var lfx = LoadingEffect.play (LoadingEffect.Type.Connecting);
			var reqParam = new Dictionary<string, object> () {
				{ "lobby_id", info.lobbyInfo.LobbyId }
				, { "party_number", PartyEditManager.Instance.showingNormalPartyIdx }
			};
			WebApi.Caller.api_matching_join_lobby (reqParam, null, false)
			     .Subscribe( r => {
                    lfx.Dispose();
                    if(TimeG.ExpireChecker.isExpire (expireAt)) {
						TimeG.ExpireChecker.openEndedDiag (onGoTop_, parent_.rectTransform.parent as RectTransform);
						parent_.close();
					}
					else if (JoinStatus.isSucress( r.Result.State)) {
						if (onJoin_ != null) 
							onJoin_ (r.Result.Lobby);

						parent_.close ();
					}
					else {
						JoinStatus.openErrorWin( r.Result.State, parent_.rectTransform.parent as RectTransform);
                        loadList (sectionId, questType, type);
					}
			});
        }

        /// <summary>
        /// Mirrors joinLobby with the invitation accept API and its status set.
        /// </summary>
        void acceptInvite (ElemInfo info, long? expireAt, int questType, uint sectionId, Type type) {
            var lfx = LoadingEffect.play (LoadingEffect.Type.Connecting);
			var reqParam = new Dictionary<string, object> () {
				{ "lobby_id", info.lobbyInfo.LobbyId }
				, { "party_number", PartyEditManager.Instance.showingNormalPartyIdx }
			};
			WebApi.Caller.api_matching_accept_invitation (reqParam, null, false)
			     .Subscribe( r => {
                    lfx.Dispose();

                    if (TimeG.ExpireChecker.isExpire (expireAt)) {
						TimeG.ExpireChecker.openEndedDiag (onGoTop_, parent_.rectTransform.parent as RectTransform);
						parent_.close();
					}
					else if (InviteJoinStatus.isSucress( r.Result.State)) {
						if (onJoin_ != null)
							onJoin_ (r.Result.Lobby);

						parent_.close ();
					}
					else {
						InviteJoinStatus.openErrorWin( r.Result.State, parent_.rectTransform.parent as RectTransform);
                        loadList (sectionId, questType, type);
					}
			});
        }
    }
}
