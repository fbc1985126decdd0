/*
 * Fullscreen inbox window: show fetches the receivable list behind a lazy-loading step and then
 * calls setup, which fills the scroll holder and wires the take-all and take-selected buttons.
 * Both buttons end in receive, which drops expired entries, posts the remaining unique ids,
 * removes entries that did not fail, refreshes counts and user parameters, and then shows result
 * dialogs. selAmount_ follows how many entries are selected and is reset after every completed
 * request, and refreshAmountView derives the buttons' interactable state from it.
 */
using UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine;
using Common.Toast;
using System;
using UniRx;

namespace Common.InboxWin
{
	// inbox window body. create from prefab.
	[AddComponentMenu("Common/InboxWin")]
	public sealed class Body : FullscreenWindow.BodyBaseT<Body, WebApi.Decoder.Api.Inbox.GetReceivables>
	{
		// private member

		[SerializeField]
		private UITextEx totalCntInfo_;

		[SerializeField]
		private UIButtonEx getAllBtn_;

		[SerializeField]
		private UIButtonEx getSelBtn_;

		[SerializeField]
		private Holder.ScrollHolder holder_;
	
		/// <summary>
		/// Count of selected holder entries, kept in step with each entry's isSelected by the tap
		/// handler and zeroed after a receive.
		/// </summary>
		private int selAmount_ = 0;

		private bool isTakeAny_ = false;

		private Action<Body> onTakeAny_;

		private bool isSelectRecieve_ = false;

		private TexClusterForImage.ManagerRoot texManager_;

		// methods
		public static FullscreenWindow.RootFrame show(TexClusterForImage.ManagerRoot texClusterManager, Action<Body> onTakeAny = null)
		{
			// Window prefab name, title and the lazily loaded get-receivables call; setup runs
			// with the decoded response.
			return showCore("InboxWindow", Configs.getMessageStr("INBOX_MSG_TITLE"),
				toLazyLoading(WebApi.Caller.api_inbox_get_receivables(), 1f),
				(body, prm) => body.setup(prm, texClusterManager, onTakeAny));
		}

		public int TotalAmount { get { return this.holder_.ElemNum; } }

		private void setup(WebApi.Decoder.Api.Inbox.GetReceivables prm, TexClusterForImage.ManagerRoot texManager, Action<Body> onTakeAny)
		{
			this.texManager_ = texManager;
			this.onTakeAny_ = onTakeAny;

			// about holder
			this.holder_.setup(texManager, info => {
				// Tapping an entry toggles its selection and moves the count by one, so take-all
				// disables as soon as anything is selected.
				info.isSelected = (!info.isSelected);
				Sound.Player.playSE(info.isSelected ? "button_switch_on" : "button_switch_off");
				this.selAmount_ += info.isSelected ? 1 : -1;
				this.refreshAmountView(false);
			});

			foreach (WebApi.Decoder.CommonInboxReceiveType elem in prm.Result.Receivables) {
				this.holder_.pushBack(
					new Holder.ElemInfo(
						elem.Number, StrId.cnv(elem.CatalogId), elem.Amount,
						elem.Message, elem.ExpireAt));
			}

			// set-up the buttons' event handler
			Action<string, Action> openYNDialog = (string mes, Action cb) => {
				Sub.UI.SimpleWindow.SimpleDialog.createYesNo(
					(RectTransform)this.GetComponentInParent<Canvas>().transform,
					Configs.getMessageStr("SYSTEM_MSG_DIALOG_CHECK"), mes,
					_ => { cb(); return true; },
					_ => { return true; });
			};

			// Take-all asks for confirmation first; take-selected below sends at once.
			this.getAllBtn_.onClick.AddListener(() => {
				openYNDialog(Configs.getMessageStr("INBOX_MSG_ALL_CONFIRM"), () => {
					this.isSelectRecieve_ = false;
					this.receive(this.holder_.Elements.ToArray());
				});
			});
			this.getSelBtn_.onClick.AddListener(() => {
				if(this.holder_.Elements.Where(i => i.isSelected).Count() > 0) {
					this.isSelectRecieve_ = true;
					this.receive(this.holder_.Elements.Where(i => i.isSelected).ToArray());
				} else {
					Common.Toast.Root.show(Common.Toast.Mode.Normal,Configs.getMessageStr("INBOX_MSG_CAUTION_SELECT_ITEM"), false);
				}
			});

			Action nothingToast = () => {
				Common.Toast.Root.show(Common.Toast.Mode.Normal,Configs.getMessageStr("INBOX_MSG_NOTHING_TOAST"), false);
			};
			// A disabled take-all means either an empty list or an active selection, and the toast
			// tells the two apart.
			this.getAllBtn_.OnClickDisabled.AddListener(() => {
				if(this.holder_.ElemNum == 0) {
					nothingToast();
				} else {
					Common.Toast.Root.show(Common.Toast.Mode.Normal,Configs.getMessageStr("INBOX_MSG_CANNOT_TAP_ALL_RECIEVE_TOAST"), false);
				}
			});

			this.getSelBtn_.OnClickDisabled.AddListener(() => {
				nothingToast();
			});

			// update gui
			this.refreshAmountView(false);
		}

