/*
 * A reusable row of the gacha menu scroll list that shows a header, a caption or a banner
 * according to the type of its element info. reset picks a colour set by gacha mode, then each
 * setupCore method shows its section and sets the row height only when the info casts to its type.
 * update ticks the expiry countdown and the alert mark. firstInitialize stores the texture manager
 * that header setup passes to the rank gauge, so it must run before reset. The overridden
 * properties keep single banners that have not begun on a placeholder sprite with no holding-mode
 * change.
 */
using UnityEngine;
using Common.PageLayout.BaseHolders;
using System;
using static Common.TimeG;
using UnityEngine.UI;
using Sub.UI;
using Diagnostics;
using PlaceableScrollHolder = Sub.UI.PlaceableScrollHolder;

namespace Pages.Frame.GachaTop.SubPages.Menu.Holder
{
	[AddComponentMenu("Pages/Frame/GachaTop/SubPages/Menu/Holder/Elem")]
	public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfoBase>
	{
		[SerializeField]
		private HeaderInps headerInsp_ = null;

		[SerializeField]
		private CaptionInps captionInsp_ = null;

		[SerializeField]
		private BannerInps bannerInsp_ = null;

		/// <summary>
		/// One colour set per gacha mode, indexed by the mode's integer value, with the last entry
		/// used for non-gacha rows.
		/// </summary>
		[Serializable]
		private class DecoCol
		{
			public Color hdrBar = Color.white;
			public Color hdrLamp = Color.white;
			public Color hdrLampLight = Color.white;
			public Color bnrBar = Color.white;
			public Color bnrBarShadow = Color.white;
		}

		[SerializeField]
		private DecoCol[] decoColList_ = null;

		///////////////////////////////////////////////
		/// imple
		private ExpireLabelUpdater expireLblUpdater_ = new ExpireLabelUpdater();

		///////////////////////////////////////////////
		/// property

		[Serializable]
		private class HeaderInps
		{
			public GameObject root;
			/// <summary>
			/// Row heights for a header with and without the rank gauge.
			/// </summary>
			public float sizeHWithRG;
			public float sizeHWithoutRG;
			public UI.UITextEx label;
			public Pages.Frame.GachaTop.Header.RankGauge rankGauge;
			public ResBarRoot resourceBar;
			public UI.UIImageEx decoBar;
			public UI.UIImageEx decoLamp;
			public UI.UIImageEx decoLampLight;
		}

		///////////////////////////////////////////////
		/// method
		public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfoBase> parent, ElemInfoBase elemInfo)
		{
			DecoCol decoCol;
			if (elemInfo.IsGacha) {
				decoCol = decoColList_[(int)elemInfo.GachaMode];
			}
			else {
				decoCol = decoColList_[decoColList_.Length - 1];
			}

			ScrollHolder p = (ScrollHolder)parent;
			// Each method gets null unless the info is of its type, which hides that section; a
			// later section's height overrides an earlier one.
			this.setupCoreHeader(p, elemInfo as ElemInfoHeader, decoCol);
			this.setupCoreCaption(p, elemInfo as ElemInfoCaption);
			this.setupCoreBanner(p, elemInfo as ElemInfoBannerBase, decoCol);
			base.reset(parent, elemInfo);
		}

		public override void update(float dt)
		{
			expireLblUpdater_.update(dt);

			bannerInsp_.alertMark.update(dt);
			if (Info is ElemInfoBannerBase) {
				var info = (ElemInfoBannerBase)Info;
				// The exclamation mark counts 1 only for a banner that has begun and is new.
				bannerInsp_.alertMark.Body.amount = (true == info.IsBegun && true == info.IsNew) ? 1 : 0;
			}
			base.update(dt);
		}


		public override void firstInitialize(
			PlaceableScrollHolder.SlidableDirectionType slidableDirection,
			TexClusterForImage.ManagerRoot texClusterManager)
		{
			base.firstInitialize(slidableDirection, texClusterManager);

			this.texMngr_ = texClusterManager;

			this.headerInsp_.resourceBar.setup(texClusterManager);
			this.bannerInsp_.alertMark.setup(Common.MiniAlertMark.Body.Mode.ExclaMark);
		}

		protected override PlaceableScrollHolder.HoldingModeType HoldingMode {
			get {
				// Only begun single banners keep the base holding mode; every other row reports
				// NoChange.
				if (elemInfo_ is ElemInfoBannerOne && ((ElemInfoBannerOne)elemInfo_).info.isBegun) {
					return base.HoldingMode;
				}
				return PlaceableScrollHolder.HoldingModeType.NoChange;
			}
		}

		protected override string SpriteName {
			get
			{
				// The ?? true treats rows that are not single banners, or lack info, as begun, so
				// only a single banner that has not begun shows priorBannerName.
				if (!((elemInfo_ as ElemInfoBannerOne)?.info?.isBegun ?? true)) {
					return bannerInsp_.priorBannerName;
				}
				return base.SpriteName;
			}
		}


		protected override string SpriteABName {
			get
			{
				// The same placeholder name serves as the asset bundle name.
				if (!((elemInfo_ as ElemInfoBannerOne)?.info?.isBegun ?? true)) {
					return bannerInsp_.priorBannerName;
				}
				return base.SpriteABName;
			}
		}

		[Serializable]
		private class CaptionInps
		{
			public GameObject root;
			public float sizeH;
			public UI.UITextEx label;
		}

