/*
 * Shows granted rewards either as a scrolling window or, when the user's reward-window option is
 * off, as queued toasts. Each public entry picks a localized title and one kind of reward array.
 * The private create turns that array into Rwd's parallel arrays, so the window, the toasts and
 * the overflow check all read one shape. After the rewards are shown, openOverFlowWindow compares
 * gold and energy with their caps and may raise an alert before the caller's close callback runs.
 * isRewardsUpdated tells that check whether UserStatus already includes the granted amounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Common.PageLayout;

namespace Common.RewardWin {
  /// <summary>
  /// Window body component that setup fills after SimpleWindow has created the prefab. Its close
  /// button runs the overflow check before the window closes.
  /// </summary>
  [AddComponentMenu("Common/RewardWin")]
  public sealed class Body :
    Sub.UI.SimpleWindow.SimpleWindow.BodyBase {

    [SerializeField] private UITextEx titleText_;

    /// <summary>
    /// Optional in the prefab: setup writes the description only when this is assigned.
    /// </summary>
    [SerializeField] private UITextEx descText_;

    [SerializeField] private UIButtonEx closeBtn_;

    /// <summary>
    /// Scroll list that gets one ElemInfo per reward entry; setup prepares it with the texture
    /// manager before any push.
    /// </summary>
    [SerializeField] private ScrollHolder holder_;

    /// <summary>
    /// Set at the end of setup and read only when the close button is clicked, so the listener
    /// added earlier still sees the stored value.
    /// </summary>
    private System.Action closeAction_;

    /// <summary>
    /// Generic entry for CommonRewardType rewards with a title from the caller. It takes create's
    /// defaults, so the rewards are treated as already applied to UserStatus.
    /// </summary>
    public static void create(
      string title,
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonRewardType[] rewards,
      Action onClose) {
      create(
        title, texMngr, rewards,
        default(WebApi.Decoder.CommonTreasureType[]),
        default(WebApi.Decoder.CommonCountDownType.ToInboxType[]),
        default(WebApi.Decoder.CommonInboxReceiveType[]),
        onClose);
    }

    /// <summary>
    /// Scenario rewards pass isRewardsUpdated false, so the overflow check adds each amount to the
    /// current gold or energy before comparing it with the cap.
    /// </summary>
    public static void createForScenario(
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonRewardType[] rewards,
      Action onClose,
      RectTransform parent = null
    ) {
      create(
        title: Configs.getMessageStr("P_ARMATOP_MSG_SCENALIST_REWARD_TITLE"),
        texMngr: texMngr,
        rewards: rewards,
        treasures: default(WebApi.Decoder.CommonTreasureType[]),
        inboxes: default(WebApi.Decoder.CommonCountDownType.ToInboxType[]),
        receive: default(WebApi.Decoder.CommonInboxReceiveType[]),
        onClose: onClose,
        parent: parent,
        forceWindowMode: false,
        isRewardsUpdated: false);
    }

    /// <summary>
    /// This entry, like the other-reward, shop and bingo entries, keeps create's default
    /// isRewardsUpdated of true, so gold and energy are compared as they already stand.
    /// </summary>
    public static void createForStageClear(
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonRewardType[] rewards,
      Action onClose,
      RectTransform parent = null) {
      create(
        title: Configs.getMessageStr("P_QUESTTOP_MSG_STAGE_CLEAR_REWARD_WIN_LBL"),
        texMngr: texMngr,
        rewards: rewards,
        treasures: default(WebApi.Decoder.CommonTreasureType[]),
        inboxes: default(WebApi.Decoder.CommonCountDownType.ToInboxType[]),
        receive: default(WebApi.Decoder.CommonInboxReceiveType[]),
        onClose: onClose,
        parent: parent);
    }

    public static void createForOtherReward(
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonRewardType[] rewards,
      Action onClose,
      RectTransform parent = null) {
      create(
        title: Configs.getMessageStr("P_QUESTTOP_MSG_STAGE_OTHER_REWARD_WIN_LBL"),
        texMngr: texMngr,
        rewards: rewards,
        treasures: default(WebApi.Decoder.CommonTreasureType[]),
        inboxes: default(WebApi.Decoder.CommonCountDownType.ToInboxType[]),
        receive: default(WebApi.Decoder.CommonInboxReceiveType[]),
        onClose: onClose,
        parent: parent);
    }

    public static void createForShop(
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonRewardType[] rewards,
      Action onClose,
      RectTransform parent = null) {
      create(
        title: Configs.getMessageStr("ITEM_SHOP_MSG_REWARD_WIN_TITLE"),
        texMngr: texMngr,
        rewards: rewards,
        treasures: default(WebApi.Decoder.CommonTreasureType[]),
        inboxes: default(WebApi.Decoder.CommonCountDownType.ToInboxType[]),
        receive: default(WebApi.Decoder.CommonInboxReceiveType[]),
        onClose: onClose,
        parent: parent);
    }

    public static void createForBingo(
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonRewardType[] rewards,
      Action onClose,
      RectTransform parent = null) {
      create(
        title: Configs.getMessageStr("BINGO_MSG_REWARD_TITLE"),
        texMngr: texMngr,
        rewards: rewards,
        treasures: default(WebApi.Decoder.CommonTreasureType[]),
        inboxes: default(WebApi.Decoder.CommonCountDownType.ToInboxType[]),
        receive: default(WebApi.Decoder.CommonInboxReceiveType[]),
        onClose: onClose,
        parent: parent);
    }

    /// <summary>
    /// Drop rewards arrive as treasures and, as with scenario rewards, are treated as not yet
    /// counted in UserStatus.
    /// </summary>
    public static void createForDropRwd(
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonTreasureType[] treasures,
      Action onClose,
      RectTransform parent = null) {
      create(
        title: Configs.getMessageStr("P_QUESTTOP_MSG_STAGE_DROP_REWARD_WIN_LBL"),
        texMngr: texMngr,
        rewards: default(WebApi.Decoder.CommonRewardType[]),
        treasures: treasures,
        inboxes: default(WebApi.Decoder.CommonCountDownType.ToInboxType[]),
        receive: default(WebApi.Decoder.CommonInboxReceiveType[]),
        onClose: onClose,
        parent: parent,
        forceWindowMode: false,
        isRewardsUpdated: false);
    }

    public static void createForFrontierAccumuBonus(
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonRewardType[] rewards,
      Action onClose,
      RectTransform parent = null) {
      create(
        title: Configs.getMessageStr("P_QUESTTOP_MSG_FRONTIER_ACCUMU_BONUS_RESULT_WIN_TITLE"),
        texMngr: texMngr,
        rewards: rewards,
        treasures: default(WebApi.Decoder.CommonTreasureType[]),
        inboxes: default(WebApi.Decoder.CommonCountDownType.ToInboxType[]),
        receive: default(WebApi.Decoder.CommonInboxReceiveType[]),
        onClose: onClose,
        parent: parent,
        forceWindowMode: false,
        isRewardsUpdated: false);
    }

    /// <summary>
    /// Count-down rewards use their own prefab and a description text and are treated as already
    /// applied. Rwd gives every inbox entry a uniqId of 0.
    /// </summary>
    public static void createForCountDown(
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonCountDownType.ToInboxType[] inboxes,
      string desc,
      Action onClose,
      RectTransform parent = null) {
      create(
        title: Configs.getMessageStr("EVENT_LOGIN_MSG_COUNT_DOWN_REWARD_WIN_TITLE"),
        texMngr: texMngr,
        rewards: default(WebApi.Decoder.CommonRewardType[]),
        treasures: default(WebApi.Decoder.CommonTreasureType[]),
        inboxes: inboxes,
        receive: default(WebApi.Decoder.CommonInboxReceiveType[]),
        onClose: onClose,
        parent: parent,
        forceWindowMode: false,
        isRewardsUpdated: true,
        desc: desc,
        prefavName: "CountDownRewardWindow");
    }

    /// <summary>
    /// Inbox receipts carry no unique number, so Rwd gives each of them a uniqId of 0.
    /// </summary>
    public static void createForInBox(
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonInboxReceiveType[] receive,
      Action onClose,
      RectTransform parent = null) {
      create(
        title: Configs.getMessageStr("INBOX_MSG_RCV_TITLE"),
        texMngr: texMngr,
        rewards: default(WebApi.Decoder.CommonRewardType[]),
        treasures: default(WebApi.Decoder.CommonTreasureType[]),
        inboxes: default(WebApi.Decoder.CommonCountDownType.ToInboxType[]),
        receive: receive,
        onClose: onClose,
        parent: parent);
    }

    /// <summary>
    /// Actress title rewards are ids into the actress point reward table, and Rwd expands each id
    /// into one or more catalog entries. The toast path shows one message per reward id, not one
    /// per catalog entry.
    /// </summary>
    public static void createForActressTitle(
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonRewardIdType[] rewards,
      Action onClose,
      RectTransform parent = null,
      Common.Toast.Mode toastMode = Common.Toast.Mode.Normal) {
      var rwd = new Rwd(rewards);

      if (Config.OptionParameters.Instance.IsShowRewardWin.Value) {
        createCore(
          texMngr: texMngr,
          title: Configs.getMessageStr("SYSTEM_MSG_TST_GET_ACTRESS_TITLE_WIN_TITLE"),
          desc: null,
          rwd: rwd,
          closeAction: onClose,
          parent: parent,
          isRewardsUpdated: true,
          onClose: onClose);
      } else {
        var ast = ActressTableAccessor.Instance;
        var aprt = Actress_Point_RewardTableAccessor.Instance;

        var length = rewards.Length;
        for (int i = 0; i < length; i++) {
          // A point type of 0 picks the fan wording and any other value the trust wording; the
          // target value fills the third placeholder.
          Toast.Root.show(
            toastMode,
            string.Format(format: Configs.getMessageStr("SYSTEM_MSG_TST_GET_ACTRESS_TITLE"),
              arg0: Configs.getMessageStr(ast.getName(aprt.getActressId(rewards[i].Id))),
              arg1: Configs.getMessageStr(aprt.getPointType(rewards[i].Id) == 0 ?
                "SYSTEM_MSG_TST_GET_ACTRESS_TITLE_FAN" :
                "SYSTEM_MSG_TST_GET_ACTRESS_TITLE_TRUST"),
              arg2: aprt.getTargetValue(rewards[i].Id)),
            withQueue: true);
        }
      }
    }

    /// <summary>
    /// Shared path for all reward kinds. The window opens only when forceWindowMode is false and
    /// the user option is on. Otherwise each entry becomes a toast and the overflow check follows
    /// at once.
    /// </summary>
    private static void create(
      string title,
      TexClusterForImage.ManagerRoot texMngr,
      WebApi.Decoder.CommonRewardType[] rewards,
      WebApi.Decoder.CommonTreasureType[] treasures,
      WebApi.Decoder.CommonCountDownType.ToInboxType[] inboxes,
      WebApi.Decoder.CommonInboxReceiveType[] receive,
      Action onClose,
      RectTransform parent = null,
      bool forceWindowMode = false,
      bool isRewardsUpdated = true,
      Common.Toast.Mode toastMode = Common.Toast.Mode.Normal,
      string desc = null,
      string prefavName = null) {
      var rwd = new Rwd(rewards, treasures, inboxes, receive);

      if (!forceWindowMode && Config.OptionParameters.Instance.IsShowRewardWin.Value) {
        createCore(
          texMngr: texMngr,
          title: title,
          desc: desc,
          rwd: rwd,
          closeAction: onClose,
          parent: parent,
          isRewardsUpdated: isRewardsUpdated,
          onClose: onClose,
          prefabName: prefavName);
      } else {
        var cat = CatalogTableAccessor.Instance;
        var mt = MessageTableAccessor.Instance;

        // One queued toast per normalized entry, showing its catalog name and amount.
        for (int i = 0; i < rwd.length; i++) {
          Toast.Root.show(
            toastMode,
            string.Format(mt.getMessage("TOAST_MSG_REWARDWIN_SMPL_TST"),
              mt.getMessage(cat.get(rwd.catalogId[i]).getName()),
              rwd.amount[i].ToString()),
            withQueue: true);
        }

        openOverFlowWindow(rwd, onClose, parent, isRewardsUpdated);
      }
    }

    /// <summary>
    /// Opens the prefab (RewardWindow unless a name is given) at a fixed size under parent, or
    /// under the frame window root when parent is null. setup fills the window once the instance
    /// exists.
    /// </summary>
    private static void createCore(
      TexClusterForImage.ManagerRoot texMngr,
      string title,
      string desc,
      Rwd rwd,
      System.Action closeAction,
      RectTransform parent,
      bool isRewardsUpdated,
      System.Action onClose,
      string prefabName = null) {

      Sub.UI.SimpleWindow.SimpleWindow.create(
        parent ?? Pages.FramePageController.WindowRoot,
        prefabName ?? "RewardWindow",
        new Vector2(678f, 694.4f),
        Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
        Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
        (_) => _.close(closedCallback: (win) => {
          // When the window is dismissed through this handler, the overflow check runs after the
          // close finishes and only if a callback was supplied. With no callback the check is
          // skipped.
          if (onClose != null) {
            openOverFlowWindow(rwd, onClose, parent, isRewardsUpdated);
          }
        }),
        false,
        false,
        (ret) => {
          (ret as Body).setup(texManager: texMngr, title: title, desc: desc, rewards: rwd, closeAction: onClose, parent: parent, isRewardsUpdated: isRewardsUpdated);
        });
    }

    /// <summary>
    /// Fills the list from the normalized rewards, then sets the texts and wires the close button.
    /// Each entry is matched against owned data so the icon can show character, weapon or equipment
    /// overlays. Characters are looked up by catalog id; weapons and equipment by unique id
    /// together with a check against their base catalog table.
    /// </summary>
    private void setup(
      TexClusterForImage.ManagerRoot texManager,
      string title,
      string desc,
      Rwd rewards,
      System.Action closeAction,
      RectTransform parent,
      bool isRewardsUpdated) {
      var userStatus = UserStatus.Instance;

      holder_.setup(texManager);

      for (int i = 0; i < rewards.length; i++) {
        var catId = rewards.catalogId[i];
        var amount = rewards.amount[i];
        var uniqId = rewards.uniqId[i];

        UserData.BaseWithLvData data = null;

        var wtab = Weapon_BaseTableAccessor.Instance;
        var etab = Equipment_BaseTableAccessor.Instance;

        if (userStatus.characterList.TryGetValue(catId, out var chr)) {
          data = chr;
        } else if ((data = userStatus.weaponList.getUnique(uniqId, withError: false)) != null &&
                   wtab.containsKeyHash(catId)) {
        } else if ((data = userStatus.equipmentList.getUnique(uniqId, withError: false)) != null &&
                   etab.containsKeyHash(catId)) {
        }

        // Entries with no matched user data are built from the catalog id alone.
        if (data == null) {
          holder_.push(new ElemInfo(id: catId, amount: amount));
        } else {
          holder_.push(new ElemInfo(data: data, amount: amount));
        }
      }

      titleText_.text = title;
      if (null != descText_) {
        descText_.text = desc;
      }

      // The close button runs the overflow check first and closes the window from its callback, so
      // any overflow alert appears before the window goes away.
      closeBtn_.onClick.AddListener(() => {
        openOverFlowWindow(rewards, () => close(closeAction_), parent, isRewardsUpdated);
      });

      this.closeAction_ = closeAction;
    }

    /// <summary>
    /// Works out whether granted gold or energy goes over its cap and shows at most one alert, with
    /// combined wording when both do. cb runs after the alert, or at once when nothing overflows.
    /// Example: gold 900, cap 1000, a reward of 200 with isRewardsUpdated false gives 1100, which
    /// sets isGoldOver; with true, the stored 900 is compared as is.
    /// </summary>
    private static void openOverFlowWindow(
      Rwd rewards,
      System.Action cb,
      RectTransform parent,
      bool isRewardsUpdated) {
      var isGoldOver = false;
      var isEnergyOver = false;
      var userStatus = UserStatus.Instance;
      var cat = CatalogTableAccessor.InstanceOrNull;

      for (int i = 0; i < rewards.length; i++) {
        var line = cat.get(StrId.cnv(rewards.catalogId[i]));
        if (line.id == StrId.cnv("gold")) {
          long gold = userStatus.resource.Gold;
          // Adds the amount only when UserStatus does not yet hold it. The comparison is strict,
          // so landing exactly on the cap is not an overflow.
          if (!isRewardsUpdated) {
            gold += rewards.amount[i];
          }
          if (userStatus.resource.GoldMax < gold) {
            isGoldOver = true;
          }
        } else if (line.id == StrId.cnv("energy")) {
          long energy = userStatus.resource.Energy;
          if (!isRewardsUpdated) {
            energy += rewards.amount[i];
          }
          if (userStatus.resource.EnergyMax < energy) {
            isEnergyOver = true;
          }
        }
      }

      if (isGoldOver && isEnergyOver) {
        onAlert("SYSTEM_MSG_OVERFLOW_GOLD_ENERGY_TITLE", "SYSTEM_MSG_OVERFLOW_GOLD_ENERGY_DESC", cb, parent);
      } else if (isGoldOver) {
        onAlert("SYSTEM_MSG_OVERFLOW_GOLD_TITLE", "SYSTEM_MSG_OVERFLOW_GOLD_DESC", cb, parent);
      } else if (isEnergyOver) {
        onAlert("SYSTEM_MSG_OVERFLOW_ENERGY_TITLE", "SYSTEM_MSG_OVERFLOW_ENERGY_DESC", cb, parent);
      } else {
        cb?.Invoke();
      }
    }

    /// <summary>
    /// With the overflow-window option on, an OK dialog runs cb from either of its two callbacks,
    /// each returning true. Otherwise the description is queued as a toast and cb runs at once.
    /// </summary>
    private static void onAlert(
      string title,
      string desc,
      System.Action cb,
      RectTransform parent) {
      var option = Config.OptionParameters.Instance;
      var mt = MessageTableAccessor.Instance;

      if (option.IsGoldAnimaOverflowWin.Value) {
        Sub.UI.SimpleWindow.SimpleDialog.createOk(
          parent ?? Pages.FramePageController.WindowRoot,
          mt.getMessage(title),
          mt.getMessage(desc),
          (_) => {
            cb?.Invoke();
            return true;
          },
          (_) => {
            cb?.Invoke();
            return true;
          });
      } else {
        Toast.Root.show(Common.Toast.Mode.Normal, mt.getMessage(desc), withQueue: true);
        cb?.Invoke();
      }
    }

    /// <summary>
    /// Holds the reward payloads as three parallel arrays read by index up to length. When every
    /// source is null, the arrays stay null and length stays 0, so loops over it do nothing.
    /// </summary>
    private class Rwd {
      public readonly uint[] catalogId;
      public readonly long[] amount;
      public readonly long[] uniqId;

      public readonly int length;

      public Rwd(
        WebApi.Decoder.CommonRewardType[] rewards,
        WebApi.Decoder.CommonTreasureType[] treasures,
        WebApi.Decoder.CommonCountDownType.ToInboxType[] inboxes,
        WebApi.Decoder.CommonInboxReceiveType[] receive) {

        this.length = 0;

        // Sources are checked in a fixed order and only the first non-null one is used; any later
        // array passed at the same time is ignored.
        if (rewards != null) {
          this.catalogId = rewards.Select(a => StrId.cnv(a.CatalogId)).ToArray();
          this.amount = rewards.Select(a => a.Amount).ToArray();
          // A missing unique number becomes 0.
          this.uniqId = rewards.Select(a => (long)(a.Number ?? 0)).ToArray();
          this.length = rewards.Length;
        } else if (treasures != null) {
          this.catalogId = treasures.Select(a => StrId.cnv(a.CatalogId)).ToArray();
          this.amount = treasures.Select(a => a.Amount).ToArray();
          this.uniqId = treasures.Select(a => (long)(a.Number ?? 0)).ToArray();
          this.length = treasures.Length;
        } else if (inboxes != null) {
          this.catalogId = inboxes.Select(a => StrId.cnv(a.CatalogId)).ToArray();
          this.amount = inboxes.Select(a => a.Amount).ToArray();
          this.uniqId = Enumerable.Repeat(0L, inboxes.Length).ToArray();
          this.length = inboxes.Length;
        } else if (receive != null) {
          this.catalogId = receive.Select(a => StrId.cnv(a.CatalogId)).ToArray();
          this.amount = receive.Select(a => a.Amount).ToArray();
          //@note:不親切な仕様
          this.uniqId = receive.Select(a => (long)0).ToArray();
          this.length = receive.Length;
        }
      }

      /// <summary>
      /// Each actress point reward id expands to the catalog ids and amounts listed for it in the
      /// table, appended in reward order. length is therefore the total count of catalog ids; for
      /// example, two ids with two and one catalog ids give 3.
      /// </summary>
      public Rwd(WebApi.Decoder.CommonRewardIdType[] rewards) {
        {
          var aprt = Actress_Point_RewardTableAccessor.Instance;
          List<uint> cids = new List<uint>();
          Array.ForEach(rewards, x => cids.AddRange(StrId.cnv(aprt.getCatalogIds(x.Id))));
          this.catalogId = cids.ToArray();
        }

        {
          var aprt = Actress_Point_RewardTableAccessor.Instance;
          List<long> am = new List<long>();
          Array.ForEach(rewards, x => am.AddRange(aprt.getAmounts(x.Id).Select(y => (long)y)));
          this.amount = am.ToArray();
        }

        this.uniqId = rewards.Select(a => (long)(0)).ToArray();
        this.length = this.catalogId.Length;
      }
    }
  }
}