		// update item amount information and item buttons
		private void refreshAmountView(bool isImmediate = false)
		{
			int numElem = this.holder_.ElemNum;
			// Take-all is only offered with a non-empty list and no selection.
			this.getAllBtn_.interactable = (numElem != 0) && (selAmount_ == 0);
			this.getSelBtn_.interactable = (numElem != 0);

			MessageTableAccessor msgTbl = MessageTableAccessor.InstanceOrNull;
			if(numElem == 0) {
				this.totalCntInfo_.text = msgTbl.getMessage("INBOX_MSG_NOTHING_MARK");
			} else {
				this.totalCntInfo_.text = string.Format(msgTbl.getMessage("INBOX_MSG_RECEIVABLE"), numElem);
			}
		}

		// send a request of item recieving
		private void receive(Holder.ElemInfo[] rcvInfos)
		{
			MessageTableAccessor mTbl = MessageTableAccessor.Instance;
			RectTransform dlgParent = (RectTransform)this.GetComponentInParent<Canvas>().transform;

			// Entries whose expiry is at or before the server's current time are dropped; entries
			// with no expiry always pass.
			Holder.ElemInfo[] infos = rcvInfos.Where(x => (x.expireAt == null) || (x.expireAt != null && x.expireAt.Value > Timer.ServerClock.CurrentUTS)).ToArray();
			// If every requested entry has expired, no request is sent and only the notice dialog
			// appears.
			if(infos.Count() == 0) {
				Sub.UI.SimpleWindow.SimpleDialog.createOk(dlgParent, string.Empty,
					mTbl.getMessage("INBOX_MSG_RCV_RET_ALL_NO"), _ => true, _ => true);
				return;
			}

			LoadingEffect.Handle fxHandle = LoadingEffect.play(LoadingEffect.Type.Connecting);
			Dictionary<string,object> prm = new Dictionary<string, object>();
			prm.Add("numbers", infos.Select(i => i.uniId).ToArray());

			WebApi.Caller.api_inbox_receive(prm, ret => {
				WebApi.Decoder.Api.Inbox.Receive.ResultType recRet = ret.Result;
				UserStatus user = UserStatus.Instance;

				// リストから受け取ったアイテムを削除。
				foreach(var elem in this.holder_.Elements.ToArray()) {
					// An entry is removed only if it was part of this request and its number is
					// absent from the server's failed list.
					if(infos.FirstOrDefault(j => j == elem) != null &&
					   recRet.Faileds.FirstOrDefault(j => j.Number == elem.uniId) == null) {
						this.holder_.remove(elem);
					}
				}

				// reset
				this.holder_.Elements.ToList().ForEach(x => x.isSelected = false);
				this.holder_.resetViewPos(this.holder_.ViewPos);
				this.selAmount_ = 0;
				this.refreshAmountView(false);

				// updated user info
				UserStatus.Instance.updateUserParams(recRet.Inventory, recRet.Resource, null);

				// if take any item, call back to request of get user inventroy.
				this.isTakeAny_ = (recRet.Receiveds.Count == 0) ? false : true;
				Queue<string> cnvMes = new Queue<string>();
				// Each conversion gets its own message, queued so they appear one dialog at a time
				// before the summary.
				for(int i = 0; i < recRet.Converteds.Count; i++) {
					WebApi.Decoder.CommonInboxFailedType elem = recRet.Converteds[i];
					cnvMes.Enqueue(string.Format(
						mTbl.getMessage("INBOX_MSG_RCV_RET_CNV"),
						Holder.ElemInfo.calcName(StrId.cnv(elem.CatalogId), elem.Amount),
						Holder.ElemInfo.calcName(StrId.cnv(elem.ConvertItem.ItemId), elem.ConvertItem.Amount)));
				}
				string mes = string.Empty;

				if(infos.Length == 1) {
					// A single received item needs no text here, because the reward window shows
					// it.
					if(recRet.Receiveds.Count != 0) {
					} else if(recRet.Converteds.Count != 0) {
						WebApi.Decoder.CommonInboxFailedType.ConvertItemType cnv = recRet.Converteds[0].ConvertItem;
						mes = string.Format(mTbl.getMessage("INBOX_MSG_RCV_RET_ONE"), Holder.ElemInfo.calcName(StrId.cnv(cnv.ItemId), cnv.Amount));
					} else if(recRet.Faileds.Count != 0) {
						mes = string.Format(mTbl.getMessage("INBOX_MSG_RCV_RET_SEL_RSN"), mTbl.getMessage("INBOX_MSG_FAILED_"+recRet.Faileds[0].FailedReason.ToUpper()));
					} else {
						Diagnostics.Error.warn("invalid web-api responce: uid=" + infos[0].uniId);
						mes = string.Format(mTbl.getMessage("INBOX_MSG_RCV_RET_ONE_NO"), infos[0].name, mTbl.getMessage("INBOX_MSG_FAILED_UNKNOWN"));
					}
				} else {
					if(recRet.Receiveds.Count == 0 && recRet.Converteds.Count == 0) {
						mes = mTbl.getMessage("INBOX_MSG_RCV_RET_ALL_NO");
					}
					if(recRet.Faileds.Count != 0) {
						List<UniRx.Tuple<string,uint>?> rsns = new List<UniRx.Tuple<string, uint>?>();
						foreach(WebApi.Decoder.CommonInboxFailedType elem in recRet.Faileds) {
							// Each failure reason is listed once, and every reason starting with
							// OVER_ counts as one; for example OVER_X, OVER_Y and one other
							// distinct reason give two entries.
							if(rsns.FirstOrDefault(x => x.Value.Item1 == elem.FailedReason || (x.Value.Item1.ToUpper().StartsWith("OVER_") && elem.FailedReason.ToUpper().StartsWith("OVER_"))) != null) {
								continue;
							}
							
							rsns.Add(new UniRx.Tuple<string, uint>(elem.FailedReason, StrId.cnv(elem.CatalogId)));
						}
						
						// Together with the newline added before each reason below, this leaves a
						// blank line between the no-result text and the first reason.
						if(!string.IsNullOrEmpty(mes)) { mes += System.Environment.NewLine;}
						
						foreach(UniRx.Tuple<string,uint>? elem in rsns) {
							if(!string.IsNullOrEmpty(mes)) {mes += System.Environment.NewLine;}
							mes += string.Format(mTbl.getMessage("INBOX_MSG_RCV_RET_SEL_RSN"),
								mTbl.getMessage("INBOX_MSG_FAILED_" + elem.Value.Item1.ToUpper()));
						}
					}
				}

				// The loading effect ends before any result dialog opens.
				fxHandle.Dispose();

				Action<Action> showDlgFnc = null;
				// Recursive: each call shows the next queued conversion and calls itself again
				// when that dialog closes; once the queue is empty it shows the summary, if any,
				// and then calls onFinish.
				showDlgFnc = onFinish => {
					if(cnvMes.Count == 0) {
						if(string.IsNullOrEmpty(mes)) {
							onFinish();
						} else {
							Sub.UI.SimpleWindow.SimpleDialog.createOk(dlgParent, null, mes,
								_ => { onFinish(); return true;},
								_ => { onFinish(); return true;});
						}
					} else {
						Sub.UI.SimpleWindow.SimpleDialog.createOk(dlgParent, null, cnvMes.Dequeue(),
							_ => { showDlgFnc(onFinish); return true;},
							_ => { showDlgFnc(onFinish); return true;});
					}
				};

				// show confirm.
				// after taking item inventory, check gacha-pt window.
				if(isTakeAny_) {
					// Chains the reward window, the gacha point window and the result dialogs
					// through SelectMany in that order; AddTo ties the subscription to this
					// window's gameObject.
					RxEx.makeFromCB(cb => RewardWin.Body.createForInBox(this.texManager_, recRet.Receiveds.ToArray(), () => cb?.Invoke(), dlgParent))
						.SelectMany(RxEx.makeFromCB(cb => GachaPtWin.Manager.Instance.tryOpenWindow(_ => cb?.Invoke())))
						.SelectMany(RxEx.makeFromCB(cb => showDlgFnc(() => cb?.Invoke())))
						.Subscribe()
						.AddTo(this.gameObject);
				} else {
					showDlgFnc(() => { });
				}

				// The owner's callback runs right after the dialog chain is started, not after it
				// finishes.
				if(isTakeAny_) { 
					if(this.onTakeAny_ != null) {
						this.onTakeAny_(this);
					}
				}
			}, false);
		}
	}
}
