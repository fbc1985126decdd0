/*
 * One row of the story section list. reset fills every visual from an ElemInfo: which root is
 * shown by section type, row width, titles, play status, start time, difficulty-only objects,
 * reward icons, mission views, recommended level and banner. firstInitialize runs once per
 * element: it sets up textures and adds a single reward-button listener that calls whatever
 * onReward_ the latest reset built. update runs each frame: it switches battle pages by the
 * holder's visMode and halts holding when a hold begins on the reward button.
 */
using System;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using System.Linq;
using Common.PageLayout.BaseHolders;
using Common.CatalogIcon;
using UniRx;
using UI;
using UI.NumericText;
using UnityEngine;
using UnityEngine.Events;

namespace Pages.Frame.QuestTop.SubPages.StorySecList.Holder
{
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/StorySecList/Holder/Elem")]
	public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
	{
		[Serializable]
		private class ToggleVisObj
		{
			public GameObject[] obj;

			public void setVis(bool vis)
			{
				foreach (var o in obj) {
					o.SetActive(vis);
				}
			}
		}

		[Serializable]
		private class RewardIcon
		{
			public AutoHandler	image;
			public GameObject	emptyMark;
			public GameObject	checkMark;
		}

		#region variables

		[SerializeField]
		private UITextEx	[]	title_;

		[SerializeField]
		private UITextEx	[]	ttlIndexLbl_;

		[SerializeField]
		private GameObject	[]	playStatusRoot_;

		[SerializeField]
		private GameObject			playStatusListRoot_;

		[SerializeField]
		private GameObject			notStart_;

		[SerializeField]
		private UITextEx			startAt_;

		[SerializeField]
		private GameObject			battleRoot_;

		[SerializeField]
		private GameObject	[]	battlePages_;

		[SerializeField]
		[UnityEngine.Serialization.FormerlySerializedAs("senarioRoot_")]
		private GameObject			scenarioRoot_;

		[SerializeField]
		private ToggleVisObj	[] onlyDfcObj_;

		[SerializeField]
		private RewardIcon []		rewardIcons_;

		[SerializeField]
		private GameObject			rewardGotMark_;

		[SerializeField]
		private UIButtonEx			rewardDetailBtn_;

		[SerializeField]
		private UIGraphicPointerInsideChecker rewardDetailBtnPIC_;

		[SerializeField]
		private StgMsnView	[]	stgMsnView_;

		[SerializeField]
		private GameObject			allMsnCmpMark_;

		[SerializeField]
		private CountUpFx			recomLvLbl_;

		[SerializeField]
		private GameObject			recomLvNoneMark_;

		[SerializeField]
		private TexClusterForImage.ImageWithTexCluster  scenarioBanner_;

		[SerializeField]
		private GameObject								subgameRoot_;

		[SerializeField]
		private TexClusterForImage.ImageWithTexCluster  subgameBanner_;

		/// <summary>
		/// Row widths set in the inspector. The long width is for battle rows and the short one for
		/// scenario rows.
		/// </summary>
		[SerializeField]
		private float		elemWidthL_ = -1.0f;

		[SerializeField]
		private float		elemWidthS_ = -1.0f;

		/// <summary>
		/// Width chosen on each reset and returned by calcWidth.
		/// </summary>
		private float		elemWidth_  = -1.0f;

		/// <summary>
		/// Hold state from the previous frame, used to detect the moment a hold begins.
		/// </summary>
		private bool		lastHolded_ = false;

		/// <summary>
		/// Rebuilt on each reset, so the single button listener always acts on the current row.
		/// </summary>
		private Action		onReward_;
		#endregion

		#region methods

		public sealed override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			battleRoot_.SetActive(elemInfo.SecType == ElemInfo.SectionType.Battle);
			scenarioRoot_.SetActive(elemInfo.SecType == ElemInfo.SectionType.Scenario);
			subgameRoot_.SetActive(elemInfo.SecType == ElemInfo.SectionType.SubGame);
			// Rows with a scenario use the short width. Not-started rows always use the long
			// width, even when they have a scenario.
			elemWidth_ = elemInfo.scenarioId != 0 ? elemWidthS_ : elemWidthL_;
			if (elemInfo.IsNotStart) {
				elemWidth_ = elemWidthL_;
			}

			base.reset(parent, elemInfo);

			foreach (var t in title_) {
				t.text = elemInfo.title;
			}

			foreach (var l in ttlIndexLbl_) {
				l.text = elemInfo.titleStr;
			}

			for (var i = 0; i < playStatusRoot_.Length; ++i) {
				// Indexed by the numeric PlayStatus. For example, Clear (2) activates only
				// playStatusRoot_[2].
				playStatusRoot_[i].gameObject.SetActive((int)elemInfo.playStatus == i);
			}

			notStart_.SetActive(elemInfo.IsNotStart);
			// The start time is converted and formatted on every reset. Only notStart_ decides
			// whether it is visible.
			var time = Timer.Statics.uts2JPTime(elemInfo.startAt);
			startAt_.text = string.Format(
				Configs.getMessageStr("P_QUESTTOP_MSG_SSEC_START_AT"),
				time.Month, time.Day, time.Hour, time.Minute
			);

			for (var i = 0; i < onlyDfcObj_.Length; ++i) {
				// Entry i stays visible only when it matches the numeric difficulty, for example
				// index 1 for the value 1.
				onlyDfcObj_[i].setVis((int)elemInfo.difficulty == i);
			}

			// Reward icons exist only for battle rows, whose rewardCatIds is non-null. Slots
			// beyond the id count show the empty mark; for example, 2 ids with 3 slots leave slot
			// 2 empty.
			if (elemInfo.scenarioId == 0) {
				for (var i = 0; i < rewardIcons_.Length; ++i) {
					var icon = rewardIcons_[i];
					if (elemInfo.rewardCatIds.Length <= i) {
						icon.emptyMark.SetActive(true);
						icon.image.gameObject.SetActive(false);
						icon.checkMark.gameObject.SetActive(false);
					} else {
						icon.emptyMark.SetActive(false);
						icon.image.gameObject.SetActive(true);
						icon.image.load(elemInfo.rewardCatIds[i]);
						// Once the reward is received, the image is marked invalid and the check
						// mark is shown.
						icon.image.Body.isValid = !elemInfo.IsGotClearReward;
						icon.checkMark.gameObject.SetActive(elemInfo.IsGotClearReward);
					}
				}

				rewardDetailBtn_.interactable = elemInfo.isRewardDetailEnable;
			}

			// Opens the reward view with the row's section key, quest type index and difficulty.
			onReward_ = () => {
				RewardWebView.open(
					elemInfo_.questType.SecTbl.getKeyFromHash(elemInfo_.id),
					elemInfo_.questType.Index,
					(int)elemInfo_.difficulty
				);
			};

			if (elemInfo.scenarioId == 0) {
				foreach (var stgView in stgMsnView_) {
					stgView.reset(elemInfo.rawData, elemInfo.difficulty);
				}
			}

			if (elemInfo.scenarioId == 0) {
				var visRecom = 0 != elemInfo.recomLv;

				recomLvNoneMark_.SetActive(!visRecom);
				// The label is turned off first, so a visible label is re-enabled on every reset.
				recomLvLbl_.gameObject.SetActive(false);
				recomLvLbl_.gameObject.SetActive(visRecom);
				if (visRecom) {
					recomLvLbl_.setTargetValue(0, true);
					recomLvLbl_.setTargetValue(elemInfo.recomLv, true);
					recomLvLbl_.playOnAwake = 0;
				}
			}

			// Rows without a banner skip loading. Scenario rows use the scenario banner, and any
			// other row with a banner uses the subgame banner.
			if (elemInfo_.SpriteName != null) {
				if (elemInfo_.SecType == ElemInfo.SectionType.Scenario) {
					scenarioBanner_.load(elemInfo_.SpriteName, elemInfo_.SpriteABName);
				} else {
					subgameBanner_.load(elemInfo_.SpriteName, elemInfo_.SpriteABName);
				}
			}
		}

