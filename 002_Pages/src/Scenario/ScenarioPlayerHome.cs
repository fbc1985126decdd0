/*
 * Runs the home-screen stage as a scenario player: it loads a day or night stage, places party
 * characters on nodes that the stage script registers, turns screen taps into script events, and
 * swaps costumes in the dresser view. The stage script drives it through bound functions.
 * addNodeInfo fills nodeInfolList_, setupHomeAvatar builds each node's avatar and collider,
 * focusNodeInfo and switchNodeInfo move the focus, and getEvent waits for the eventId_ that touch
 * or setEvent writes. A player linked to a parent (request_.parent) forwards event writes, focus
 * queries, the motion-check flag and scenario playback to that parent, so the top-level player
 * holds the shared state. Each node keeps avatar and collider caches, so a reopened home can
 * rebuild the same characters; resetNodeCache clears them on a forced reset. The costume flow runs
 * openDresserView, then createDresserAvatar, then switchDresserAvatar, then closeDresserView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Avatar;
using Common.KiteScript;
using static Common.LoadingEffect;
using Common.Toast;
using Container;
using Diagnostics;
using FunctionUtil;
using IO;
using Kite;
using Pages;
using Pages.Frame;
using Pages.Frame.ArmamentTop;
using Pages.Frame.Hanger;
using Pages.Frame.HomeTop;
using Pages.Frame.HomeTop.CameraCtrl;
using Pages.Frame.PartyTop;
using PageCommon;
using PMath;
using Scenario.AvatarAnimCtrl;
using Scenario.Character;
using Scenario.Home;
using Scenario.Home.AnimTrigger;
using Sound;
using TexClusterForImage;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using WebApi.Decoder;
using Avatar = Scenario.Character.Avatar;
using AvatarBuilder = Common.Avatar.AvatarBuilder;

namespace Scenario
{
	/// <summary>ホームシナリオプレイヤー</summary>
	public class ScenarioPlayerHome : ScenarioPlayer
	{
		#region パブリック定義
		/// <summary>コンストラクタ</summary>
		public ScenarioPlayerHome()
		{
			AvatarModels = new ReadOnlyDictionary<uint, Avatar>(avatarModels_);
		}

		///<summary>アバターモデル一覧</summary>
		public ReadOnlyDictionary<uint, Avatar> AvatarModels { get; private set; }
		/// <summary>フォーカスキャラクターのアバター制御</summary>
		public HomeCtrl FocusAvatarCtrl { get { return focusAvatarCtrl_; } }
		/// <summary>スクリプトによるイベント圧縮を実行可能か取得</summary>
		public bool ScriptEventEnabled { get { return isScriptEventEnabled(); } }
		/// <summary>未読シナリオキャラクター情報</summary>
		public uint[] UnreadScenarioActress { get { return homeTopPage_ != null ? homeTopPage_.UnreadScenarioActress : null; } }
		/// <summary>他カメラ視点モードか</summary>
		public bool IsOtherCamMode { get; private set; }
		/// <summary>イベント</summary>
		public enum EventId
		{
			/// <summary>
			/// Invelid (0) means no event is pending, and getEvent polls until the value changes.
			/// Each group starts at a multiple of 1000 and the members after it count up by one.
			/// setupStageScript exports every member to scripts as "EventId_" plus its name, so
			/// EventId_HomeTap1 is 2001 and EventId_Exit is 1.
			/// </summary>
			Invelid = 0,		// 不正値
			Exit,				// 退場
			/// <summary>
			/// Raised by touch when a short tap's ray hits nothing within 10 units.
			/// </summary>
			InvelidTap,			// 選択タップ外
			HomeTap0 = 2000,	// ホームタッチ0
			HomeTap1,			// ホームタッチ1
			HomeTap2,			// ホームタッチ2
			/// <summary>
			/// CharaSwitch is raised by a HomeSwitch collider. CharaChange is raised by
			/// createDresserAvatar as soon as a swap starts.
			/// </summary>
			CharaSwitch = 3000,	// 切り替え
			CharaChange,		// 着せ替え
			DressTap0 = 4000,	// 着せ替えタッチ0
			DressTap1,			// 着せ替えタッチ1
			DressTap2,			// 着せ替えタッチ2
			Present0 = 5000,	// プレゼントタップ
			Present1,			// プレゼントオープネあんど確定音
			Present2,			// プレゼント後など
			PutonDress = 6000,	// 着衣完了
			Focus0 = 7000,		// 注視0
			Focus1,				// 注視1
			Focus2,				// 注視2
			/// <summary>
			/// touch casts the integer event id of a TouchResponder or Banner component straight to
			/// this enum, so those components must carry these numeric values (8000 to 8003 for
			/// banners) for scripts to match them.
			/// </summary>
			BannerTap = 8000,	// バナータップ
			BannerTapGacha,     // バナータップガチャ
            BannerTapEventQuest,// バナータップイベントクエスト
            BannerTapInfo,      // バナータップインフォ
        }

		/// <summary>ホームページマネージャーをセットする</summary>
		public void setManager(HomeStageManager manager) { manager_ = manager; }

		/// <summary>制御用プレイヤーをセットする</summary>
		public void setStagePlayer(ScenarioPlayerHome stagePlayer) { stagePlayer_ = stagePlayer; }

		/// <summary>パーツリンクページをセットする</summary>
		public void setHomeTopPage(Pages.Frame.HomeTop.MainPage homeTopPage, bool isDresserView) { homeTopPage_ = homeTopPage; isDresserView_ = isDresserView; }

		/// <summary>パーツリンク破棄する</summary>
		public void resetHomeTopPage() { homeTopPage_ = null; }

		/// <summary>外部からのスクリプトイベント設定</summary>
		public void setEvent(EventId eventId)
		{
			// A linked child hands the event to its parent, recursively, so the event is stored
			// only by the top-level player.
			ScenarioPlayerHome parent = request_?.parent as ScenarioPlayerHome;
			if(null != parent)
			{
				parent.setEvent(eventId);
				return;
			}

			// Overwrites any event that getEvent has not yet consumed; only the latest event
			// survives.
			eventId_ = eventId;
		}

		/// <summary>カーテン制御</summary>
		public void curtainCtrl(bool open)
		{
			// With no linked home page there is no curtain to drive, so the call does nothing.
			if(homeTopPage_ == null) { return; }

			homeTopPage_.curtainCtrl(open);

			// The page is checked again after the curtain call, so the loading icon is touched
			// only while a page is still linked. The icon is shown while the curtain closes and
			// hidden when it opens.
			if(homeTopPage_ == null) { return; }
			homeTopPage_.loadingIcon(!open);
		}

		/// <summary>选择操作を許可するか</summary>
		public bool isAllowOperation()
		{
			// Operation is refused while a dresser swap is in progress, meaning from
			// createDresserAvatar until switchDresserAvatar clears both avatar fields.
			if(dressPreAvatar_ != null) { return false; }
			if(dressNewAvatar_ != null) { return false; }

			if(focusNodeInfo_ == null) { return false; }

			// The focused avatar must exist, have no live creation subscription (dispose), have a
			// builder, have no pending addAnimDisp, and have its provider object active. Any
			// missing link refuses operation.
			Avatar avatar = getLinkedAvatarModels(focusNodeInfo_.avatarHandle);
			if(avatar == null) { return false; }
			if(avatar.dispose != null) { return false; }
			if(avatar.AvatarBuilder == null) { return false; }
			if(avatar.addAnimDisp != null) { return false; }
			if(avatar.AvatarBuilder.AvatarProvider?.gameObject?.activeSelf != true) { return false; }

			// When every avatar check passes, the script flag set through setPageEventEnabled
			// decides.
			return pageEventEnabled_;
		}
		
		/// <summary>スクリプトイベント有効かどうか設定</summary>
		public void setScriptEventEnabled(bool scriptEventEnabled) { scriptEventEnabled_ = scriptEventEnabled; }

		/// <summary>タップ検知</summary>
		public void touch()
		{
			// Reads this player's own flag, not isScriptEventEnabled, so a linked child's taps
			// follow the child's setting.
			if(false == scriptEventEnabled_)
			{
				return;
			}

			if(null == TheaterStage)
			{
				return;
			}

			// Only the last tap counts, and only if it was a short tap. Long presses and drags
			// leave eventId_ unchanged.
			if(FingerInput.IsLastTapped)
			{
				InputSystem.FingerInput.TappedParam param = FingerInput.LastTappedParam;
				if(true == param.isShortTap)
				{
					GameObject hitObj	= null;
					// Casts a ray from the active stage camera through the tap position; colliders
					// farther than 10 units are not hit.
					Ray ray				= TheaterStage.cameraCtrl().Camera.ScreenPointToRay(param.lastPos);
					RaycastHit hit		= default(RaycastHit);
					if (Physics.Raycast(ray, out hit, 10.0f))
					{
						hitObj = hit.collider.gameObject;
						TouchCollision collider = hitObj.GetComponent<TouchCollision>();
						if (null != collider)
						{
							// TouchCollision events map one-to-one onto EventId. Any
							// TouchCollision event not listed here leaves eventId_ as it was.
							switch (collider.Event)
							{
								case TouchCollision.EventId.HomeTap0:	eventId_ = EventId.HomeTap0;	break;
								case TouchCollision.EventId.HomeTap1:	eventId_ = EventId.HomeTap1;	break;
								case TouchCollision.EventId.HomeTap2:	eventId_ = EventId.HomeTap2;	break;
								case TouchCollision.EventId.DressTap0:	eventId_ = EventId.DressTap0;	break;
								case TouchCollision.EventId.DressTap1:	eventId_ = EventId.DressTap1;	break;
								case TouchCollision.EventId.DressTap2:	eventId_ = EventId.DressTap2;	break;
								case TouchCollision.EventId.HomeSwitch:
								{
									// The tapped collider's Info is kept in switchTarget_, so
									// getSwitchHandle and switchNodeInfo can later find which node
									// was tapped.
									eventId_		= EventId.CharaSwitch;
									switchTarget_	= collider.Info;
								} break;
							}
						}
						else
						{
							// An animation trigger on the hit object plays whatever else the
							// object carries. A TouchResponder then takes precedence over a
							// Banner, because each sets the event and returns.
							TouchAnimTrigger anim = hitObj.GetComponent<TouchAnimTrigger>();
							if (null != anim)
							{
								anim.play();
							}

							TouchResponder responder = hitObj.GetComponent<TouchResponder>();
							if (null != responder)
							{
								eventId_ = (EventId)responder.EventId;
								return;
							}

							Banner banner = hitObj.GetComponent<Banner>();							// バナーのイベントIDに応じて、再生するアニメーションを決める
							if (null != banner)
							{
								eventId_ = (EventId)banner.EventId;
								return;
							}
						}
					}
					else
					{
						// A short tap that hits nothing still produces an event, InvelidTap.
						eventId_ = EventId.InvelidTap;
					}
				}
			}
		}

		/// <summary>ノードキャッシュリセット</summary>
		public void resetNodeCache()
		{
			// An empty list has no caches to clear, and the current focus is kept.
			if(0 == nodeInfolList_.Count)
			{
				return;
			}

			// Only the avatar caches are cleared, so setupHomeAvatar rebuilds each node from party
			// data. Collider caches and party info stay on the nodes.
			foreach(NodeInfo node in nodeInfolList_)
			{
				node.avatar = null;
			}

			// The focus is dropped as well, because the focused node's cache is now empty.
			focusNodeInfo_ = null;
		}

		/// <summary>フォーカスキャラクターのアバターを取得</summary>
		public AvatarBuilder getFocusAvatar()
		{
			if(null == focusNodeInfo_)
			{
				return null;
			}

			// Returns null when there is no focus, when the handle has no avatar, or when the
			// avatar has no builder yet.
			Avatar avatar = getLinkedAvatarModels(focusNodeInfo_.avatarHandle);
			return avatar?.AvatarBuilder;
		}

		/// <summary>フォーカスキャラクターのアバター識別IDを取得</summary>
		public uint getFocusAvatarHandle()
		{
			// A linked child always answers with the top-level player's focus handle. 0 means
			// there is no focus.
			if(null != request_.parent)
			{
				return ((ScenarioPlayerHome)request_.parent).getFocusAvatarHandle();
			}

			if(null == focusNodeInfo_)
			{
				return 0U;
			}

			return focusNodeInfo_.avatarHandle;
		}

		/// <summary>フォーカスキャラクターのキャラベースIDを取得</summary>
		public uint getFocusCbaseId()
		{
			// 0 means no focus or no cached avatar. transPage, setFocusEvent and switchNodeInfo
			// treat 0 as "no character".
			return focusNodeInfo_?.avatar?.cbaseId ?? 0;
		}

		/// <summary>フォーカスキャラクターの所属パーティ情報を取得</summary>
		public NodeInfo.Party getFocusParty()
		{
			return focusNodeInfo_?.party;
		}

		/// <summary>ドレッサーアバターを作る</summary>
		public bool createDresserAvatar( uint charaBaseId, uint costumeId, uint[] attachment, Action onCreated, float delaySec = 0f )
		{
			// リンクvoiceを再生する可能性があるので、リンク先プレイヤーには対応していない
			if(null != request_.parent)
			{
				// Linked children are rejected with Error.stop, because a swap can change which
				// actress's voice is loaded.
				Error.stop(MethodBase.GetCurrentMethod().Name+" リンク先プレイヤーはサポートしていません。");
			}

			// Returns false with no focus, and nothing is started.
			if(null == focusNodeInfo_)
			{
				return false;
			}

			// The avatar currently shown for the focus handle becomes dressPreAvatar_, the one
			// that switchDresserAvatar later destroys.
			if(false == avatarModels_.TryGetValue(focusNodeInfo_.avatarHandle, out dressPreAvatar_))
			{
				Error.stop( MethodBase.GetCurrentMethod().Name + " フォーカスハンドルのアバターが見つかりません。" );
			}
			// When no swap is pending and the requested character, costume and attachments match
			// the current avatar, nothing is built and false is returned. If a swap is already
			// pending, its avatar is reused and rebuilt with the new request instead.
			if(null == dressNewAvatar_ && true == dressPreAvatar_.isSameness( charaBaseId, costumeId, attachment ))
			{
				return false;
			}
			dressNewAvatar_ = dressNewAvatar_ ?? new Avatar();

			// This work runs only when the concatenated sequence below subscribes, after the
			// optional delay. If the request changes the ex-actress, the running scenario is
			// stopped, the old voice is removed and the new voice is loaded.
			UniRx.IObservable<Unit> updateModel = Observable.Create<Unit>( delegate( UniRx.IObserver<Unit> obs )
			{
				Chara_BaseTableAccessor charaBaseAccs	= Singleton<Chara_BaseTableAccessor>.Instance;
				uint newActressId	= charaBaseAccs.getExActressId( charaBaseId );
				uint currActressId	= charaBaseAccs.getExActressId( dressPreAvatar_.CharaBaseId );
				if( currActressId != newActressId )
				{
					Player.stopAndRequestClear(false);
					removeVoice(currActressId);
					loadVoiceAsync(newActressId);
				}

				// アバターのアニメーションステートをセット
				dressNewAvatar_.clearAnimState();
				// The new avatar starts with the same animation states as the avatar it replaces.
				foreach( string st in dressPreAvatar_.AnimState )
				{
					dressNewAvatar_.addAnimState( st );
				}

				// 着衣物をセット
				dressNewAvatar_.clearAttachmentList();
				foreach( uint att in attachment )
				{
					dressNewAvatar_.addAttachmentList( att );
				}

				// The model is parented to the focused node's leaf when the node carries a
				// ScenarioNode, and to the node object itself otherwise.
				GameObject parent	= this.findNode( focusNodeInfo_.nodeId );
				if( null != parent )
				{
					ScenarioNode node = parent.GetComponent<ScenarioNode>();
					parent = (null == node) ? parent : node.Leaf.gameObject;
				}
				if( null == parent )
				{
					Error.stop( MethodBase.GetCurrentMethod().Name + " ノードIDは存在しません。" );
				}

				// The node id comes from the avatar being replaced, so the new model keeps the old
				// model's own node while it takes the focused node as parent.
				uint nodeId	= dressPreAvatar_.NodeId;

				ObjectAdjustManager adjustMgr = theater_.stage.GetComponent<ObjectAdjustManager>();
				if( null != adjustMgr ) {
					adjustMgr.setup( charaBaseAccs.getExActressId(charaBaseId), nodeId );
				}

				// 全てのノードのキャッシュを更新
				NodeInfo[] nodeArray = nodeInfolList_.FindAll( delegate( NodeInfo node )
				{
					return node.avatarHandle == focusNodeInfo_.avatarHandle;
				} ).ToArray();
				foreach( NodeInfo node in nodeArray )
				{
					node.avatar = new NodeInfo.AvatarCache( charaBaseId, costumeId, dressNewAvatar_.AnimState, dressNewAvatar_.AttachmentList, focusNodeInfo_.nodeId, nodeId );
				}

				// Any previous model held by the pending avatar is released before the new one is
				// created.
				dressNewAvatar_.releaseAvatar();
				return dressNewAvatar_.create( charaBaseId, costumeId, nodeId, parent, false, 1.0f, AliceAvatar.ModelMode.Home ).Subscribe(obs);
			} );
			// With delaySec at 0 or below, the model update starts at once; otherwise a single
			// unit is emitted after delaySec seconds and the update follows it.
			UniRx.IObservable<Unit> delayReady = (delaySec <= 0) ? Observable.ReturnUnit() : Observable.Create<Unit>( delegate( UniRx.IObserver<Unit> obs )
			{
				return Observable.Delay( Observable.ReturnUnit(), TimeSpan.FromSeconds(delaySec) ).Subscribe(obs);
			} );

			// The new avatar stays deactivated until switchDresserAvatar makes it visible.
			dressNewAvatar_.deactivate();
			// Concat runs the delay first, then the model update. While dispose holds this
			// subscription, isAllowOperation reports the avatar as loading. On completion dispose
			// is cleared and onCreated runs.
			dressNewAvatar_.dispose = Observable.Concat( delayReady, updateModel ).Subscribe(
			delegate( Unit _ )
			{
			},
			delegate()
			{
				// The null checks cover the case where switchDresserAvatar or close has cleared
				// dressNewAvatar_ before loading finished.
				dressNewAvatar_?.setDynamicAccessory( dynamicAccessory_ );
				if(null != dressNewAvatar_)
				{
					dressNewAvatar_.dispose = null;
				}
				onCreated?.Invoke();
			} );

			// CharaChange is raised now, before the model has finished loading.
			eventId_ = EventId.CharaChange;

			return true;
		}

		/// <summary>ドレッサーのアバター切り替え</summary>
		public void switchDresserAvatar()
		{
			// The camera is reset before the avatar swap so that any user camera movement is
			// dropped.
			resetCameraCtrl();

			if(null != dressPreAvatar_)
			{
				if(null != dressNewAvatar_)
				{
					// Appends the old avatar's states to the new avatar, on top of the states the
					// model update copied.
					foreach( string st in dressPreAvatar_.AnimState )
					{
						dressNewAvatar_.addAnimState( st );
					}
				}
			}
			// dressNewAvatar_ must already exist here, so createDresserAvatar has to run before
			// this call.
			dressNewAvatar_.addAnimStateLoading();

			{
				bool isIkLookAt		= false;
				GameObject lookAtObj = null;
				if(null != dressPreAvatar_)
				{
					// The look-at settings are read from the old avatar before it is destroyed,
					// then reapplied to the new avatar further down.
					var aliceAvatar = dressPreAvatar_.AvatarBuilder.AvatarProvider.Avatar;
				isIkLookAt		= aliceAvatar.IsIkLookAt;
				lookAtObj		= aliceAvatar.LookAtObj;
				dressPreAvatar_.destroy();
				dressPreAvatar_	= null;
				}

				if(null == dressNewAvatar_) { return; }

				dressNewAvatar_.AvatarBuilder.setVisible( true, true, true );
				dressNewAvatar_.AvatarBuilder.AvatarProvider.playAnimation( dressNewAvatar_.AnimState[0] );
				// From here on the focus handle resolves to the new avatar. The focus node's
				// collider is then rebound to the new builder, so taps hit the new model.
				avatarModels_[focusNodeInfo_.avatarHandle] = dressNewAvatar_;

				AnyObject any = null;
				if(false == otherModels_.TryGetValue( focusNodeInfo_.colliderHandle, out any ))
				{
					Error.stop( MethodBase.GetCurrentMethod().Name+" コリダーが見つかりません。" );
				}

				TouchCollisionProvider touchCollision = any.Obj.GetComponent<TouchCollisionProvider>();
				touchCollision.setAvatarBuilder( dressNewAvatar_.AvatarBuilder );

				if(isIkLookAt)
				{
					dressNewAvatar_.AvatarBuilder.AvatarProvider.setLookAt(isIkLookAt, lookAtObj);
					dressNewAvatar_.AvatarBuilder.AvatarProvider.setLookAtWeight(1.0f, 0f);
				}

				// Each handle gets one SerialDisposable. Assigning a new Disposable to it disposes
				// the previous lip-sync subscription, and AddTo also ends this subscription with
				// the provider's object.
				SerialDisposable serialDispose;
				if(false == lipsyncDisp_.TryGetValue(focusNodeInfo_.avatarHandle, out serialDispose) )
				{
					serialDispose = new SerialDisposable();
					lipsyncDisp_.Add(focusNodeInfo_.avatarHandle, serialDispose);
				}

				AliceAvatarProvider aliceAvatarProvider = dressNewAvatar_.AvatarBuilder.AvatarProvider;
				serialDispose.Disposable = dressNewAvatar_.AvatarBuilder.AvatarProvider.playLipSync("abc").Subscribe().AddTo(aliceAvatarProvider);

				// The motion controller is created if needed, pointed at the focus handle and
				// reset, because the avatar it drove has been replaced.
				if(null == focusAvatarCtrl_)
				{
					focusAvatarCtrl_ = new HomeCtrl( this );
				}
				focusAvatarCtrl_.setHandle(focusNodeInfo_.avatarHandle);
				focusAvatarCtrl_.reset();

				collaboNM_?.evalNode(focusNodeInfo_.avatar.actressId, focusNodeInfo_);
				collaboNM_?.evalVis(focusNodeInfo_.avatar.actressId);
				// With both swap fields now null, isAllowOperation can pass again.
				dressNewAvatar_ = null;

				// If the focused node stands for a party slot, the new character is written into
				// that slot. If the same actress already holds another slot of that party, the two
				// swap: when slot 0 held A and the new character B sits in slot 2, slot 2 gets A
				// and slot 0 gets B. partyModifyApi is then called for that party.
				var party = getFocusParty();
				if(party != null)
				{
					UserData.PlayerParty playerParty = UserStatus.Instance.partySetting;
					Dictionary<uint, UserData.Chara> charaDict = UserStatus.Instance.characterList;
					UserData.Party uiParty = playerParty.getParty(party.mode, party.partyIdx);
					UserData.Chara newChara = focusNodeInfo_.avatar.cbaseId == 0 ? null : charaDict[focusNodeInfo_.avatar.cbaseId];
					int overlappedSlot = PartyEditManager.Instance.getOverlapPartySlot(party.mode, party.partyIdx, party.partySlot, newChara.ActressId);
					if (0 <= overlappedSlot)
					{
						// 重複時、入れ替える
						UserData.Unit unit = uiParty.getPlayerSetting(party.partySlot);
						uiParty.setPlayerSetting(overlappedSlot, unit.Character);
					}
					uiParty.setPlayerSetting(party.partySlot, newChara);
					PartyEditManager.Instance.partyModifyApi(party.mode, party.partyIdx);

					// After the party change, the settings are read again. Every node that has a
					// cache and a party slot with a character gets that slot's character, costume
					// and attachments, and keeps its own state list and node ids. Nodes without a
					// cache are left for setupHomeAvatar.
					UserData.PlayerParty nextPlayerParty = UserStatus.Instance.partySetting;
					for (int i = 0; i < nodeInfolList_.Count; i++)
					{
						NodeInfo.Party nodeParty = nodeInfolList_[i].party;
						if (nodeParty == null)
						{
							continue;
						}
						UserData.Party nextUiParty = nextPlayerParty.getParty(nodeParty.mode, nodeParty.partyIdx);
						UserData.Unit nextUnit = nextUiParty.getPlayerSetting(nodeParty.partySlot);
						if (nextUnit?.Character == null)
						{
							continue;
						}
						if (nodeInfolList_[i].avatar == null)
						{
							continue;
						}
						nodeInfolList_[i].avatar = new NodeInfo.AvatarCache(
							nextUnit.Character.Id,
							nextUnit.Character.CostumeId,
							nodeInfolList_[i].avatar.stateList,
							nextUnit.Character.getAvatarAttachments(),
							nodeInfolList_[i].avatar.currentNodeId,
							nodeInfolList_[i].avatar.nodeId);
					}
				}

				// A snapshot of the focused avatar is taken, unless another home node shows the
				// same actress.
				updateDressPreCache();
			}
		}

		/// <summary>ドレッサー表示のオープン</summary>
		public void openDresserView()
		{
			// Without a focus there is nothing to move into the dresser.
			if (focusNodeInfo_ == null)
			{
				return;
			}
			// Any running home scenario is stopped before the view changes.
			Player.stopAndRequestClear(false);

			isDresserView_			= true;
			// The home node index is saved so that closeDresserView and the sub-index queries can
			// refer back to it. The dresser node is found by its type.
			dressBeforeFocusIdx_	= focusNodeInfo_.idx;
			uint preNode			= focusNodeInfo_.nodeId;
			switchFocus( nodeInfolList_.Find( delegate( NodeInfo m ){ return m.type == NodeInfo.Type.Dresser; } ));
			bannerManager_?.setCollisionActive(false);

			// The focused avatar moves from its home node to the dresser node with physics off,
			// and then looks at the camera.
			transHome2Dresser( focusNodeInfo_.avatarHandle, preNode, focusNodeInfo_.nodeId );
			collaboNM_?.evalNode(focusNodeInfo_.avatar.actressId, focusNodeInfo_);
			collaboNM_?.evalVis(focusNodeInfo_.avatar.actressId);
			// Every other home avatar is hidden. Dresser nodes and the node that was just left are
			// skipped, since the focused avatar still belongs to that node.
			setAvatarActive( false, dressBeforeFocusIdx_, true );
			// The snapshot here skips the overlap check, so it is taken even when another home
			// node shows the same actress.
			updateDressPreCache(false);

		}

		/// <summary>ドレッサー表示のクローズ</summary>
		public void closeDresserView()
		{
			if(focusNodeInfo_ == null) { return; }
			Player.stopAndRequestClear(false);

			isDresserView_ = false;

			Avatar avatar = null;
			// The lookup only confirms that the focused avatar exists before the focus moves back.
			if(false == avatarModels_.TryGetValue( focusNodeInfo_.avatarHandle, out avatar ))
			{
				Error.stop( MethodBase.GetCurrentMethod().Name + " フォーカスハンドルのアバターが見つかりません。" );
			}
			uint preNode = focusNodeInfo_.nodeId;

			// Moving the focus from the dresser to a home node clears the dresser node's borrowed
			// avatar, collider and party links.
			switchFocus( nodeInfolList_[dressBeforeFocusIdx_] );
			bannerManager_?.setCollisionActive(true);

			transHome2Dresser( focusNodeInfo_.avatarHandle, preNode, focusNodeInfo_.nodeId );
			collaboNM_?.evalNode(focusNodeInfo_.avatar.actressId, focusNodeInfo_);
			collaboNM_?.evalVis(focusNodeInfo_.avatar.actressId);
			focusAvatarCtrl_?.reset();
			// All home avatars are shown again, with no index excluded.
			setAvatarActive( true, -1, true );

			// Every cached node on a different camera from the new focus is rebuilt from its
			// cache. Nodes on the same camera index, the focus included, keep their current
			// models.
			for( int ii=0; ii<nodeInfolList_.Count; ++ii )
			{
				NodeInfo node = nodeInfolList_[ii];
				if( null == node.avatar || focusNodeInfo_.cameraIdx == node.cameraIdx )
				{
					continue;
				}

				creteAvatarCore( node.avatarHandle, node.avatar.stateList, node.avatar.attachmentList, node.avatar.cbaseId, node.avatar.costumeId, node.avatar.currentNodeId, node.avatar.nodeId );
			}

			// The gimmick is installed again for the focused character.
			gimmick_.install( focusNodeInfo_, focusNodeInfo_.avatar.actressId, focusNodeInfo_.avatar.cbaseId );

			// The dresser snapshot is dropped when the dresser closes.
			dressPreCache_ = null;
		}

		/// <summary>バナー差し替え</summary>
		public void changeBanner(uint bannerId)
		{
			// The id is stored so that createHomeStage can apply it again after a stage load. 0
			// releases the banner.
			bannerId_ = bannerId;
			if(true == (bannerId_ == 0))
			{
				bannerManager_?.release();
				return;
			}

			BannerTableAccessor tableAccessor = Singleton<BannerTableAccessor>.Instance;
			// An id missing from the banner table also releases the banner and is not treated as
			// an error.
			if(true == tableAccessor.containsKeyHash(bannerId_))
			{
				string assetPath = tableAccessor.getImage(bannerId_);
				bannerManager_?.setup(assetPath);
			}
			else
			{
				bannerManager_?.release();
			}
		}

		/// <summary>ページ遷移</summary>
		public bool transPage( string page, string extraStr )
		{
			// Unknown page names do nothing and still return true.
			bool result = true;

			uint actId = getFocusCbaseId();

			switch (page)
			{
				case "story"	: 
					FramePageController.transQuestPage( false );
					break;

				case "update":
					FramePageController.transQuestPage( true );
					break;

				case "chara":
					FramePageController.transCharaListPage(false, Pages.Frame.ArmamentTop.SubPageRoot.BackPage.Home);
					break;

				case "party":
					FramePageController.transPartyTopPage();
					break;

				case "scenario":
					// The scenario and hanger pages need a focused character. With no character id
					// the method returns false and does not change pages.
					if (0 < actId)
					{
						FramePageController.transScenaListPage( actId, Pages.Frame.ArmamentTop.SubPageRoot.BackPage.Home );
					}
					else
					{
						result = false;
					}
					break;

				case "hanger"	:
					if (0 < actId)
					{
						FramePageController.transHangerPage( actId, Pages.Frame.Hanger.MainPage.PageBackType.Home );
					}
					else
					{
						result = false;
					}
					break;

				case "gacha"	:
					FramePageController.transGachaPage(0, false, Pages.Frame.GachaTop.SubPageRoot.FirstPageBackType.Home);
					break;

				case "config"	:
					FramePageController.transConfigPage();
					break;
			}

			return result;
		}

		/// <summary>
		/// フォーカスアバターの動作開始（専用）
		/// </summary>
		public void transFocusAvatarMotion(HomeCtrl.Motion motion)
		{
			if(null == focusAvatarCtrl_) { return; }
			if(null == focusNodeInfo_) { return; }
			// The focused avatar's face is stopped with 0.25 before the motion is passed to the
			// controller as an int.
			stopAvatarFace(focusNodeInfo_.avatarHandle, 0.25f );
			focusAvatarCtrl_.trans((int)motion);
		}
		#endregion


		#region プライベート定義
		// 音声アセットタイプ　継承先で差し替える
		protected override AliceVoicePlayer.AssetType VoiceAssetType { get { return AliceVoicePlayer.AssetType.Home; } }
		protected override bool? AegisHeaderVisOverride { get { return null; } }
		// アクトレスごとのフォーカスイベントのストック
		private Dictionary<uint, EventId> actressFocusEvent_;

		/// <summary>
		/// Uses the manager's scenario player, or the ServiceLocator instance when no manager is
		/// set or it has none.
		/// </summary>
		private ScenarioPlayer Player
		{
			get
			{
				return manager_?.ScenarioPlayer ?? ServiceLocator<ScenarioPlayer>.Instance;
			}
		}
		/// <summary>
		/// Same fallback as Player, but takes the manager's home-game player first.
		/// </summary>
		private ScenarioPlayer HomeGame
		{
			get
			{
				return manager_?.HomeGamePlayer ?? ServiceLocator<ScenarioPlayer>.Instance;
			}
		}

		/// <summary>
		/// Walks up the parent chain and returns the node list of the top-level player. The next
		/// two helpers do the same for the saved dresser index and the focus node.
		/// </summary>
		private List<NodeInfo> getLinkedNodeInfo()
		{
			if( null == request_ )
			{
				return nodeInfolList_;
			}
			if( null == request_.parent )
			{
				return nodeInfolList_;
			}
			return ((ScenarioPlayerHome)request_.parent).getLinkedNodeInfo();
		}
		private int getLinkedDressBeforeFocusIdx()
		{
			if( null == request_ )
			{
				return dressBeforeFocusIdx_;
			}
			if( null == request_.parent )
			{
				return dressBeforeFocusIdx_;
			}
			return ((ScenarioPlayerHome)request_.parent).getLinkedDressBeforeFocusIdx();
		}
		private NodeInfo getLinkedFocusNodeInfo()
		{
			if( null == request_ )
			{
				return focusNodeInfo_;
			}
			if( null == request_.parent )
			{
				return focusNodeInfo_;
			}
			return ((ScenarioPlayerHome)request_.parent).getLinkedFocusNodeInfo();
		}

		// 親パーティから指定の場所のキャラデータを取得
		private UserData.Chara getCharaDataFromParty( UserData.PlayerParty.Mode mode, int idx, int slot )
		{
			// Returns null when the party does not exist or the slot holds no unit.
			UserData.Unit unit	= null;
			UserData.Party party	= UserStatus.Instance.partySetting.getParty( mode, idx );
			if(null != party)
			{
				unit = party.getPlayerSetting( slot );
			}
			return unit?.Character;
		}

		// 親パーティの登場キャラ以外のキャラクターデータを取得
		private UserData.Chara getRandomCharaData()
		{
			// Starts from all owned characters and removes those whose actress stands on any node;
			// a node without a cache compares as actress 0. One of the rest is picked at random,
			// or null when none remain.
			List<UserData.Chara> charaList = UserStatus.Instance.characterList.Values.ToList();
			for(int ii = 0; ii < nodeInfolList_.Count; ++ii)
			{
				int idx = ii;
				charaList.RemoveAll( delegate(UserData.Chara c){ return (nodeInfolList_[idx].avatar?.actressId ?? 0) == c.ActressId; } );
			}
			return 0 < charaList.Count ? charaList[UnityEngine.Random.Range(0, charaList.Count)] : null;
		}

		// アバター生成の共通処理
		private void creteAvatarCore( uint handle, string[] animState, uint[] attatiment, uint charaBaseId, uint costumeId, uint parentNodeId, uint nodeId )
		{
			// The node is found by avatar handle and must exist. Its camera look-at hash is the
			// CRC32 of the name of that camera's look-at object.
			uint actId	= Singleton<Chara_BaseTableAccessor>.Instance.getActressId(charaBaseId);
			uint exActId= Singleton<Chara_BaseTableAccessor>.Instance.getExActressId(charaBaseId);
			NodeInfo nodeInfo = nodeInfolList_.Find(delegate(NodeInfo m) { return m.avatarHandle == handle; });

			nodeInfo.camLookatHash	= PMath.CRC32.compute(theater_.stage.CameraCtrlList[nodeInfo.cameraIdx]?.LookatObj?.name);
			collaboNM_?.evalNode(actId, nodeInfo);
			gimmick_.install(nodeInfo, actId, charaBaseId);
			ObjectAdjustManager adjustMgr = theater_.stage.GetComponent<ObjectAdjustManager>();
			if( null != adjustMgr ) {
				adjustMgr.setup( exActId, nodeId );
			}

			Avatar avatar;
			// The avatar entry is created on first use, because createAvatarAsync requires one to
			// exist for the handle.
			if( false == avatarModels_.TryGetValue(handle, out avatar ) )
			{
				avatar = new Avatar();
				avatarModels_.Add( handle, avatar );
			}
			// アバターのアニメーションステートをセット
			avatar.clearAnimState();
			for( int ii = 0; ii < animState.Length; ++ii )
			{
				avatar.addAnimState( animState[ii] );
			}
			// 着衣物をセット
			avatar.clearAttachmentList();
			for( int ii = 0; ii < attatiment.Length; ++ii )
			{
				avatar.addAttachmentList( attatiment[ii] );
			}
			createAvatarAsync( handle, charaBaseId, costumeId, parentNodeId, nodeId );
		}

		private void createAvatarColliderAsync(uint handleId, string prefabName, uint currentNodeId, uint nodeId, int homeInfoIdx)
		{
			// リンクvoiceを再生する可能性があるので、リンク先プレイヤーには対応していない
			if(null != request_.parent)
			{
				Error.stop(MethodBase.GetCurrentMethod().Name+" リンク先プレイヤーはサポートしていません。");
			}

			// The collider cache is stored before loading starts, so a later setupHomeAvatar or
			// switchFocus can rebuild or reuse the collider.
			nodeInfolList_.Find( delegate(NodeInfo m){ return m.colliderHandle == handleId; } ).collider = new NodeInfo.ColliderCache( prefabName, currentNodeId, nodeId, homeInfoIdx );

			createObjectAsync( handleId, prefabName, currentNodeId,
				delegate(AnyObject any)
				{
					// The range check fires only for a positive homeInfoIdx; the index is then
					// used directly.
					if(0 < homeInfoIdx && nodeInfolList_.Count <= homeInfoIdx)
					{
						Error.stop( MethodBase.GetCurrentMethod().Name+" 指定したHomeIdxが配列外です" );
					}
					NodeInfo node = nodeInfolList_[homeInfoIdx];

					Avatar avatar = null;
					if(false == avatarModels_.TryGetValue( node.avatarHandle, out avatar ))
					{
						Error.stop( MethodBase.GetCurrentMethod().Name+" 指定したAvatarが見つかりません" );
					}

					// The collider starts with type None. Once a focus exists, the focused node
					// gets NormalDress in the dresser and SwitchSelect at home, and the other
					// nodes get Normal or Switch. Without a focus the collider stays None until
					// switchFocus sets it.
					TouchCollisionProvider touchCollision = any.Obj.GetComponent<TouchCollisionProvider>();
					if(null != touchCollision)
					{
						touchCollision.setInfo(new TouchCollision.Information(homeInfoIdx));
						touchCollision.setAvatarBuilder(avatar.AvatarBuilder);
						touchCollision.switchCollider(TouchCollisionProvider.Type.None);

						if(null != focusNodeInfo_)
						{
							if(true == isDresserView_ || NodeInfo.Type.Dresser == node.type)
							{
								touchCollision.switchCollider(node.idx != focusNodeInfo_.idx ? TouchCollisionProvider.Type.Normal : TouchCollisionProvider.Type.NormalDress);
							}
							else if(NodeInfo.Type.Home == node.type)
							{
								touchCollision.switchCollider(node.idx != focusNodeInfo_.idx ? TouchCollisionProvider.Type.Switch : TouchCollisionProvider.Type.SwitchSelect);
							}
						}
					}
				} );
		}

		/// <summary>アバターを再生する際の追加条件</summary>
		protected override bool playAvatarAnim( uint handle, uint animState, float transDuration, float normalizedTime = Single.NegativeInfinity )
		{
			// No animation plays while script events are disabled, using the parent's flag for
			// linked children.
			if(isScriptEventEnabled() == false)
			{
				return false;
			}

			Avatar avatarInfo	= getLinkedAvatarModels(handle);
			AliceAvatar avatarObj = avatarInfo?.AvatarBuilder?.AvatarProvider?.Avatar;
			if(null == avatarObj)
			{
				return false;
			}

			// 再生中のアニメーションは再生不可のため、終了後に再生許可する
			if(true == CheckAvatarInMotion && true == avatarInfo.AvatarBuilder.AvatarProvider.Avatar.IsInMotion)
			{
				return false;
			}

			return base.playAvatarAnim( handle, animState, transDuration, normalizedTime );
		}

		/// <summary>スクリプトイベント制御が可能かどうか</summary>
		protected bool isScriptEventEnabled()
		{
			// Only the direct parent's flag is read; the lookup does not go further up the chain.
			ScenarioPlayerHome parent = request_?.parent as ScenarioPlayerHome;
			if(null == parent)
			{
				return scriptEventEnabled_;
			}

			return parent.scriptEventEnabled_;
		}

		/// <summary>ステージスクリプトを駆動する</summary>
		private void setupStageScript( string scriptName, GameObject layoutParent, ScenarioPlayerHome parent )
		{
			// stagePlayer_ comes from setStagePlayer and must be set before a stage is created.
			if(null == stagePlayer_)
			{
				Error.stop(MethodBase.GetCurrentMethod().Name+" ステージ制御プレイヤーがnullです");
			}

			Dictionary<string, BCInterpreterBuilder.ConstValue> cnsts = new Dictionary<string, BCInterpreterBuilder.ConstValue>();
			// Enum.GetValues yields boxed members; each is unboxed to int and stored as a long
			// constant named, for example, "EventId_HomeTap0" with value 2000.
			foreach(object num in Enum.GetValues(typeof(EventId)))
			{
				cnsts.Add( (typeof(EventId)).Name+"_"+num.ToString(), new BCInterpreterBuilder.ConstValue( (long)(int)num ) );
			}

			// The stage script runs on the stage player with this player as parent, so its
			// setEvent and query calls reach this player.
			stagePlayer_.request(
				scriptName,
				null,						// Callback
				false,						// ReversePlay
				false,						// ForceSkip
				true,						// StopAtLabel
				Game.TexManager,			// TexManager
				string.Empty,				// LabelName
				null,						// Binder
				layoutParent,				// LayouterParent
				parent,						// Parent
				cnsts );					// Consts
		}
		#endregion


		#region MonoBehaviourメソッド
		protected override void Start()
		{
			base.Start();
		}

		/// <summary>フォーカスキャラクターのアバターのモーション制御のアップデート</summary>
		protected override void Update()
		{
			base.Update();

			// The focus motion controller advances once per frame, after the base update.
			if(null == focusAvatarCtrl_) { return; }
			focusAvatarCtrl_.update();
		}
		#endregion


		#region Playerオーバーライド
		/// <summary>オープン処理</summary>
		protected override IEnumerator open()
		{
			// Opening resets the link flag, enables script events and clears any half-finished
			// dresser swap. manager_ must be set before open.
			linkReady_			= false;
			scriptEventEnabled_ = true;

			dressPreAvatar_		= null;
			dressNewAvatar_		= null;
			focusAvatarCtrl_	= new HomeCtrl(this);

			// ステージ情報キャッシュがリセットされている場合にノードキャッシュもリセット
			if(manager_.isForceReset())
			{
				resetNodeCache();
				isDresserView_	= false;

				Common.Toast.Root.show( Common.Toast.Mode.Normal, Configs.getMessageStr("TOAST_MSG_HOME_CACHE_RESET"), false );
			}
			manager_.updateForceReset();

			// Collaboration nodes are evaluated again only when a cached focus survives from the
			// last open.
			if(null != focusNodeInfo_?.avatar)
			{
				collaboNM_?.evalNode(focusNodeInfo_.avatar.actressId, focusNodeInfo_);
				collaboNM_?.evalVis(focusNodeInfo_.avatar.actressId);
			}

			return base.open();
		}

		/// <summary>クローズ処理</summary>
		protected override IEnumerator close( bool forceClose )
		{
			// Closing drops the swap avatars, the motion controller, the banner and the
			// collaboration manager. The node list and the focus stay, so the next open can
			// rebuild the same characters.
			dressPreAvatar_		= null;
			dressNewAvatar_		= null;
			focusAvatarCtrl_	= null;
			bannerManager_?.release();
			bannerId_			= 0;
			collaboNM_			= null;

			if( null != theater_.stage )
			{
				theater_.stage.GetComponent<Home.AnimTrigger.Manager>()?.reset();
			}

			return base.close( forceClose );
		}

		/// <summary>プレイヤーが保持するリソースの解放</summary>
		protected override void unloadResources()
		{
			Game.gcCollect();
		}

		/// <summary>ローディングエフェクトの初期化</summary>
		protected override Handle onLoadEffect()
		{
			return null;
		}

		/// <summary>各プレーヤごとのモデル破棄</summary>
		protected override void destroyModels()
		{
			// When the manager holds a stage cache, the stage is kept and only deactivated, and
			// models and layouter are reset; otherwise the base destroys everything.
			if( null != manager_ && null != manager_.HomeCache && true == manager_.HomeCache.isExistCache() )
			{
				resetModelList();
				theater_.deactivate();
				resetLayouter();
			}
			else
			{
				base.destroyModels();
			}
		}
		#endregion


		#region プライベートメソッド
		/// <summary>フォーカスするノード情報切り替え</summary>
		private void switchFocus(NodeInfo target)
		{
			// Returning from the dresser to a home node puts the home caches back on their own
			// node ids and strips the links that the dresser node borrowed.
			if( NodeInfo.Type.Home == target.type )
			{
				if(null != focusNodeInfo_ && NodeInfo.Type.Dresser == focusNodeInfo_.type)
				{
					target.avatar.currentNodeId		= target.avatar.nodeId;
					target.collider.currentNodeId	= target.collider.nodeId;

					focusNodeInfo_.avatar			= null;
					focusNodeInfo_.avatarHandle		= 0;
					focusNodeInfo_.collider			= null;
					focusNodeInfo_.colliderHandle	= 0;
					focusNodeInfo_.party			= null;
				}
			}
			else if( NodeInfo.Type.Dresser == target.type )
			{
				if(null != focusNodeInfo_)
				{
					// Entering the dresser, the dresser node shares the focused node's cache
					// objects by reference. Setting currentNodeId here therefore also changes the
					// home node's cache, which is how the home node records where its avatar now
					// stands.
					target.avatar					= focusNodeInfo_.avatar;
					target.avatar.currentNodeId		= target.nodeId;
					target.avatarHandle				= focusNodeInfo_.avatarHandle;
					target.collider					= focusNodeInfo_.collider;
					target.collider.currentNodeId	= target.nodeId;
					target.colliderHandle			= focusNodeInfo_.colliderHandle;
					target.party					= focusNodeInfo_.party;
				}
			}
			else
			{
				// Any node type other than Home or Dresser is rejected.
				Error.stop("");
			}

			// Each node's collider type is set again for the new target; nodes with no loaded
			// collider object are skipped.
			for( int ii=0; ii<nodeInfolList_.Count; ++ii )
			{
				AnyObject other = null;
				if(false == otherModels_.TryGetValue( nodeInfolList_[ii].colliderHandle, out other ))
				{
					continue;
				}

				TouchCollisionProvider touchCollision = other.Obj?.GetComponent<TouchCollisionProvider>();
				if(null == touchCollision)
				{
					continue;
				}

				if(NodeInfo.Type.Home == target.type)
				{
					touchCollision.switchCollider(target.idx != nodeInfolList_[ii].idx ? TouchCollisionProvider.Type.Switch : TouchCollisionProvider.Type.SwitchSelect);
				}
				else if(NodeInfo.Type.Dresser == target.type)
				{
					touchCollision.switchCollider(target.idx != nodeInfolList_[ii].idx ? TouchCollisionProvider.Type.Normal : TouchCollisionProvider.Type.NormalDress);
				}
			}

			// The target's camera becomes active and the other-camera mode ends.
			theater_.stage.setCameraActive(target.cameraIdx);
			IsOtherCamMode = false;

			// The focus is read back from the list by index, so it is always a list element.
			focusNodeInfo_ = nodeInfolList_[target.idx];
			if(null != focusNodeInfo_)
			{
				stopAvatarFace(focusNodeInfo_.avatarHandle,0.25f);
			}

			if(null == focusAvatarCtrl_)
			{
				focusAvatarCtrl_ = new HomeCtrl( this );
			}
			focusAvatarCtrl_.setHandle(focusNodeInfo_.avatarHandle);

			// The motion check is turned back on with every focus change.
			CheckAvatarInMotion = true;
		}

		/// <summary>ホーム画面とドレス画面のモーション切り替え</summary>
		private void transHome2Dresser( uint avatarHandle, uint preNode, uint nextNode )
		{
			// Physics is off while the avatar moves between nodes and on again afterwards, so the
			// move does not start a physics reaction.
			CheckAvatarInMotion = true;

			setAvatarPhysics( avatarHandle, false );
			nodeChangeAll( preNode, nextNode );
			resetCameraCtrl();
			setAvatarLookAtCamera( avatarHandle, true );
			setAvatarLookAtWeight( avatarHandle, 1.0f, 0.5f );
			setAvatarPhysics( avatarHandle, true );
		}

		/// <summary>アバターのアクティブ状態を一括設定</summary>
		private void setAvatarActive(bool active, int ignoreIdx = -1, bool ignoreDress = true)
		{
			// With the defaults, dresser nodes are skipped and every home node gets the new active
			// state; ignoreIdx leaves one more node untouched.
			for( int ii=0; ii<nodeInfolList_.Count; ++ii )
			{
				if( ignoreDress && NodeInfo.Type.Dresser == nodeInfolList_[ii].type )
				{
					continue;
				}
				if( ignoreIdx == nodeInfolList_[ii].idx )
				{
					continue;
				}
				base.setAvatarActive( nodeInfolList_[ii].avatarHandle, active );
			}
		}

		/// <summary>フォーカス時のイベント設定</summary>
		private void setFocusEvent(EventId eventId = EventId.Focus0)
		{
			// The default event is set first, so it stays when there are no stored events or no
			// focused character.
			eventId_ = eventId;

			// A stored focus event for the focused actress replaces the default event once, then
			// is removed.
			if (actressFocusEvent_ == null) { return; }
			if (actressFocusEvent_.Count <= 0) { return; }

			uint actId = getFocusCbaseId();
			if (actId == 0) { return; }

			Chara_BaseTableAccessor tableAcce = Singleton<Chara_BaseTableAccessor>.Instance;
			// Stored events are keyed by ex-actress id. setOverrideFocusEvent receives ids
			// converted the same way in switchNodeInfo.
			uint exActId = tableAcce.getExActressId(actId);

			EventId buffId;
			if (actressFocusEvent_.TryGetValue(exActId, out buffId))
			{
				eventId_ = buffId;
				actressFocusEvent_.Remove(exActId);
			}
		}

		/// <summary>強制的にイベントを上書きする場合の登録処理</summary>
		private void setOverrideFocusEvent(uint actId, EventId eventId)
		{
			// The map is created on the first stored event.
			if (actressFocusEvent_ == null)
			{
				actressFocusEvent_ = new Dictionary<uint, EventId>();
			}

			// A later focus event for the same actress replaces the earlier one.
			if (actressFocusEvent_.ContainsKey(actId))
			{
				actressFocusEvent_[actId] = eventId;
			}
			else
			{
				actressFocusEvent_.Add(actId, eventId);
			}
		}
		#endregion


		#region 抽出バグ対応
		/// <summary>フォーカス対象と同じアクトレスをノードインフォから取得する</summary>
		private NodeInfo getOverlapNI()
		{
			// Looks for home nodes, other than the home focus index (the saved index while in the
			// dresser), whose cached actress matches the focused one; the first match is returned.
			// A focus with an avatar cache is required.
			List<NodeInfo> overlaps = nodeInfolList_.Where(
				m => m.type == NodeInfo.Type.Home
				  && !(m.idx == (focusNodeInfo_.type != NodeInfo.Type.Dresser ? focusNodeInfo_.idx : dressBeforeFocusIdx_))
				  && null != m.avatar
				  && m.avatar.actressId == focusNodeInfo_.avatar.actressId).ToList();
			if (overlaps == null || overlaps.Count == 0)
			{
				return null;
			}

			return overlaps[0];
		}
		/// <summary>同じアクトレスがいる場合、アバター生成を関連ノードに対してもおこなう</summary>
		private void adjustNodeCreateAvatar()
		{
			// Both adjust helpers apply dressPreCache_ to the overlapping node and do nothing
			// without a focus, a snapshot or an overlap.
			if (null == focusNodeInfo_) { return; }
			if (null == dressPreCache_)
			{
				return;
			}
			NodeInfo overlap = getOverlapNI();
			if (overlap == null) { return; }

			// アバター生成
			UserData.Chara chara;
			if (false == UserStatus.Instance.characterList.TryGetValue(dressPreCache_.cbaseId, out chara))
			{
				Error.stop(MethodBase.GetCurrentMethod().Name + " " + dressPreCache_.cbaseId + "がUserData.Charaに見つかりません。");
			}

			// In the dresser view the overlapping avatar is placed at its current node; otherwise
			// it goes to its own node.
			creteAvatarCore(overlap.avatarHandle, dressPreCache_.stateList, dressPreCache_.attachmentList, dressPreCache_.cbaseId, dressPreCache_.costumeId,
							(!isDresserView_ ? overlap.avatar.nodeId : overlap.avatar.currentNodeId), overlap.avatar.nodeId);
		}
		/// <summary>同じアクトレスがいる場合、キャッシュ更新を関連ノードに対してもおこなう</summary>
		private void adjustNodeUpdateCache()
		{
			if (null == focusNodeInfo_) { return; }
			if (null == dressPreCache_)
			{
				return;
			}
			NodeInfo overlap = getOverlapNI();
			if (overlap == null) { return; }

			// Only the overlapping node's cache is replaced; its node ids stay as they were.
			nodeInfolList_[overlap.idx].avatar = new NodeInfo.AvatarCache(dressPreCache_.cbaseId, dressPreCache_.costumeId, dressPreCache_.stateList,
																	dressPreCache_.attachmentList, overlap.avatar.currentNodeId, overlap.avatar.nodeId);
		}
		/// <summary>アバター着せ替え時に戻す情報を取っておく</summary>
		private void updateDressPreCache(bool checkOverlap = true)
		{
			if (null == focusNodeInfo_) { return; }
			// With the overlap check on and another home node showing the same actress, the
			// previous snapshot is kept.
			if (checkOverlap)
			{
				var overlap = getOverlapNI();
				if (overlap != null)
				{
					return;
				}
			}
			// The snapshot is a new cache built from the focused node's cache.
			dressPreCache_ = new NodeInfo.AvatarCache(focusNodeInfo_.avatar);
		}
		/// <summary>着せ替えしたことによってホームパーティとノードが食い違っているか判定</summary>
		private bool isDiscrepancyParty()
		{
			// Checks normal party 0, treating each unit key as a node index. Keys outside the list
			// and nodes without a cache are skipped. The first node whose character id differs
			// from its unit's (an empty unit counts as 0) makes the result true.
			UserData.Party party = UserStatus.Instance.partySetting.getParty(UserData.PlayerParty.Mode.Normal, 0);	// ホームパーティ通常
			bool isDiscrepancy = false;
			foreach (var ut in party.Units)
			{
				if (ut.Key < 0 || nodeInfolList_.Count <= ut.Key)
				{
					continue;
				}
				if (nodeInfolList_[ut.Key].avatar == null)
				{
					continue;
				}
				if (nodeInfolList_[ut.Key].avatar.cbaseId != (ut.Value?.Character?.Id ?? 0))
				{
					isDiscrepancy = true;
					break;
				}
			}
			return isDiscrepancy;
		}

		private bool CheckAvatarInMotion
		{
			get
			{
				// Reads and writes go to the top-level player, so the whole linked chain shares
				// one motion-check flag.
				return !(null != request_.parent) ? checkAvatarInMotion_ : ((ScenarioPlayerHome)request_.parent).CheckAvatarInMotion;
			}
			set
			{
				if(null != request_.parent)
				{
					((ScenarioPlayerHome)request_.parent).CheckAvatarInMotion = value;
				}
				else
				{
					checkAvatarInMotion_ = value;
				}
			}
		}
		#endregion


		#region バインド接続メソッド
		// バインドメソッド設定
		protected override void bind( ref FunctionBinder binder )
		{
			// childBind runs first; the names in quotes are what scripts call.
			base.bind(ref binder);

			// Scenarios started by playForcusHomeScenario and playHomeGame get only childBind, so
			// they can query state but not rebuild the home.
			childBind( ref binder );
			binder.bind( "homeMainInit",				homeMainInit );
			binder.bind( "homeSubInit",					homeSubInit );
			binder.bindSAE( "waitHomeTop",				waitHomeTop );
			binder.bind( "linkReady",					linkReady );
			binder.bindSAE( "waitParentReady",			waitParentReady );
			binder.bindSA( "getAvatarMax",				getAvatarMax );
			binder.bindSA( "setHomeAvatarAnim",			setHomeAvatarAnim );
			binder.bindSAE( "getEvent",					getEvent );
			binder.bind( "resetEvent",					resetEvent );
			binder.bindSA( "setPageEventEnabled",		setPageEventEnabled );
			binder.bindSA( "addNodeInfo",				addNodeInfo );
			binder.bindSA( "isEmptyNodeInfo",			isEmptyNodeInfo );
			binder.bindSA( "setTopMenuVisible",			setTopMenuVisible );
			binder.bindSA( "setDressMenuVisible",		setDressMenuVisible );
			binder.bindSA( "setCamHudVisible",			setCamHudVisible );
			binder.bindSA( "focusNodeInfo",				focusNodeInfo );
			binder.bind( "resetCameraCtrl",				resetCameraCtrl );
			binder.bindSA( "setHomeCameraActive",		setHomeCameraActive );
			binder.bindSA( "getAvatarLookAtCamera",		getAvatarLookAtCamera );
			binder.bindSA( "setAvatarLookAtCamera",		setAvatarLookAtCamera );
			binder.bindSA( "getSwitchHandle",			getSwitchHandle );
			binder.bind( "switchNodeInfo",				switchNodeInfo );
			binder.bind( "curtainOpen",					delegate(){ curtainCtrl( true ); } );
			binder.bind( "curtainClose",				delegate(){ curtainCtrl( false ); } );
			binder.bindSA( "setCheckAvatarInMotion",	setCheckAvatarInMotion );
			binder.bindSA( "setAnimTrigger",			setAnimTrigger );
			binder.bindSA( "transPage",					transPage );
			binder.bindSA( "addHomeAvatarAnimState",	addHomeAvatarAnimState );
			binder.bindSA( "setupHomeAvatar",			setupHomeAvatar );
			binder.bindSAE( "playForcusHomeScenario",	playForcusHomeScenario );
			binder.bindSA( "isPlayScript",				isPlayScript );
			binder.bindSAE( "playHomeGame",				playHomeGame );
			binder.bindSA( "isPlayHomeGame",			isPlayHomeGame );
			binder.bindSA( "getNodeInfoFocusIdx",		getNodeInfoFocusIdx );
			binder.bindSA( "getNodeInfoSubIdx",			getNodeInfoSubIdx );
			binder.bindSA( "getFocusAvatarHandle",		getFocusAvatarHandleScrArg );
			binder.bindSA( "getSubAvatarHandle",		getSubAvatarHandle );
			binder.bindSA( "getCameraPos",				getCameraPos );
			binder.bind( "loadVoiceFocusAsync",			loadVoiceFocusAsync );
			binder.bind( "removeVoiceFocus",			removeVoiceFocus );
			binder.bindSA( "getBadgeCount",				getBadgeCount );
		}

		// バインドのうち、外部参照から呼び出してもいいメソッド
		private void childBind( ref FunctionBinder binder )
		{
			binder.bindSA( "isBirthday",				isBirthday );
			binder.bindSA( "isFocusInMotion",			isFocusInMotion );
			binder.bindSA( "isDresserView",				isDresserView );
			binder.bindSA( "isScriptEventEnabled",		isScriptEventEnabledScrArg );
			binder.bindSA( "getFocusCharaId",			getFocusCharaId );
			binder.bindSA( "getSubCharaId",				getSubCharaId );
			binder.bindSA( "getCharaId",				getCharaId );
			binder.bindSA( "isOtherCamMode",			isOtherCamMode );
			binder.bindSA( "isClosedCaption",			isClosedCaption );
		}

		// メイン初期化
		private void homeMainInit()
		{
			// Clears the states that addHomeAvatarAnimState collects and setupHomeAvatar applies
			// to new avatars.
			avatarAnimStateList_.Clear();
		}

		// サブ初期化
		private void homeSubInit()
		{
			// Drops any pending event so the next getEvent waits for a new one.
			eventId_ = EventId.Invelid;
		}

		// ホームページの更新確定まで待機
		private IEnumerator waitHomeTop()
		{
			if( null != homeTopPage_ )
			{
				// Waits frame by frame while the page reports IsWindowStrm; with no page it
				// finishes at once.
				while( homeTopPage_.IsWindowStrm )
				{
					yield return null;
				}
			}
		}

		// リンク準備完了を設定する
		private void linkReady()
		{
			// Set by the top-level script when it is ready; a linked child waits for it in
			// waitParentReady.
			linkReady_ = true;
		}

		// リンクレベルのステージが再生できる準備が完了するまで待つ
		private IEnumerator waitParentReady()
		{
			// A player with no parent has nothing to wait for.
			if(null == request_.parent)
			{
				yield break;
			}

			ScenarioPlayerHome parent = (ScenarioPlayerHome)request_.parent;

			while(false == parent.linkReady_)
			{
				yield return null;
			}
		}

		// アバダー最大値を返却
		private ScrArg getAvatarMax()
		{
			// The avatar limit comes from the option parameters, returned as a long.
			return ScrArg.ret((long)Singleton<Config.OptionParameters>.Instance.HomeAvatarCapacity.Value);
		}

		// アバターのモーション設定
		private void setHomeAvatarAnim(ScrArg motionId, ScrArg state)
		{
			// A linked child drives its parent's focus controller, since the parent holds the
			// focused avatar.
			if(null != request_.parent)
			{
				((ScenarioPlayerHome)request_.parent).focusAvatarCtrl_?.setMotion(motionId.Str, state.Str);
			}
			else
			{
				focusAvatarCtrl_?.setMotion(motionId.Str, state.Str);
			}
		}

		// トリガーされたイベントの取得
		private IEnumerator getEvent()
		{
			// Polls once per frame until an event arrives, then consumes it and yields its int
			// value, for example 2001 for HomeTap1.
			while(eventId_ == EventId.Invelid)
			{
				yield return null;
			}

			EventId eventId = eventId_;
			eventId_ = EventId.Invelid;

			yield return (int)eventId;
		}

		// トリガーされたイベントのリセット
		private void resetEvent()
		{
			eventId_ = EventId.Invelid;
		}

		// ページによるイベント制御可能かどうかの設定
		private void setPageEventEnabled( ScrArg argEnabled )
		{
			// Read by isAllowOperation as its final condition.
			pageEventEnabled_ = argEnabled.Bool;
		}

		// ノード情報の追加
		private void addNodeInfo( ScrArg argAvatarHandle, ScrArg argColliderHandle, ScrArg argCameraIdx, ScrArg argType, ScrArg argNodeId )
		{
			// The new node's index is the list count before adding, so idx always equals its
			// position. The handles and the node id are CRC32 hashes of the script strings.
			nodeInfolList_.Add( new NodeInfo( nodeInfolList_.Count, CRC32.compute( argAvatarHandle.Str ), CRC32.compute( argColliderHandle.Str ), argCameraIdx.I32, (NodeInfo.Type)argType.I32, CRC32.compute( argNodeId.Str ) ) );
		}

		// ノードリストが空かどうか
		private ScrArg isEmptyNodeInfo()
		{
			return ScrArg.ret(0 == nodeInfolList_.Count);
		}

		// 会話中のイベント制御有効かどうか
		private ScrArg isScriptEventEnabledScrArg()
		{
			return ScrArg.ret(isScriptEventEnabled());
		}

		// トップメニュー可視
		private void setTopMenuVisible( ScrArg argVisible )
		{
			homeTopPage_.MenuRoot.setTopMenuVisible( argVisible.Bool );
		}

		// ドレスメニュー可視
		private void setDressMenuVisible( ScrArg argVisible )
		{
			homeTopPage_.MenuRoot.setDressMenuVisible( argVisible.Bool );
		}

		// カメラHUD可視
		private void setCamHudVisible( ScrArg argVisible )
		{
			homeTopPage_.CamHudVisible = argVisible.Bool;
		}

		// ノード情報の切り替え  
		private void focusNodeInfo(ScrArg argHomeInfoIdx)
		{
			// Indexes past the end are ignored. A negative index keeps the current home focus (the
			// saved one while in the dresser), or clamps to 0 when nothing is focused.
			int idx = argHomeInfoIdx.I32;
			if(nodeInfolList_.Count <= idx)
			{
				return;
			}

			int index = idx;
			if(null != focusNodeInfo_)
			{
				if(idx < 0)
				{
					index = (NodeInfo.Type.Dresser != focusNodeInfo_.type ? focusNodeInfo_.idx : dressBeforeFocusIdx_);
				}
			}
			// In the dresser view the dresser node is always chosen, whatever index was passed.
			switchFocus(isDresserView_ ? nodeInfolList_.Find( delegate(NodeInfo m){ return m.type == NodeInfo.Type.Dresser; } ) : nodeInfolList_[Mathf.Max(index, 0)]);
			// Camera reset here: it may have been moved by user input.
			resetCameraCtrl();					// カメラを操作している可能性があるため初期化する
			// The dresser uses Focus2, home uses Focus0, unless a stored focus event overrides it.
			setFocusEvent(isDresserView_ ? EventId.Focus2 : EventId.Focus0);
		}

		// カメラの制御状態のリセット
		private void resetCameraCtrl()
		{
			// Every stage camera is reset. The active camera is then told which actress to frame,
			// when the focus has a cache.
			IsOtherCamMode	= false;

			if(null == theater_.stage)
			{
				return;
			}
			TheaterStageCameraCtrl[] ctrls = theater_.stage.CameraCtrlList;
			if(null == ctrls)
			{
				return;
			}

			for( int ii=0; ii<ctrls.Length; ++ii )
			{
				ctrls[ii].resetCamera();
			}

			if(null != focusNodeInfo_?.avatar)
			{
				(theater_.stage.cameraCtrl() as Pages.Frame.HomeTop.CameraCtrl.Base)?.setFocusAvatar(focusNodeInfo_.avatar.actressId);
			}
		}

		// カメラをアクティブにする
		private void setHomeCameraActive(ScrArg cameraIdx)
		{
			// Other-camera mode is entered only when the stage accepts the camera index.
			if(theater_.stage.setCameraActive(cameraIdx.I32))
			{
				IsOtherCamMode = true;
			}
		}

		// アバターの視線をカメラに合わせるかどうか取得
		private ScrArg getAvatarLookAtCamera(ScrArg argHandleId)
		{
			if(null == theater_.stage)
			{
				return ScrArg.ret(false);
			}

			// The handle argument is converted to a hash before the avatar lookup.
			uint handleId	= Util.convArgtoHash( argHandleId );
			Avatar avatar	= getLinkedAvatarModels( handleId );

			if(null == avatar)
			{
				Error.stop( MethodBase.GetCurrentMethod().Name + " 存在しないhandleIdのキャラ視線を取得しようとしました。");
			}

			return ScrArg.ret(avatar.AvatarBuilder.AvatarProvider.Avatar.IsIkLookAt);
		}

		// アバターの視線をカメラに合わせる
		private void setAvatarLookAtCamera( ScrArg argHandleId, ScrArg argEnabled )
		{
			// Both overloads make the avatar look at the active stage camera's object; an unknown
			// handle is skipped silently.
			setAvatarLookAtCamera( Util.convArgtoHash(argHandleId), argEnabled.Bool );
		}

		// アバターの視線をカメラに合わせる
		private void setAvatarLookAtCamera(uint handleId, bool enabled)
		{
			if(null != theater_.stage)
			{
				Avatar avatar = getLinkedAvatarModels(handleId);
				if(null == avatar) { return; }
				avatar.AvatarBuilder.AvatarProvider.setLookAt(enabled, theater_.stage.cameraCtrl().gameObject );
			}
			else
			{
				Error.stop( MethodBase.GetCurrentMethod().Name + " ステージが存在しません");
			}
		}

		// hash値を返す
		private ScrArg getSwitchHandle()
		{
			// Returns 0 when no switch collider has been tapped or its index is outside the node
			// list.
			if(null == switchTarget_)
			{
				return ScrArg.ret( 0L );
			}

			if(switchTarget_.Idx < 0 || nodeInfolList_.Count <= switchTarget_.Idx )
			{
				return ScrArg.ret( 0L );
			}

			return ScrArg.ret( (long)nodeInfolList_[switchTarget_.Idx].avatarHandle );
		}

		/// <summary>基底からオーバーライド：表情考慮</summary>
		protected override void playAvatarEmotion( ScrArg argHandleId, ScrArg argEmotionId )
		{
			// A string handle is hashed with CRC32 and a numeric handle is used as is; the emotion
			// name is always hashed. This overload passes selection 0.
			uint handleId = (argHandleId.ArgType == ScrArg.Type.TypeStr) ? CRC32.compute(argHandleId.Str) : argHandleId.UI32;
			uint eId = CRC32.compute(argEmotionId.Str);
			playAvatarEmotion(handleId, eId, 0);
		}

		/// <summary>基底からオーバーライド：表情考慮</summary>
		protected override void playAvatarEmotion(ScrArg argHandleId, ScrArg argEmotionId, ScrArg argSelNum)
		{
			uint handleId = (argHandleId.ArgType == ScrArg.Type.TypeStr) ? CRC32.compute(argHandleId.Str) : argHandleId.UI32;
			uint eId = CRC32.compute(argEmotionId.Str);
			playAvatarEmotion(handleId, eId, argSelNum.I32);
		}

		// 切り替えタッチ時に移動するキャラクターを切り替える
		private void switchNodeInfo()
		{
			if( null == theater_.stage )
			{
				return;
			}

			// Linked children are rejected with Error.stop.
			if( null != request_.parent )
			{
				Error.stop(MethodBase.GetCurrentMethod().Name+" リンク先プレイヤーはサポートしていません。");
			}

			if( null == switchTarget_)
			{
				return;
			}

			if( null == focusNodeInfo_ )
			{
				return;
			}

			if( switchTarget_.Idx < 0 || nodeInfolList_.Count <= switchTarget_.Idx)
			{
				return;
			}

			uint actId	= getFocusCbaseId();
			if( 0 == actId )
			{
				Error.stop( MethodBase.GetCurrentMethod().Name + " フォーカスハンドルのアバターが見つかりません。" );
			}
			// Switching away while a scenario plays stores Focus1 for the character being left.
			// The next time that character gains focus, setFocusEvent raises Focus1 instead of
			// Focus0, once.
			if(true == Player.IsPlaying)
			{
				setOverrideFocusEvent(Singleton<Chara_BaseTableAccessor>.Instance.getExActressId(actId), EventId.Focus1);
			}
			// The running scenario is stopped before the focus moves.
			Player.stop( false );
			switchFocus( nodeInfolList_[ switchTarget_.Idx ] );
			setFocusEvent(EventId.Focus0);
		}

		// ホームステージを作る
		protected override IEnumerator createStage(ScrArg arg)
		{
			return createHomeStage(CRC32.compute(arg.Str));
		}
		protected IEnumerator createHomeStage( uint stageId )
		{
			string prefabName;
			if( null != request_.parent )
			{
				Error.stop(MethodBase.GetCurrentMethod().Name+" リンク先プレイヤーはサポートしていません。");
			}

			Home_StageTableAccessor hsTbl = Singleton<Home_StageTableAccessor>.Instance;
			// Today's day and night start times are built from the table clocks at offset +9 hours
			// and compared with the current time. For example, with day at 06:00 and night at
			// 18:00, 20:00 and 03:00 give the night model and 10:00 gives the day model.
			DateTimeOffset currentTime = Timer.ServerClock.CurrentJP;

			DateTimeOffset dayDT	= Timer.Statics.jpTimeStr2JPTime(hsTbl.getDayStartClock( stageId ));
			DateTimeOffset dayJP	= new DateTimeOffset( currentTime.Year, currentTime.Month, currentTime.Day,
														  dayDT.Hour, dayDT.Minute, dayDT.Second, TimeSpan.FromHours(9) );
			DateTimeOffset nightDT	= Timer.Statics.jpTimeStr2JPTime(hsTbl.getNightStartClock( stageId ));
			DateTimeOffset nightJP	= new DateTimeOffset( currentTime.Year, currentTime.Month, currentTime.Day,
														  nightDT.Hour, nightDT.Minute, nightDT.Second, TimeSpan.FromHours(9) );

			string subScriptName;
			if(Timer.Statics.getUTS(nightJP) < Timer.Statics.getUTS(currentTime))
			{
				prefabName		= hsTbl.getNighttimeModel( stageId );
				subScriptName	= hsTbl.getNighttimeSubScript( stageId );
			}
			else if(Timer.Statics.getUTS(dayJP) < Timer.Statics.getUTS(currentTime))
			{
				prefabName		= hsTbl.getDaytimeModel( stageId );
				subScriptName	= hsTbl.getDaytimeSubScript( stageId );
			}
			else
			{
				prefabName		= hsTbl.getNighttimeModel( stageId );
				subScriptName	= hsTbl.getNighttimeSubScript( stageId );
			}
			// A cached stage with the same prefab hash is reused without loading anything.
			if(manager_.HomeCache.isMatchedCache( CRC32.compute( prefabName ) ))
			{
				theater_.stageId	= stageId;
				theater_.stageName	= manager_.HomeCache.Name;
				theater_.stage		= manager_.HomeCache.Stage;
				gimmick_.setup(theater_.stage, otherModels_);
			}
			else
			{
				bool loading	= true;
				// Any earlier stage load still in flight is disposed first.
				if(null != theater_.disp)
				{
					theater_.disp.Dispose();
					theater_.disp = null;
				}

				SingleAssignmentDisposable holder = new SingleAssignmentDisposable();
				{
					theater_.stageName = CRC32.compute( prefabName );
					theater_.disp	= holder;
					holder.Disposable	= new CompositeDisposable()
					{
						AsyncAssetLoader.loadAssetBundleAsync( Configs.AssetPathConverter.convertAssetBundlePath( prefabName ) ).loadAsync<GameObject>( prefabName ).Subscribe( 
							delegate( GameObject prefab )
							{
								// The loaded prefab replaces the current stage object. Completing
								// the load disposes holder, which runs the Disposable.Create
								// below, clears theater_.disp and ends the wait loop.
								if(null != prefab)
								{
									GameObject newStageObj = GameObject.Instantiate( prefab );
									if(null != theater_.stage && null != theater_.stage.gameObject)
									{
										GameObject.Destroy(theater_.stage.gameObject);
									}
									theater_.stage = newStageObj.GetComponent<TheaterStage>();

									setupStage();
									
									gimmick_.setup(theater_.stage, otherModels_);
								}
							},
							delegate()
							{
								holder.Dispose();
							}),
						holder,
						Disposable.Create(delegate(){
							theater_.disp	= null;
							loading			= false;
						})
					};
				}

				// ステージ生成が終わるまで静止
				while(loading)
				{
					yield return null;
				}
				// The freshly loaded stage is stored in the cache, so the next open can reuse it.
				manager_.HomeCache.setCache( theater_.stageName, theater_.stage );
			}

			// Banner and collaboration managers are taken from the new stage, and the stored
			// banner id is applied again.
			bannerManager_	= theater_.stage?.GetComponent<BannerManager>();
			changeBanner(bannerId_);

			collaboNM_			= theater_.stage?.GetComponent<CollaboNodeManager>();
			collaboNM_?.setup();

			// The time-of-day sub script starts last, with this player as its parent.
			setupStageScript(subScriptName, request_.layouterParent, this);
		}

		// アニメーションステートハンドル別取得
		protected override Avatar addAnimStateLoading(uint handleId)
		{
			// The loading states are mirrored into the node cache, so a rebuild from the cache
			// uses them as well.
			Avatar info = base.addAnimStateLoading( handleId );
			if(null == info)
			{
				return null;
			}

			NodeInfo node = getLinkedNodeInfo().Find( delegate(NodeInfo m){ return m.avatarHandle == handleId; } );
			if(null == info || null == node?.avatar)
			{
				return null;
			}
			node.avatar.stateList = info.AnimState;
			return info;
		}

		// アバター生成
		protected override void createAvatarAsync( uint handleId, uint charaBaseId, uint costumeId, uint parentNodeId, uint nodeId )
		{
			// リンクvoiceを再生する可能性があるので、リンク先プレイヤーには対応していない
			if(null != request_.parent)
			{
				Error.stop(MethodBase.GetCurrentMethod().Name+" リンク先プレイヤーはサポートしていません。");
			}

			// An entry must already exist for the handle; creteAvatarCore adds one before calling
			// here.
			Avatar avatar	= null;
			if(false == avatarModels_.TryGetValue( handleId, out avatar ))
			{
				Error.stop( MethodBase.GetCurrentMethod().Name + " addAvatarAnimStateが呼ばれる前にcreateAvatarが呼ばれました。addAvatarAnimStateでAnimStateを設定してください。" );
			}

			// As in createDresserAvatar, the parent is the node's leaf when it carries a
			// ScenarioNode.
			GameObject parent	= this.findNode( parentNodeId );
			if( null != parent )
			{
				ScenarioNode node = parent.GetComponent<ScenarioNode>();
				parent = (null == node) ? parent : node.Leaf.gameObject;
			}
			if( null == parent )
			{
				Error.stop( MethodBase.GetCurrentMethod().Name + " ノードIDは存在しません。" );
			}

			NodeInfo nodeInfo = nodeInfolList_.Find( delegate( NodeInfo m){ return m.avatarHandle == handleId; } );
			// The cache is written before loading, so the node remembers this build even if the
			// load is still running.
			nodeInfo.avatar	= new NodeInfo.AvatarCache( charaBaseId, costumeId, avatar.AnimState, avatar.AttachmentList, parentNodeId, nodeId );

			SingleAssignmentDisposable holder = new SingleAssignmentDisposable();
			// While holder is set as dispose, isAllowOperation treats the avatar as loading.
			// Disposing holder on completion runs the Disposable.Create callback, which clears
			// dispose.
			avatar.release();
			avatar.dispose = holder;
			holder.Disposable = new CompositeDisposable()
			{
				avatar.create( charaBaseId, costumeId, nodeId, parent, true, 0.0f, AliceAvatar.ModelMode.Home ).Subscribe(
					delegate( Unit a )
					{},
					delegate()
					{
						holder.Dispose();

						// ドレッサー画面の場合
						if(true == isDresserView_)
						{ 
							// ドレッサー画面の場合、ドレッサー用ノードのみ表示可能
							NodeInfo focusNode = nodeInfolList_.Find(delegate(NodeInfo m){ return m.type == NodeInfo.Type.Dresser; } );
							// In the dresser view only the avatar whose handle the dresser node
							// holds is visible; all others are hidden when they finish loading.
							avatar.AvatarBuilder.setVisible( (focusNode.avatarHandle == handleId), true, true );
						}

						fadeAvatar( handleId, 0, 1.0f, 0.25f );
						avatar.setDynamicAccessory( dynamicAccessory_ );
					} )
				,
				holder,
				Disposable.Create(delegate(){ avatar.dispose = null; })
			};
		}

		// アバターの操作チェック判定
		private void setCheckAvatarInMotion(ScrArg checkAvatarInMotion)
		{
			CheckAvatarInMotion = checkAvatarInMotion.Bool;
		}

		// アニメーショントリガー設定
		private void setAnimTrigger(ScrArg key, ScrArg trigger)
		{
			// A linked child sets triggers on its parent's stage.
			TheaterStage stage = null;
			if(null != request_.parent)
			{
				stage = request_.parent.TheaterStage;
			}
			else
			{
				stage = theater_.stage;
			}

			if(null == stage)
			{
				return;
			}

			Home.AnimTrigger.Manager mgr = stage.GetComponent<Home.AnimTrigger.Manager>();
			if(null == mgr)
			{
				return;
			}
			mgr.setTrigger( key.Str, trigger.Str );
		}

		// ページ遷移
		private ScrArg transPage( ScrArg page, ScrArg extra )
		{
			return ScrArg.ret( transPage(page.Str, extra.Str) );
		}

		// ホーム画面アバターアニメステート追加
		private void addHomeAvatarAnimState(ScrArg argState)
		{
			avatarAnimStateList_.Add(argState.Str);
		}

		// ホーム画面アバター構築
		private void setupHomeAvatar(ScrArg argIdx, ScrArg argPartyIdx, ScrArg argPartySlot)
		{
			// Out-of-range indexes are rejected with Error.stop.
			int idx = argIdx.I32;
			if(idx < 0 || nodeInfolList_.Count <= idx)
			{
				Error.stop( MethodBase.GetCurrentMethod().Name + " argIdxは定義外の値です。" );
			}

			NodeInfo node = nodeInfolList_[idx];

			if(null == node.avatar)	// キャッシュが存在しない場合
			{
				UserData.Chara argChara = null;
				bool useFavorite = false;
				// Without a cache and with party sync off, the favorite party slot is tried first.
				// It is kept when the slot is not 0 or a character was found. So an empty favorite
				// slot 0 falls back to the home party, while an empty favorite slot 2 leaves the
				// node without an avatar.
				if (false == Singleton<Config.OptionParameters>.Instance.HomePartySync.Value)
				{
					// お気に入りパーティキャラ
					argChara = getCharaDataFromParty(UserData.PlayerParty.Mode.Favorite, argPartyIdx.I32, argPartySlot.I32);
					node.setPartyInfo( UserData.PlayerParty.Mode.Favorite, argPartyIdx.I32, argPartySlot.I32 );
					useFavorite = (argPartySlot.I32 != 0 || argChara != null);
				}
				if (false == useFavorite)
				{
					// ホームパーティキャラ
					argChara = getCharaDataFromParty(UserData.PlayerParty.Mode.Normal, argPartyIdx.I32, argPartySlot.I32);
					node.setPartyInfo( UserData.PlayerParty.Mode.Normal, argPartyIdx.I32, argPartySlot.I32 );
				}
				// No character means no avatar and no collider for this node.
				if(null == argChara)
				{
					return;
				}

				creteAvatarCore(node.avatarHandle, avatarAnimStateList_.ToArray(), argChara.getAvatarAttachments(),
					argChara.Id, argChara.CostumeId, node.nodeId, node.nodeId);
			}
			else	// キャッシュが存在する場合
			{
				// With a cache, the cached character is rebuilt with its current costume and
				// attachments from the user's character list. Its parent node is the current node
				// while in the dresser, and its own node otherwise.
				NodeInfo.AvatarCache      cache = node.avatar;
				UserData.Chara newChara;
				if(false == UserStatus.Instance.characterList.TryGetValue(cache.cbaseId, out newChara))
				{
					Error.stop( MethodBase.GetCurrentMethod().Name + " " + cache.cbaseId + "がUserData.Charaに見つかりません。" );
				}
				creteAvatarCore(node.avatarHandle, avatarAnimStateList_.ToArray(), newChara.getAvatarAttachments(),
					cache.cbaseId, newChara.CostumeId, (!isDresserView_ ? cache.nodeId : cache.currentNodeId), cache.nodeId);
			}

			// コライダーの生成
			if (node.collider == null)	// コライダーのキャッシュが存在しない場合
			{
				// A node with no collider cache gets the default "avatar_collision" prefab on its
				// own node.
				createAvatarColliderAsync(node.colliderHandle, "avatar_collision", node.nodeId, node.nodeId, idx);
			}
			else
			{
				NodeInfo.ColliderCache cache = node.collider;
				createAvatarColliderAsync(node.colliderHandle, cache.prefabName, (!isDresserView_ ? cache.nodeId : cache.currentNodeId),
											cache.nodeId, cache.homeInfoIdx);
			}
			// In the dresser view, collaboration nodes are evaluated again for the focused
			// character after each node is set up.
			if (isDresserView_)
			{
				collaboNM_?.evalNode(focusNodeInfo_.avatar.actressId, focusNodeInfo_);
				collaboNM_?.evalVis(focusNodeInfo_.avatar.actressId);
			}
		}

		// ホーム画面イベント再生
		private IEnumerator playForcusHomeScenario(ScrArg argLabelName, ScrArg argWait)
		{
			bool wait = argWait.Bool;

			// A linked child runs its parent's routine and passes each yielded value on, so the
			// scenario plays from the top-level player.
			ScenarioPlayerHome p = request_?.parent as ScenarioPlayerHome;
			if(null != p)
			{
				IEnumerator parentRoutine = p.playForcusHomeScenario(argLabelName, argWait);
				while(parentRoutine.MoveNext())
				{
					yield return parentRoutine.Current;
				}
				yield break;
			}

			// The routine ends silently with no focus, a character missing from the table, or a
			// voice for the ex-actress that is not READY.
			if(null == focusNodeInfo_)
			{
				yield break;
			}

			Avatar avatar = null;
			if(false == avatarModels_.TryGetValue( focusNodeInfo_.avatarHandle, out avatar ))
			{
				Error.stop( MethodBase.GetCurrentMethod().Name + " " + focusNodeInfo_.avatarHandle + " は未定義です。");
				yield break;
			}

			Chara_BaseTableAccessor cbTbl = Singleton<Chara_BaseTableAccessor>.Instance;
			if(false == cbTbl.containsKeyHash(avatar.CharaBaseId))
			{
				yield break;
			}

			uint exActressId = cbTbl.getExActressId(avatar.CharaBaseId);
			if( Sound.AliceVoicePlayer.Instance.getVoiceAssetStatus(exActressId, this.VoiceAssetType) != Sound.AliceVoicePlayer.AssetStatus.READY)
			{
				yield break;
			}

			Home_ScenarioTableAccessor tbl = Singleton<Home_ScenarioTableAccessor>.Instance;
			uint actressId      = cbTbl.getActressId(avatar.CharaBaseId);
			string scriptName   = tbl.getScriptName( actressId );
			if(false == String.IsNullOrEmpty(scriptName))
			{
				Dictionary<string, BCInterpreterBuilder.ConstValue> constValue = new Dictionary<string, BCInterpreterBuilder.ConstValue>();
				// The script receives the focused handle as the constant FOCUS_AVATAR_HANDLE.
				constValue.Add( "FOCUS_AVATAR_HANDLE", new BCInterpreterBuilder.ConstValue( (long)focusNodeInfo_.avatarHandle ) );

				Player.request(
					scriptName,
					delegate(){ wait = false; },
					false,						// ReversePlay
					false,						// ForceSkip
					true,						// StopAtLabel
					Game.TexManager,			// TexManager
					argLabelName.Str,			// LabelName
					childBind,					// Binder
					homeTopPage_.ComuRoot?.gameObject,
					this,							// Parent
					constValue );				// Consts
				// wait starts from argWait and is cleared by the finish callback, so with argWait
				// false the routine returns without waiting for the scenario.
				focusAvatarCtrl_.reset();

				while(wait)
				{
					yield return null;
				}
			}
		}

		// ホーム画面イベント再生判定
		private ScrArg isPlayScript()
		{
			return ScrArg.ret(Player.IsPlaying);
		}

		// ホームゲームルートから実行する
		private IEnumerator playHomeGame(ScrArg argScriptName, ScrArg argLabelName)
		{
			// The normal scenario player is stopped before the home game starts; the routine then
			// waits until the game reports it has finished.
			Player.stopAndRequestClear(false);

			bool wait = true;
			HomeGame.request(
				argScriptName.Str,			// Request
				delegate(){ wait = false; },
				false,						// ReversePlay
				false,						// ForceSkip
				true,						// StopAtLabel
				Game.TexManager,			// TexManager
				argLabelName.Str,			// LabelName
				childBind,					// Binder
				homeTopPage_.HomegameRoot?.gameObject,
				this,							// Parent
				null,						// Consts
				true);
			while(wait)
			{
				yield return null;
			}
		}

		// ホームゲームか判定
		private ScrArg isPlayHomeGame()
		{
			return ScrArg.ret(HomeGame.IsPlaying);
		}

		// ホーム画面フォーカス中のアバター移動中判定
		private ScrArg isFocusInMotion()
		{
			// False when there is no focus or no avatar; true only while the focused avatar
			// reports motion.
			AvatarBuilder avatarBuilder = getFocusAvatar();
			return ScrArg.ret(avatarBuilder?.AvatarProvider?.Avatar?.IsInMotion == true);
		}

		// ドレス画面であるか判定
		private ScrArg isDresserView()
		{
			ScenarioPlayerHome p = request_?.parent as ScenarioPlayerHome;
			if(null == p)
			{
				return ScrArg.ret(isDresserView_);
			}
			return ScrArg.ret(p.isDresserView_);
		}

		// ノードフォーカスidx取得
		private ScrArg getNodeInfoFocusIdx()
		{
			// 0 is returned both when nothing is focused and when node 0 is focused.
			return ScrArg.ret((long)(focusNodeInfo_?.idx ?? 0));
		}

		// ノードサブidx取得
		private ScrArg getNodeInfoSubIdx(ScrArg argIdx)
		{
			int idx			= argIdx.I32;
			// Lists every node index except the home focus index, dresser nodes included. With
			// nodes 0, 1 and 2 and focus 1, the list is [0, 2], so argument 1 returns 2.
			int focusIdx	= (null != focusNodeInfo_ ? (NodeInfo.Type.Dresser != focusNodeInfo_.type ? focusNodeInfo_.idx : dressBeforeFocusIdx_) : 0);
			List<int> subIdx	= nodeInfolList_.Where(m => m.idx != focusIdx).Select(m => m.idx).ToList();		// LINQ
			if(idx < 0 || subIdx.Count <= idx)
			{
				Error.stop(MethodBase.GetCurrentMethod().Name + " argIdxが配列外です。:" + idx);
			}
			return ScrArg.ret((long)subIdx[idx]);
		}

		// フォーカスアバターハンドル取得
		private ScrArg getFocusAvatarHandleScrArg()
		{
			NodeInfo focusNodeInfo = getLinkedFocusNodeInfo();
			if(null == focusNodeInfo)
			{
				return ScrArg.ret( 0L );
			}

			if(null == focusNodeInfo.avatar)
			{
				return ScrArg.ret( 0L );
			}

			return ScrArg.ret( (long)focusNodeInfo.avatarHandle );
		}

		// サブアバターハンドル取得
		private ScrArg getSubAvatarHandle( ScrArg argIdx )
		{
			int idx			= argIdx.I32;
			NodeInfo focusNodeInfo = getLinkedFocusNodeInfo();
			// Unlike getNodeInfoSubIdx, only Home nodes are listed, and the top-level player's
			// list is used. Out-of-range or uncached entries return 0.
			int focusIdx	= (null != focusNodeInfo ? (NodeInfo.Type.Dresser != focusNodeInfo.type ? focusNodeInfo.idx : getLinkedDressBeforeFocusIdx()) : 0);
			List<NodeInfo> subIdx	= getLinkedNodeInfo().Where(m => NodeInfo.Type.Home == m.type).Where(m => m.idx != focusIdx).ToList();		// LINQ
			if(idx < 0 || subIdx.Count <= idx)
			{
				return ScrArg.ret( 0L );
			}

			if(null == subIdx[idx].avatar)
			{
				return ScrArg.ret( 0L );
			}

			return ScrArg.ret( (long)subIdx[idx].avatarHandle );
		}

		// カメラのポジション値・許容フォーマット "x" || "X" || "y" || "Y" || "z" || "Z"
		private ScrArg getCameraPos(ScrArg arg)
		{
			if(null == theater_.stage)
			{
				Error.stop( MethodBase.GetCurrentMethod().Name + " ステージが存在しません。" );
			}

			TheaterStageCameraCtrl cam = theater_.stage.cameraCtrl();
			if(null == cam)
			{
				Error.stop(MethodBase.GetCurrentMethod().Name + " 有効なカメラが見つかりません。");
			}

			float pos = 0f;

			// Any other axis string leaves the position at 0.
			switch (arg.Str)
			{
				case "x" : case "X" : pos = cam.transform.position.x; break;
				case "y" : case "Y" : pos = cam.transform.position.y; break;
				case "z" : case "Z" : pos = cam.transform.position.z; break;
			}
			return ScrArg.ret((double)pos);
		}

		// フォーカスキャラクターのキャラIDを取得
		private ScrArg getFocusCharaId()
		{
			if(null != request_.parent)
			{
				return ((ScenarioPlayerHome)request_.parent).getFocusCharaId();
			}

			// An empty string means no focused character; otherwise the table id for the character
			// base is returned.
			uint charaBaseId	= focusNodeInfo_?.avatar?.cbaseId ?? 0;
			if(0 == charaBaseId)
			{
				return ScrArg.ret( string.Empty );
			}
			return ScrArg.ret( Singleton<Chara_BaseTableAccessor>.Instance.getId( charaBaseId ) );
		}

		// サブキャラクターのキャラIDを取得
		private ScrArg getSubCharaId( ScrArg argIdx )
		{
			int idx			= argIdx.I32;
			NodeInfo focusNodeInfo = getLinkedFocusNodeInfo();
			int focusIdx	= (null != focusNodeInfo ? (NodeInfo.Type.Dresser != focusNodeInfo.type ? focusNodeInfo.idx : getLinkedDressBeforeFocusIdx()) : 0);
			List<NodeInfo> subIdx	= getLinkedNodeInfo().Where(m => NodeInfo.Type.Home == m.type).Where(m => m.idx != focusIdx).ToList();		// LINQ
			if(idx < 0 || subIdx.Count <= idx)
			{
				return ScrArg.ret( 0L );
			}

			if(null == subIdx[idx].avatar)
			{
				return ScrArg.ret( 0L );
			}

			return ScrArg.ret( Singleton<Chara_BaseTableAccessor>.Instance.getId( subIdx[idx].avatar.cbaseId ) );
		}

		/// <summary>ノード位置のキャラIdを取得</summary>
		private ScrArg getCharaId(ScrArg argNodeIdx)
		{
			if (null != request_.parent)
			{
				return ((ScenarioPlayerHome)request_.parent).getCharaId(argNodeIdx);
			}
			// A bad index or an uncached node returns an empty string.
			if (argNodeIdx.I32 < 0 || nodeInfolList_.Count <= argNodeIdx.I32) { return ScrArg.ret(string.Empty); }
			uint charaBaseId = nodeInfolList_[argNodeIdx.I32]?.avatar?.cbaseId ?? 0;
			if (0 == charaBaseId)
			{
				return ScrArg.ret(string.Empty);
			}
			return ScrArg.ret(Singleton<Chara_BaseTableAccessor>.Instance.getId(charaBaseId));
		}

		// カメラが他視点中であるかどうか取得
		private ScrArg isOtherCamMode()
		{
			return ScrArg.ret( IsOtherCamMode );
		}

		// フォーカスキャラの音声を読み込む
		private void loadVoiceFocusAsync()
		{
			Avatar avatar = null;
			// Needs a focus whose avatar exists; the voice is loaded by that avatar's character
			// base id.
			if(false == avatarModels_.TryGetValue( focusNodeInfo_.avatarHandle, out avatar ))
			{
				Error.stop(MethodBase.GetCurrentMethod().Name + " フォーカスが設定されていません。");
			}

			loadVoiceAsync(avatar.CharaBaseId);
		}

		// フォーカスキャラの音声を削除する
		private void removeVoiceFocus()
		{
			Avatar avatar = null;
			if(false == avatarModels_.TryGetValue( focusNodeInfo_.avatarHandle, out avatar ))
			{
				Error.stop(MethodBase.GetCurrentMethod().Name + " フォーカスが設定されていません。");
			}

			removeVoice(avatar.CharaBaseId);
		}

		/// <summary>誕生日か判定する</summary>
		private bool isBirthday(string target)
		{
			DateTimeOffset dt;

			// ユーザーの誕生日
			if ("user" == target)
			{
				// "user" checks the user's birthday; "focus" uses the focused character's
				// ex-actress id (0 without a cache). Any other string is hashed as an ex-actress
				// id.
				dt = UserStatus.Instance.userData.getFreeBirthday();
				return DateTimeBinder.isDateTime(dt, false, false, true, true);
			}

			// フォーカスキャラ内部参照
			uint id;
			if("focus" == target)
			{
				id = focusNodeInfo_?.avatar?.exActressId ?? 0;
			}
			// ID指定
			else
			{
				id = CRC32.compute(target);
			}

			string birthday = Singleton<Ex_ActressTableAccessor>.Instance.getBirthday( id );
			// A table birthday that cannot be parsed gives false.
			if(false == TableExType.isParse( birthday ))
			{
				return false;
			}
			dt = Timer.Statics.getJPTimeFromTableStr(birthday);
			return DateTimeBinder.isDateTime(dt, false, false, true, true);
		}
		private ScrArg isBirthday( ScrArg target )
		{
			return ScrArg.ret( isBirthday( target.Str ) );
		}

		/// <summary>ホーム画面ナビのバッジ（新着の数値）を取得する</summary>
		private ScrArg getBadgeCount(ScrArg id)
		{
			// -1 means there is no page or home info, or no badge with the requested category.
			if (homeTopPage_?.HomeInfo == null) return ScrArg.ret(-1L);
			foreach (var tp in homeTopPage_.HomeInfo.Badges)
			{
				if (id.I64 == tp.Category)
				{
					return ScrArg.ret(tp.Value);
				}
			}
			return ScrArg.ret(-1L);
		}

		// クローズドキャプション有効か判定
		private ScrArg isClosedCaption()
		{
			return ScrArg.ret(Singleton<Config.OptionParameters>.Instance.HomeClosedCaption.Value);
		}

		private bool scriptEventEnabled_ = true;		// スクリプトイベントが可能かどうか
		private bool pageEventEnabled_ = true;			// ホーム画面でイベント制御可能かどうか
		private List<string> avatarAnimStateList_ = new List<string>();	// ホーム画面版着衣アニメーション一覧
		private List<NodeInfo> nodeInfolList_ = new List<NodeInfo>();	// ノード情報リスト
		/// <summary>
		/// Always an element of nodeInfolList_, assigned only in switchFocus, or null after
		/// resetNodeCache.
		/// </summary>
		private Home.NodeInfo focusNodeInfo_;
		/// <summary>
		/// Snapshot of the focused avatar, taken by updateDressPreCache and dropped by
		/// closeDresserView.
		/// </summary>
		private NodeInfo.AvatarCache dressPreCache_;
		/// <summary>
		/// Written by touch and setEvent, consumed by getEvent.
		/// </summary>
		private EventId eventId_ = EventId.Invelid;
		/// <summary>
		/// Set by a HomeSwitch tap and read by getSwitchHandle and switchNodeInfo.
		/// </summary>
		private Home.TouchCollision.Information switchTarget_;
		/// <summary>
		/// Cleared on open and set by the linkReady script call.
		/// </summary>
		private bool linkReady_ = false;
		private HomeStageManager manager_;					// ホームページマネージャ
		private ScenarioPlayerHome stagePlayer_;
		private Pages.Frame.HomeTop.MainPage homeTopPage_;	// パーツリンクページ
		private Gimmick gimmick_ = new Gimmick();			// ギミックマネージャ
		private int dressBeforeFocusIdx_;					// ドレス編集時に一時的に退避させるフォーカスのインデックス
		private Avatar dressPreAvatar_;						// ドレス編集のアバター制御の移し替え
		private Avatar dressNewAvatar_;						// ドレス編集のアバター制御の移し替え
		private bool isDresserView_ = false;				// ドレス編集中か
		/// <summary>
		/// Only the top-level player's value is used; see CheckAvatarInMotion.
		/// </summary>
		private bool checkAvatarInMotion_ = true;
		private HomeCtrl focusAvatarCtrl_;					// フォーカスキャラクターのアバター制御
		private CollaboNodeManager collaboNM_;				// コラボノード書き換え制御
		private BannerManager bannerManager_;				// バナー制御
		private uint bannerId_ = 0;							// バナーのイベントID
		#endregion
	}
}
