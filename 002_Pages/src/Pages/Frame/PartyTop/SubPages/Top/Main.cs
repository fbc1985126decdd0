/*
 * Builds the first party screen. setup opens the party edit session and places a party edit module
 * under this page. It then wires the character list and lab buttons and counts new characters for
 * the alert mark. Depending on the current main tutorial step or the lab flags, it builds at most
 * one UniRx chain of timed waits and arrows, subscribed and bound to this object's lifetime.
 * update advances the alert mark each frame while the base update succeeds, and OnDestroy closes
 * the edit session that setup opened.
 */
using System;
using System.Linq;
using Common.PageLayout;
using Common.CatalogHolder;
using Pages.Frame.ArmamentTop;
using Pages.Frame.PartyTop.PartyHolder;
using Common;
using TexClusterForImage;
using TAccYotuyu = Singleton<CatalogTableAccessor>;
using Common.SelectCatWin;
using Common.LvUpUpgWindow;
using Common.FullscreenWindow;
using UniRx;
using CatalogHolder = Common.CatalogHolder;
using SelectCatWin = Common.SelectCatWin;
using MiniAlertMark = Common.MiniAlertMark;
using TutorialMask = Common.TutorialMask;

namespace Pages.Frame.PartyTop.SubPages.Top
{
  /// <summary>
	/// 一番最初の表示
	/// </summary>
	public sealed class Main
    : SubPageBaseT<Main, Main.StaticParameters, object, object>
  {
    //----- params -----

    //----- params -----

    public class StaticParameters
      : StaticParametersBase
    {
      //----- property -----

      public override string PrefabName { get { return "PartySubPageTop"; } }
      public override string BgPrefabName { get { return null; } }
      public override string BgmName { get { return "bgm_armament_page"; } }
      public override string Title { get { return nmlTitle("PARTY"); } }

      //===== method =====
      public StaticParameters()
        : base()
      {
      }
    }

    //----- field -----
    [UnityEngine.SerializeField]
    private PartyEditModule partyEditModulePrefab_ = null;

    [UnityEngine.SerializeField]
    private UI.UIButtonEx toCharaLstBtn_ = null;
    [UnityEngine.SerializeField]
    private UI.UIButtonEx toLabBtn_ = null;

    /// <summary>
    /// Shows how many characters are marked new; setup sets the count and update advances it each
    /// frame.
    /// </summary>
    [UnityEngine.SerializeField]
    private MiniAlertMark.Handler charaLstAM_ = null;
    //----- property -----
    public override bool IsVisibleSubmitBtn { get { return false; } }

    //===== method =====
    public void setup(ManagerRoot texManager)
    {
      // Opened first because the module setup below reads showingNormalPartyIdx from this manager;
      // OnDestroy closes it again.
      PartyEditManager.Instance.open();

      var editModule = UnityEngine.Object.Instantiate(partyEditModulePrefab_);
      // Passing false to SetParent keeps the prefab's local layout rather than its world position.
      editModule.rectTransform.SetParent(this.rectTransform, false);
      editModule.setup(
          texManager
          , UserData.PlayerParty.Mode.Normal
          , PartyEditManager.Instance.showingNormalPartyIdx
          , true
          , false
        );

      var us = UserStatus.Instance;
      // True when the combined equipment and weapon count is above MaxTotalArmamentAmount; for
      // example, a max of 100 with 60 equipment and 45 weapons gives 105 > 100, so true.
      bool canArmamentEnhance = us.MaxTotalArmamentAmount < us.equipmentList.Count + us.weaponList.Count;

      toCharaLstBtn_.onClick.AddListener(() =>
        {
          // A click is ignored while any member in the edit module is being dragged, so a drag is
          // not cut off by a page change.
          if (editModule.isAnyDragging()) return;

          Sound.Player.playSE("button_positive");
          // Passes Party as the back target of the character list page.
          FramePageController.transCharaListPage(isBack: false, backType: ArmamentTop.SubPageRoot.BackPage.Party);
        });
      toLabBtn_.onClick.AddListener(() =>
	      {
          if (editModule.isAnyDragging()) return;

          Sound.Player.playSE("button_positive");
	        FramePageController.transLabPage();
	      });
      // Once the labo_top_unlock flag is finished the lab button is always enabled; before that it
      // follows canArmamentEnhance.
      toLabBtn_.interactable = UserStatus.Instance.tutorialData.isFinishedFlag("labo_top_unlock") ? true : canArmamentEnhance;

      TutorialMask.Root.Instance.setDisblBtnHitokoe(toLabBtn_, "htk_disbtn_labo_top");

      var isNew = new Func<uint, bool>(id => us.newMarkData.isNew(id));

      // 保管庫の未読マーク
      var ta = TAccYotuyu.Instance;
      charaLstAM_.setup(MiniAlertMark.Body.Mode.NewMark);
      // Counts character entries whose key is reported new; 3 new keys out of 10 characters gives
      // 3.
      charaLstAM_.Body.amount = us.characterList.Count(i => { return isNew(i.Key); });

      // チュートリアル
      var td = UserStatus.Instance.tutorialData;
      var tutoM = TutorialMask.Root.Instance;

      // True only when the current main tutorial step compares equal to the given id.
      var isCossTutoState = new Func<string, bool>(id => td.CurMainProg.compare(id) == 0);
      // Returns the member element of the first party (PartyIdx 0) in the given slot, wrapped as a
      // tutorial target.
      var getPartyElem = new Func<int, TutorialMask.Target>(idx =>
      {
        return TutorialMask.Target.create(editModule)
                                  .get<ElemMember>(x => x.SlotIdx == idx && x.PartyIdx == 0);
      });

      // Stays null when no branch below applies, and then nothing is subscribed.
      IObservable<UniRx.Unit> tutoChain = null;

      // アーマメント強化
      if (isCossTutoState("main_armaChg"))
      {
        // Waits 1 second, then points an arrow at the view button of slot 0.
        tutoChain = UniRx.Observable.ReturnUnit()
          .SelectMany(tutoM.blockWaitSt(1, () => tutoM.showArrow(getPartyElem(0).get<UI.UIFlipButton>("ViewButton"), "MAIN_GOTO_HANGER", true)))
          ;
      }
      // １番目の部隊の編集
      else if (isCossTutoState("main_1stPartyEdit"))
      {
        // Each SelectMany starts only after the previous step emits. The steps point at slot 1,
        // wait for the select window and its holder list, and limit the holders. They then point
        // at the wanted character, the decide button and the footer home button, and finally
        // advance the tutorial.
        tutoChain = UniRx.Observable.ReturnUnit()
          .SelectMany(tutoM.blockWaitSt(1, () => tutoM.showArrow(getPartyElem(1).get<UI.UIFlipButton>("CharaBase"), "MAIN_PARTY_2ND_MEMBER", false))) // 補充(2人目)ボタン押し
          .SelectMany(tutoM.blockWaitSt(2))
          .SelectMany(tutoM.blockWaitSt<SelectCatWin.Body>())                            // 枠待ち
          .SelectMany(tutoM.blockWaitSt<CatalogHolder.ScrollHoldersRoot>())              // 表示待ち
          .Do(_ => // 配置可能ホルダリスト制御
          {
            var body = TutorialMask.Target.find<SelectCatWin.Body>()
                                          .get<CatalogHolder.ScrollHoldersRoot>();
            // setValidHolder(1) is applied to the holder list before the next step points into it.
            body.Comp.setValidHolder(1);
          })
          .SelectMany(tutoM.blockWaitSt(0.5, () => // 選択ウィンドウ処理
            {
              var sitaraBodyTarg = TutorialMask.Target.find<SelectCatWin.Body>()
                                                      .get<CatalogHolder.ScrollHoldersRoot>();
              // Picks the list element whose character id equals the id converted from the given
              // string.
              var sitara = sitaraBodyTarg.Comp.Elements.FirstOrDefault(x => x.charaData?.Id == StrId.cnv("cbase_004_01"));
              return tutoM.showArrow(sitaraBodyTarg.get<SelectCatWin.Holder.ElemSmpl>(x => x.InfoId == sitara.id), "MAIN_PARTY_SELECT_SITARA", false);  // 配置する猫を選ぶ
            }))
          .SelectMany(tutoM.blockWaitSt(0.1))
          .SelectMany(tutoM.blockWaitSt<SelectCatWin.Body>( // 決定ボタン押し
            () => tutoM.showArrow(TutorialMask.Target.find<SelectCatWin.Body>()
                                      .get<UI.UIFlipButton>("DecideButton"),
                                   "MAIN_PARTY_DECIDE", false)))
          .SelectMany(tutoM.blockWaitSt(1))
          .SelectMany(tutoM.blockWaitSt<PageFooter>(() => tutoM.showArrow(TutorialMask.Target.find<PageFooter>().get<UI.UIFlipButton>("homeBtn"),
                                                                          "MAIN_PARTY_BACK_TO_HOME", false)))
          .SelectMany(_ =>
          {
            // 次のページへ
            UserStatus.Instance.tutorialData.advanceMainNext();
            // The tutorial step is advanced before the page change.
            FramePageController.transTutorialPage();
            return UniRx.Observable.ReturnUnit();
          })
          ;
      }
      else if (isCossTutoState("main_armamentEnhance") ||
               isCossTutoState("main_unitEnhance"))
      {
        // Starts an empty chain, so the armament part is added only for main_armamentEnhance while
        // the unit part below runs for both steps.
        tutoChain = UniRx.Observable.ReturnUnit();

        // アーマメント強化
        if (isCossTutoState("main_armamentEnhance"))
        {
          // Points at slot 0's range button, then the level-up button in the select window's
          // Before view, then the level-up window's submit button. It waits for that window to
          // close, plays a spoken line, and points at the close button.
          tutoChain = tutoChain
            .SelectMany(tutoM.blockWaitSt(1, () => tutoM.showArrow(getPartyElem(0).get<UI.UIFlipButton>("RangeButton"), "MAIN_GOTO_PARTY_STRENGTHEN", false)))
            .SelectMany(tutoM.blockWaitSt(1.5))
            .SelectMany(tutoM.blockWaitSt<SelectCatWin.Body>(() => // 強化ボタン押し
              {
                return tutoM.showArrow(TutorialMask.Target.find<SelectCatWin.Body>()
                                                          .get<SelectCatWin.InfoView>("Before")
                                                          .get<UI.UIFlipButton>("LvUpBtn"),
                                       "MAIN_PARTY_PUSH_STRENGTHEN", false);
              }))
            .SelectMany(tutoM.blockWaitSt(1.5))
            .SelectMany(tutoM.blockWaitSt<LvUpWin>(() => // 決定ボタン押し
              {
                return tutoM.showArrow(TutorialMask.Target.find<LvUpWin>()
                                                          .get<UI.UIFlipButton>("submitBtn"),
                                       "MAIN_PARTY_PUSH_BEGINPOWUP", false);
              }))
            .SelectMany(tutoM.blockWaitSt(0.1, () => // ウィンドウ消滅待ち
              {
                var fRoot = RootFrame.FrameRoot;
                // Emits on the first frame the frame root has exactly one child.
                return UpdateAsObservable()
                      .First(_ => fRoot.childCount == 1);
              }))
            .SelectMany(tutoM.blockWaitSt(0.5, () => // ひとこえ
                tutoM.showHitokoe_OLD("cbase_004_01", new[] { "MAIN_KOE_500_20_1", "MAIN_KOE_500_20_2", "MAIN_KOE_500_20_3" })))
            .SelectMany(tutoM.blockWaitSt(0.5))
            .SelectMany(tutoM.blockWaitSt<RootFrame>(() => // 小窓 消滅待ち
              {
                return tutoM.showArrow(TutorialMask.Target.find<RootFrame>()
                                                           .get<UI.UIFlipButton>("closeBtn"),
                                       "MAIN_PARTY_PUSH_CLOSE", false);
              }))
              ;
        }

        // Shared by both steps: points at slot 0's character, the level-up button and the submit
        // button, waits for the window to close, and points at the close button under btm. It then
        // plays a spoken line and ends at the footer home button.
        tutoChain = tutoChain
          .SelectMany(tutoM.blockWaitSt(1, () => // ユニット編集へ
            {
              return tutoM.showArrow(getPartyElem(0).get<UI.UIFlipButton>("CharaBase"),
                                     "MAIN_PARTY_SELECT_YOTUYU", false);
            }))
          .SelectMany(tutoM.blockWaitSt(1.5))
          .SelectMany(tutoM.blockWaitSt<SelectCatWin.Body>(() => // 強化ボタン押し
            {
              var lvuBtn = TutorialMask.Target.find<SelectCatWin.Body>()
                                             .get<SelectCatWin.InfoView>("Before")
                                             .get<UI.UIFlipButton>("LvUpBtn");
              return tutoM.showArrow(lvuBtn, "MAIN_ARW_500_20_4", false);
            }))
          .SelectMany(tutoM.blockWaitSt(1.5))
          .SelectMany(tutoM.blockWaitSt<LvUpWin>(() => // 決定ボタン押し
            {
              var subm = TutorialMask.Target.find<LvUpWin>()
                                            .get<UI.UIFlipButton>("submitBtn");
              return tutoM.showArrow(subm, "MAIN_ARW_500_20_5", false);
            }))
          .SelectMany(tutoM.blockWaitSt(0.1, () => // ウィンドウ消滅待ち
            {
              var fRoot = RootFrame.FrameRoot;
              // Same single-child wait as the armament part, polled every frame.
              return UpdateAsObservable()
                    .First(_ => fRoot.childCount == 1);
            }))
          .SelectMany(tutoM.blockWaitSt(0.5))
          .SelectMany(tutoM.blockWaitSt<RootFrame>(() => // 小窓 消滅待ち
            {
              // Unlike the armament part, the close button is looked up under the btm transform.
              var yotuyuClose = TutorialMask.Target.find<RootFrame>()
                                                   .get<UnityEngine.RectTransform>("btm")
                                                   .get<UI.UIFlipButton>("closeBtn");
              return tutoM.showArrow(yotuyuClose, "MAIN_ARW_500_20_6", false);
            }))
          .SelectMany(tutoM.blockWaitSt(0.5, () => // ひとこえ
              tutoM.showHitokoe_OLD("cbase_004_01", new[] { "MAIN_KOE_500_30_1", "MAIN_KOE_500_30_2", "MAIN_KOE_500_30_3" })))
          .SelectMany(tutoM.blockWaitSt(0.5))
          .SelectMany(tutoM.blockWaitSt<PageFooter>(() => // ホームへ
            {
              var retBtn = TutorialMask.Target.find<PageFooter>()
                                              .get<UI.UIFlipButton>("homeBtn");
              return tutoM.showArrow(retBtn, "MAIN_ARW_500_30_4", false);
            }))
          ;
      }
      else if (td.isFinishedFlag("labo_top_unlock") &&
               !td.isFinishedFlag("labo_top_welcome") &&
               Suppression.Instance.isEnable(Suppression.Mode.Laboratory))
      {
        // Runs only after the lab unlock, before the welcome flag is set, and while the laboratory
        // mode is enabled. It points at the ToLab button, then sets the welcome flag so later
        // visits skip it.
        tutoChain = UniRx.Observable.ReturnUnit()
                    .SelectMany(tutoM.blockWaitSt(1d, () => tutoM.showArrow(TutorialMask.Target.find<UI.UIFlipButton>("ToLab"),
                                                                            "MAINTENANCE_ARW_40_1",
                                                                            false
                                                                            )))
                    .Do(_ => td.finishFlag("labo_top_welcome"))
                    ;
      }
      // The null check skips subscribing when no branch matched, and AddTo disposes the
      // subscription when this gameObject is destroyed.
      tutoChain?.Subscribe()
               .AddTo(gameObject);
    }

    protected override bool onTappedBackBtnCore()
    {
      return true;
    }

    protected override bool update(float dt)
    {
      // A false result from the base update skips the alert mark update and is passed on.
      if (!base.update(dt))
        return false;

      charaLstAM_.update(dt);

      return true;
    }

    private void OnDestroy()
    {
      // Pairs with the open call at the start of setup.
      PartyEditManager.Instance.close();
    }
  }
}