		public sealed override void firstInitialize(
				SlidableDirectionType	slidableDirection,
				TexClusterForImage.ManagerRoot texManager
		) {
			base.firstInitialize(slidableDirection, texManager);

			foreach (var icon in rewardIcons_) {
				icon.image.setup(texManager);
			}
			// Added only once here. Taps before the first reset do nothing because onReward_ is
			// still null.
			rewardDetailBtn_.onClick.AddListener(() => {
				if (null == onReward_) {
					return;
				}
				onReward_();
			});
			// Each banner is set up only if it is not yet initialized.
			if (!scenarioBanner_.IsInitiaized) {
				scenarioBanner_.setup(texManager);
			}
			if (!subgameBanner_.IsInitiaized) {
				subgameBanner_.setup(texManager);
			}
		}

		public sealed override void update(float dt)
		{
			base.update(dt);

			// On the frame a hold starts while the pointer is over the reward button, holder
			// control and this element are both halted.
			if (!lastHolded_ && rewardDetailBtnPIC_.IsPointerInside && IsHolded) {
				Parent.haltControl();
				halt();
			}
			lastHolded_ = IsHolded;

			// The holder's visMode picks the single visible battle page. Titles show only in mode
			// 0, or always for scenario rows.
			var vis = Parent.visMode;
			for (var i = 0; i < battlePages_.Length; ++i) {
				battlePages_[i].SetActive((int)vis == i);
			}
			foreach (var t in title_) {
				t.gameObject.SetActive((int)vis == 0 || elemInfo_.scenarioId != 0);
			}
		}

		protected sealed override float calcWidth()
		{
			return elemWidth_;
		}

		/// <summary>
		/// Cast to this list's holder type so that visMode and haltControl can be reached.
		/// </summary>
		private new ScrollHolder Parent { get { return (ScrollHolder)base.Parent; } }
		#endregion
	}
}