		[Serializable]
		private class BannerInps
		{
			public GameObject root;
			public float sizeH;
			public Common.MiniAlertMark.Handler alertMark;
			public GameObject timeRoot;
			public UI.UITextEx timeLbl;
			public UI.UITextEx begunMsgLbl;
			public UI.UITextEx priorMsgLbl;
			public GameObject begunMsgRoot;
			public GameObject priorMsgRoot;
			public UI.UIImageEx decoBar;
			public UI.UIImageEx decoBarShadow;
			public string		priorBannerName = "bnr_gch5_001_01";
		}

		private TexClusterForImage.ManagerRoot texMngr_;
		private void setupCoreHeader(ScrollHolder parent, ElemInfoHeader info, DecoCol decoCol)
		{
			headerInsp_.root.SetActive(null != info);
			if (null == info) {
				return;
			}

			GachaManager gachaMngr = parent.GachaMngr;

			// Only Normal-mode gacha headers show the rank gauge; it is set up once, on first
			// need, and refreshed on every reset.
			if (info.IsGacha && GachaManager.GachaInfo.Mode.Normal == info.GachaMode) {
				// ランクゲージを表示
				rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, headerInsp_.sizeHWithRG);
				headerInsp_.rankGauge.gameObject.SetActive(true);
				if (false == headerInsp_.rankGauge.IsInitialized) {
					headerInsp_.rankGauge.setup(texMngr_, gachaMngr);
				}
				headerInsp_.rankGauge.refresh();
			}
			else {
				// ランクゲージを非表示
				rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, headerInsp_.sizeHWithoutRG);
				headerInsp_.rankGauge.gameObject.SetActive(false);
			}

			// Special, Retry and Memorial share one title, as do Season and Box; an unknown mode
			// warns and falls back to an empty id, and non-gacha headers use their own title.
			string msgId;
			if (info.IsGacha) {
				switch (info.GachaMode) {
				case GachaManager.GachaInfo.Mode.Normal:
					msgId = "P_GCH_MSG_MENU_HDR_TTL_NML";
					break;
				case GachaManager.GachaInfo.Mode.Special:
				case GachaManager.GachaInfo.Mode.Retry:
				case GachaManager.GachaInfo.Mode.Memorial:
					msgId = "P_GCH_MSG_MENU_HDR_TTL_SP";
					break;
				case GachaManager.GachaInfo.Mode.Accessory:
					msgId = "P_GCH_MSG_MENU_HDR_TTL_ACS";
					break;
				case GachaManager.GachaInfo.Mode.Season:
				case GachaManager.GachaInfo.Mode.Box:
					msgId = "P_GCH_MSG_MENU_HDR_TTL_SSN";
					break;
				case GachaManager.GachaInfo.Mode.Tutorial:
					msgId = "P_GCH_MSG_MENU_HDR_TTL_TUTO";
					break;
				default:
					Error.warn("invalid gacha modo : " + info.GachaMode);
					msgId = string.Empty;
					break;
				}
			}
			else {
				msgId = "P_GCH_MSG_MENU_HDR_TTL_COS";
			}
			headerInsp_.label.text = Configs.getMessageStr(msgId);

			headerInsp_.decoBar.color = decoCol.hdrBar;
			headerInsp_.decoLamp.color = decoCol.hdrLamp;
			headerInsp_.decoLampLight.color = decoCol.hdrLampLight;
			// The resource bar is rebuilt for the gacha mode, or through rebuild4Exchgr for
			// non-gacha headers.
			if (info.IsGacha) {
				headerInsp_.resourceBar.rebuild4Gacha(gachaMngr, info.GachaMode);
			}
			else {
				headerInsp_.resourceBar.rebuild4Exchgr(gachaMngr);
			}
		}

		private void setupCoreCaption(ScrollHolder parent, ElemInfoCaption info)
		{
			captionInsp_.root.SetActive(null != info);
			if (null == info) {
				return;
			}

			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, captionInsp_.sizeH);

			captionInsp_.label.text = info.labelStr;
		}

		private void setupCoreBanner(ScrollHolder parent, ElemInfoBannerBase info, DecoCol decoCol)
		{
			bannerInsp_.root.SetActive(null != info);
			if (null == info) {
				return;
			}

			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, bannerInsp_.sizeH);

			bool isBegun = info.IsBegun;
			// A begun banner counts down to ExpireAt; otherwise the updater is cleared and the
			// time display hidden.
			if (isBegun) {
				expireLblUpdater_.setup(
					bannerInsp_.timeRoot,
					bannerInsp_.timeLbl,
					info.ExpireAt);
			}
			else {
				expireLblUpdater_.setup(null, null, 0);
				bannerInsp_.timeRoot.SetActive(false);
			}

			// With a message, exactly one of the two message roots shows, chosen by isBegun; with
			// none both are hidden, though both labels still get the text.
			bool isNoMsg = string.IsNullOrEmpty(info.Message);
			bannerInsp_.begunMsgRoot.SetActive(true == isBegun && false == isNoMsg);
			bannerInsp_.priorMsgRoot.SetActive(false == isBegun && false == isNoMsg);
			bannerInsp_.begunMsgLbl.text = info.Message;
			bannerInsp_.priorMsgLbl.text = info.Message;

			bannerInsp_.decoBar.color = decoCol.bnrBar;
			bannerInsp_.decoBarShadow.color = decoCol.bnrBarShadow;
		}

	}
}
