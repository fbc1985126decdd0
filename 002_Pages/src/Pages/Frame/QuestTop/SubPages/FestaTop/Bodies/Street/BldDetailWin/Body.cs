/*
 * Shows the detail window for one facility: its name, description, level, and either the required
 * materials or the build start time. setup fills this content and wires the submit, close and
 * detail buttons, and show(...) runs setup and then the show transition. show and hide flip the
 * animator's Visible bool, enable the back-key listener only while the window is shown, and hide
 * the footer while it is up through changeFooterVis_. The InvestStatus of the matching facility
 * entry decides which sections appear and whether submit is enabled.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies.Street.BldDetailWin {
using System;
using System.Collections.Generic;
using UnityEngine;
using WebApi.Decoder;

[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaTop/Bodies/Street/BldDetailWin")]
public sealed class Body : MonoBehaviourEx {
	private static int visAnim_g;
	private static int revisAnim_g;
	[SerializeField]
	private Animator anim_;
	[SerializeField]
	private RectTransform rootTransform_;
	[SerializeField]
	private UI.UITextEx name_;
	[SerializeField]
	private UI.UITextEx desc_;
	[SerializeField]
	private RectTransform lvTransform_;
	[SerializeField]
	private UI.NumericText.Root nowLv_;
	[SerializeField]
	private UI.NumericText.Root nextLv_;
	[SerializeField]
	private RectTransform needRoot_;
	[SerializeField]
	private UI.UITextEx materialTxt_;
	[SerializeField]
	private RectTransform needTransform_;
	[SerializeField]
	private Need[] need_;
	[SerializeField]
	private UI.UITextEx startAt_;
	[SerializeField]
	private UI.UIButtonEx detailBtn_;
	[SerializeField]
	private UI.UIButtonEx submitBtn_;
	[SerializeField]
	private UI.UIButtonEx closeBtn_;
	[SerializeField]
	private InputSystem.SystemButtonListener back_;
	private bool visible_ = false;
	private float baseH_;
	private Action onClose_;
	private Action<bool> changeFooterVis_;

	public void setup(
			string fesId,
			uint facilityId,
			IList<CommonFestaFacilityType> facilities,
			Action<bool> changeFooterVis,
			Action onSubmit,
			Action onClose
	) {
		// Stored before the early return so that show and hide can still toggle the footer when
		// fesId is empty. In that case the texts and listeners keep their previous values.
		this.changeFooterVis_ = changeFooterVis;
		if(string.IsNullOrEmpty(fesId)) {
			return;
		}
		var facTbl = Festa_FacilityTableAccessor.Instance;
		name_.text = Configs.getMessageStr(facTbl.getName(facilityId));
		desc_.text = Configs.getMessageStr(facTbl.getDesc(facilityId));
		// Without a facility list, only submit is disabled and the rest of the content stays as it
		// was.
		if(facilities == null) {
			submitBtn_.interactable = false;
		} else {
			int facilityIndex = -1;
			for(int i = 0; i < facilities.Count; ++i) {
				if(facilityId == StrId.cnv(facilities[i].FacilityId)) {
					facilityIndex = i;
					break;
				}
			}
			// An id not found in the list logs an error, hides the window and calls onClose.
			if(facilityIndex == -1) {
				Diagnostics.Error.stop("cludn't find Facility ID : " + facilityId);
				this.hide();
				onClose?.Invoke();
				return;
			}
			var level = facTbl.getLevel(facilityId);
			nowLv_.setValue(level);
			// Status 30 hides the level and need sections and shrinks the window by their heights
			// from the height taken in Awake. For example, base 600 with 100 and 150 gives 350.
			if(facilities != null && facilities[facilityIndex].InvestStatus.Value != 30L) {
				nextLv_.setValue(level + 1);
				lvTransform_.gameObject.SetActive(true);
				needRoot_.gameObject.SetActive(true);
				rootTransform_.sizeDelta = new Vector2(rootTransform_.sizeDelta.x, baseH_);
			} else {
				rootTransform_.sizeDelta = new Vector2(rootTransform_.sizeDelta.x, baseH_ - lvTransform_.sizeDelta.y - needTransform_.sizeDelta.y);
				lvTransform_.gameObject.SetActive(false);
				needRoot_.gameObject.SetActive(false);
			}
			// Status 40 shows the build start time instead of the materials and disables submit.
			if(facilities[facilityIndex].InvestStatus.Value != 40L) {
				materialTxt_.gameObject.SetActive(true);
				needTransform_.gameObject.SetActive(true);
				startAt_.gameObject.SetActive(false);
				var ids = facTbl.getNeedResourceIds(facilityId);
				var amounts = facTbl.getNeedResourceAmounts(facilityId);
				bool isEnough = true;
				// need_ needs at least as many slots as there are resource ids; any extra slots
				// are hidden.
				for(int i = 0; i < ids.Count; ++i) {
					need_[i].gameObject.SetActive(true);
					long own = UserStatus.Instance.festaResources.getAmount(ids[i]);
					need_[i].setup(ids[i], amounts[i], own);
					isEnough &= need_[i].IsEnough;
				}
				for(int i = ids.Count; i < need_.Length; ++i) {
					need_[i].gameObject.SetActive(false);
				}
				// Submit is enabled only for status 0, whatever amounts the user owns.
				submitBtn_.interactable = facilities[facilityIndex].InvestStatus.Value == 0L;
			} else {
				materialTxt_.gameObject.SetActive(false);
				needTransform_.gameObject.SetActive(false);
				startAt_.gameObject.SetActive(true);
				var upAt = Timer.Statics.uts2JPTime(facilities[facilityIndex].ReleaseTime);
				startAt_.text = string.Format(
						Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_BUILDING_START_AT"),
						upAt.Month,
						upAt.Day,
						upAt.Hour,
						upAt.Minute
				);
				submitBtn_.interactable = false;
			}
			// Old listeners are removed before new ones are added, so repeated setup calls do not
			// stack handlers.
			detailBtn_.onClick.RemoveAllListeners();
			detailBtn_.onClick.AddListener(() => {
				// The facility number sent is the one-based index in the list.
				var url = "web/festa/top?festa_id=" + fesId + "&facility_number=" + (facilityIndex + 1);
				var ttl = Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_BUILDING_REWARD");
				WebView.Manager.create(
						url,
						ttl
				);
			});
			submitBtn_.onClick.RemoveAllListeners();
			submitBtn_.onClick.AddListener(() => {
				this.hide();
				onSubmit?.Invoke();
			});
			submitBtn_.OnClickDisabled.RemoveAllListeners();
			// Tapping the disabled submit button shows a toast for status 10, 20 or 40 and logs a
			// warning for any other status.
			submitBtn_.OnClickDisabled.AddListener(() => {
				var status = facilities[facilityIndex].InvestStatus.Value;
				switch(status) {
				case 10L:
					Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_NG_REASON_SHORT_MATERIAL"));
					break;
				case 20L:
					Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_NG_REASON_SHORT_PRODUCT"));
					break;
				case 40L:
					Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_NG_REASON_NOW_BUILDING"));
					break;
				default:
					Diagnostics.Error.warn("invalid facility status : " + status);
					break;
				}
			});
			closeBtn_.onClick.RemoveAllListeners();
			closeBtn_.onClick.AddListener(() => {
				this.hide();
				onClose?.Invoke();
			});
			this.onClose_ = onClose;
		}
	}

	public void show(
			string fesId,
			uint facilityId,
			IList<CommonFestaFacilityType> facilities,
			Action onSubmit = null,
			Action onClose = null
	) {
		// Reuses the footer callback stored by an earlier setup call.
		setup(fesId, facilityId, facilities, this.changeFooterVis_, onSubmit, onClose);
		this.show();
	}

	public void show() {
		// Showing a window that is already open fires the ReVisible trigger to replay its entry.
		if(visible_) {
			anim_.SetTrigger(revisAnim_g);
		}
		visible_ = true;
		checkANHash();
		anim_.SetBool(visAnim_g, visible_);
		back_.setForceDisabled(false);
		changeFooterVis_(false);
	}

	public void hide() {
		// Does nothing when already hidden, so the footer callback runs only on a real transition.
		if(!visible_) {
			return;
		}
		visible_ = false;
		checkANHash();
		anim_.SetBool(visAnim_g, visible_);
		back_.setForceDisabled(true);
		changeFooterVis_(true);
	}

	//--------

	private static void checkANHash() {
		// The hashes are static and computed once, shared by every instance; a zero hash means
		// they are not computed yet.
		if(visAnim_g != 0) {
			return;
		}
		visAnim_g = Animator.StringToHash("Visible");
		revisAnim_g = Animator.StringToHash("ReVisible");
	}

	private void Awake() {
		// Takes the full height before any setup call shrinks it.
		baseH_ = rootTransform_.sizeDelta.y;
	}

	private void Start() {
		// The back key stays disabled until the window is first shown.
		back_.setForceDisabled(true);
	}

	private void Update() {
		// The back key acts like the close button: it plays a sound, hides the window and calls
		// the stored onClose_.
		if(back_.IsEscapeKeyTapped()) {
			Sound.Player.playSE("button_negative");
			this.hide();
			onClose_?.Invoke();
		}
	}

	private void OnDestroy() {
		// Restores the footer so that destroying an open window does not leave it hidden.
		changeFooterVis_(true);
	}
}
}
