namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies {
using System;
using UnityEngine;
using UniRx;
using WebApi.Decoder.Api.Festa;

/// <summary>
/// Body of the festival top (Normal or Street, the prefab the festival table names): the rule,
/// shop, episode and battle buttons every body has, and the festival data it reads through MainBD.
/// </summary>
public abstract class Base : MonoBehaviourEx {
	/// <summary>A body's own part of the page's static data.</summary>
	public interface IBodiesBD {
		bool isNeedReload();
	}

	[SerializeField] protected UI.UIButtonEx detailBtn_;
	[SerializeField] protected UI.UIButtonEx shopBtn_;
	[SerializeField] protected UI.UIButtonEx scenaBtn_;
	[SerializeField] protected UI.UIButtonEx btlBtn_;
	[SerializeField] protected Common.MiniAlertMark.Handler scenaAlMk_;

	protected Main.BackableData MainBD { get; private set; }
	protected Action<Scenario.ScenarioPlayerFesta.EventId> sendEvent2ScenaPlayer_;
	protected Func<uint, IObservable<Unit>> playUnreadScenaAll_;

	/// <summary>Loads the festival's body prefab under bodyRoot and sets it up; emits the body once it is ready.</summary>
	public static IObservable<Base> loadAndSetup(
			Main parent,
			TexClusterForImage.ManagerRoot texManager,
			RectTransform bodyRoot,
			GetInfo fesApiRet,
			Main.BackableData mainBD,
			Action<uint> onBattle,
			Action<uint> onScena,
			Action<Scenario.ScenarioPlayerFesta.EventId> sendEvent2ScenaPlayer,
			Func<uint, IObservable<Unit>> playUnreadScenaAll,
			Action<string> onFacilityLevelUp,
			Action<string> onProductLevelUp) {
		var prefabName = Singleton<FestaTableAccessor>.Instance.getBodyPrefab(mainBD.fesId);
		var astBdlPath = Configs.AssetPathConverter.convertAssetBundlePath(prefabName);
		return IO.AsyncAssetLoader.loadAssetBundleAssetAsync<GameObject>(astBdlPath, prefabName).SelectMany(prefab => {
			var body = Instantiate(prefab, bodyRoot, false).GetComponent<Base>();
			return body.setupCore(parent, astBdlPath, texManager, fesApiRet, mainBD, onBattle, onScena,
					sendEvent2ScenaPlayer, playUnreadScenaAll, onFacilityLevelUp, onProductLevelUp).Select(_ => body);
		});
	}

	public virtual void update(float dt) {
		scenaAlMk_.update(dt);
	}

	/// <summary>After the prologue (or at once): the body starts its own work.</summary>
	public virtual void begin() {
	}

	public abstract void updateScenarioPlayer(Scenario.ScenarioPlayerFesta player);

	protected virtual IObservable<Unit> setupCore(
			Main parent,
			string astBdlPath,
			TexClusterForImage.ManagerRoot texManager,
			GetInfo fesApiRet,
			Main.BackableData mainBD,
			Action<uint> onBattle,
			Action<uint> onScena,
			Action<Scenario.ScenarioPlayerFesta.EventId> sendEvent2ScenaPlayer,
			Func<uint, IObservable<Unit>> playUnreadScenaAll,
			Action<string> onFacilityLevelUp,
			Action<string> onProductLevelUp) {
		MainBD = mainBD;
		sendEvent2ScenaPlayer_ = sendEvent2ScenaPlayer;
		playUnreadScenaAll_ = playUnreadScenaAll;
		var fesTbl = Singleton<FestaTableAccessor>.Instance;

		detailBtn_.onClick.AddListener(() =>
			WebView.Manager.create("web/festa/detail?festa_id=" + fesTbl.getId(mainBD.fesId), Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_RULE_WEBVIEW_TITLE")));

		shopBtn_.onClick.AddListener(() =>
			Common.ItemShop.Body.show(texManager, bought => {
				Game.gcCollect();
				if (bought) onShopBought();
			}));
		shopBtn_.gameObject.SetActive(fesTbl.getShowShopButton(mainBD.fesId));

		scenaBtn_.onClick.AddListener(() => onScena(mainBD.fesId));
		scenaAlMk_.setup(Common.MiniAlertMark.Body.Mode.AlertMark);
		scenaAlMk_.Body.amount = mainBD.unreadSenaCnt;

		btlBtn_.onClick.AddListener(() => onBattle(mainBD.fesId));
		btlBtn_.OnClickDisabled.AddListener(() =>
			Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_BTLBTN_ENDED_TOAST")));
		// A disabled battle button still raises OnClickDisabled, which shows the ended toast.
		btlBtn_.interactable = mainBD.IsOpen;

		return Observable.ReturnUnit();
	}

	/// <summary>An ended festival shows the ended dialog (its OK returns home) and answers true.</summary>
	protected bool checkFestaIsEnded() {
		if (!MainBD.IsEnd) {
			return false;
		}
		Sub.UI.SimpleWindow.SimpleDialog.createOk(FramePageController.WindowRoot, null,
			Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_ENDED_DLG"),
			_ => {
				FramePageController.transHomePage(false);
				return true;
			});
		return true;
	}

	/// <summary>Called when the shop closes after a purchase.</summary>
	protected virtual void onShopBought() {
	}
}
}
