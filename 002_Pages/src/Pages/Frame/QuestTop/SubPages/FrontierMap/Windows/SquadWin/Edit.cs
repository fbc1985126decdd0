/*
 * Party-edit window that collects up to five characters in chara_. Tapping a row opens a character
 * picker for that slot. The picker marks characters that share an actress with another slot as
 * already in the party. The submit button asks for confirmation with an OK/Cancel dialog. It then
 * passes only the filled slots to the caller's callback. The button is enabled only while at least
 * one slot is filled; tapping it while disabled shows a toast.
 */
using System;
using System.Linq;
using Common;
using Toast = Common.Toast;
using Pages.Frame.QuestTop.SubPages.FrontierMap.March;
using Sub.UI;
using TexClusterForImage;
using UI;
using UnityEngine;
using UnityEngine.UI;
using static Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin.UnitHolder.ScrollHolder;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin {
	public class Edit : Base {
		[SerializeField] protected UITextEx infoText_ = null;
		[SerializeField] private UIButtonEx submitBtn_ = null;

		private UserData.Chara[] chara_;

		public void setup(TexClusterForImage.ManagerRoot texManager,
			Func<FrontierMap.March.Data> marchData,
			Action<UserData.Chara[]> onSubmitMarchMember)
		{
			// chara_ must exist before base.setup, because base.setup calls refreshUI, which
			// returns early while chara_ is null.
			chara_ = new UserData.Chara[5];
			base.setup(texManager, marchData);
			infoText_.text = Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_BIGPARTY_EDIT_WIN_MAPINFO");
			submitBtn_.onClick.AddListener(() => {
				Sub.UI.SimpleWindow.SimpleDialog.createOkCancel(
					FramePageController.WindowRoot,
					Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_BIGPARTY_EDIT_DIALOG_TITLE"),
					Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_BIGPARTY_EDIT_DIALOG_DESC"),
					_ => {
						// Null slots are filtered out, so the callback gets a packed array of only
						// the chosen characters.
						onSubmitMarchMember?.Invoke(chara_.Where(b => null != b).ToArray());
						return true;
					},
					_ => {
						return true;
					},
					_=> {
						return true;
					});
			});
			submitBtn_.OnClickDisabled.AddListener(() => {
				Toast.Root.show(Toast.Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_BIGPARTY_EDIT_WIN_EMPTY"));
			});
		}

		public override void reset()
		{
			base.reset();
			// Starts a fresh set of five empty slots. The list keeps its old rows until refreshUI
			// runs again.
			chara_ = new UserData.Chara[5];
		}
		protected override Mode UnitHolerMode { get { return Mode.Edit; } }

		protected override void onUnitTap(UnitHolder.ElemInfo info)
		{
			Sound.Player.playSE("button_positive");
			global::Common.SelectCatWin.Body.show(texManager_, global::Common.SelectCatWin.Body.ListType.Character,
				id => {
					// The picker's selection writes directly into the tapped slot. Id 0 clears the
					// slot.
					chara_[info.slotIdx] = id != 0 ? UserStatus.Instance.characterList[id] : null;
				},
				() => {
					// When the picker closes, every slot is looked up again by Id in the character
					// list before the list is rebuilt.
					var charaIds = chara_.Select(a => a?.Id ?? 0).ToArray();
					for(int i=0; i<charaIds.Length; ++i)
					{
						chara_[i] = charaIds[i] != 0 ? UserStatus.Instance.characterList[charaIds[i]] : null;
					}
					refreshUI();
				},
				info.stock?.chara,
				(data=>{
					var c = UserStatus.Instance.characterList[data.Id];
					// Each candidate is marked valid only if no other slot holds a character with
					// the same actress id.
					if ( isMarchPartyJoinPermit(info.slotIdx, c.ActressId) ) {
						return global::Common.SelectCatWin.CatStatus.Valid.inst_g;
					}
					else {
						return global::Common.SelectCatWin.CatStatus.SameCharaIsInParty.inst_g;
					}
				})
			);
		}
		protected override bool onUnitTapCheck(uint id) { return true; }
		protected override void refreshUI()
		{
			if(chara_ == null) return;

			unitHolder_.removeAll();
			for (int i = 0; i < Mathf.Max(minUnitCount_, chara_.Length); i++)
			{
				UserData.Unit unit = null;
				if (i < chara_.Length && chara_[i] != null)
				{
					unit = new UserData.Unit(chara_[i]);
				}
				// Edit rows carry no selection index (-1) and can always be tapped.
				unitHolder_.push(new UnitHolder.ElemInfo(i, unit, -1, true));
			}
			submitBtn_.interactable = chara_.Any(a => null != a);
		}
		public bool isMarchPartyJoinPermit(int slotIdx, uint actressId) {
			return -1 == getOverlapMarchPartySlot(slotIdx, actressId);
		}
		public int getOverlapMarchPartySlot(int slotIdx, uint actressId) {
			for (int i=0; i<chara_.Length; ++i) {
				if ( null == chara_[i] ) continue;
				// The slot being edited is skipped, so a character can be replaced by another that
				// uses the same actress. Example: with actress 7 in slots 0 and 2, checking slot 0
				// for actress 7 returns 2.
				if ( actressId == chara_[i].ActressId && i != slotIdx ) {
					return i;
				}
			}
			return -1;
		}
	}
}
