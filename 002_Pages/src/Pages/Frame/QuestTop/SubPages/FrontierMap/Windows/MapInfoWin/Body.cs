/*
 * Opens the frontier map info window and fills it. create and createMarch both go through open,
 * which hands setup to the shared window opener; setup draws the name, time left, rewards, clear
 * mark and key counts, then wires the buttons. A skip button closes the window and then calls
 * onMapSkip with true for gold or false for gem; the close button closes with no callback. The
 * march form passes no complete rewards, so that section is hidden, and it also hides the gem
 * button.
 */
using System;
using UnityEngine;
using Sub.UI.SimpleWindow;
using Common.CatalogIcon;
using UI;
using WebApi.Decoder;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.MapInfoWin
{
	/// <summary>
	/// Map information: name, time left, the clear (and complete) rewards, the owned keys, and the
	/// map skip buttons (gold / gem), usable only when canSkip. A skip closes the window and calls
	/// onMapSkip(isGold).
	/// </summary>
	public sealed class Body : SimpleWindow.BodyBase
	{
		[SerializeField] private UITextEx mapName_ = null;
		[SerializeField] private UITextEx remTime_ = null;
		[SerializeField] private AutoHandler[] clearRwds_ = new AutoHandler[0];
		[SerializeField] private AutoHandler[] compRwds_ = new AutoHandler[0];
		[SerializeField] private GameObject compRoot_ = null;
		[SerializeField] private GameObject clearMark_ = null;
		[SerializeField] private UITextEx[] keyNum_ = new UITextEx[0];
		[SerializeField] private UIButtonEx skipGoldBtn_ = null;
		[SerializeField] private UIButtonEx skipGemBtn_ = null;
		[SerializeField] private UIButtonEx closeBtn_ = null;

		public static void create(
			TexClusterForImage.ManagerRoot texMngr, uint mapId, long? expireAt,
			CommonRewardType[] clearRwds, CommonRewardType[] compRwds,
			Action<bool> onMapSkip, bool isClear, bool canSkip, long[] ownedKeyNum)
		{
			open(b => b.setup(texMngr, mapId, expireAt, clearRwds, compRwds, onMapSkip, isClear, canSkip, ownedKeyNum));
		}

		/// <summary>The march form: no complete rewards, and the skip is paid in gold only.</summary>
		public static void createMarch(
			TexClusterForImage.ManagerRoot texMngr, uint mapId, long? expireAt,
			CommonRewardType[] clearRwds,
			Action<bool> onMapSkip, bool canSkip, long[] ownedKeyNum)
		{
			open(b => {
				b.setup(texMngr, mapId, expireAt, clearRwds, null, onMapSkip, false, canSkip, ownedKeyNum);
				// Runs after setup, so the gem button is hidden even though setup has already
				// wired it.
				b.skipGemBtn_.gameObject.SetActive(false);
			});
		}

		static void open(Action<Body> setup)
		{
			Windows.Common.Open.window("FrontierMapInfoWindow", new Vector2(640, 760), setup);
		}

		void setup(
			TexClusterForImage.ManagerRoot texMngr, uint mapId, long? expireAt,
			CommonRewardType[] clearRwds, CommonRewardType[] compRwds,
			Action<bool> onMapSkip, bool isClear, bool canSkip, long[] ownedKeyNum)
		{
			var mapTbl = Singleton<Frontier_MapTableAccessor>.Instance;
			mapName_.text = Singleton<FroMessageTableAccessor>.Instance.getMessage(mapTbl.getName(mapId), mapId);
			remTime_.gameObject.SetActive(expireAt.HasValue);
			if (expireAt.HasValue) { remTime_.text = global::Common.TimeG.ExpireChecker.getRemDuraStr(expireAt.Value); }
			loadRwds(texMngr, clearRwds_, clearRwds);
			// A null compRwds hides the whole complete section, and loadRwds then hides every icon
			// in it as well.
			compRoot_.SetActive(compRwds != null);
			loadRwds(texMngr, compRwds_, compRwds);
			clearMark_.SetActive(isClear);
			for (int ix = 0; ix < keyNum_.Length; ix++) {
				// A key count shows only when the map names that key slot and ownedKeyNum has an
				// entry for it. For example, two key names with ownedKeyNum {3} shows only the
				// first count.
				var has = !string.IsNullOrEmpty(mapTbl.getKeyName(mapId, ix)) && ownedKeyNum != null && ix < ownedKeyNum.Length;
				keyNum_[ix].gameObject.SetActive(has);
				if (has) { keyNum_[ix].text = ownedKeyNum[ix].ToString(); }
			}
			skipGoldBtn_.interactable = canSkip;
			skipGemBtn_.interactable = canSkip;
			// Both skip buttons share canSkip. close gets false as its second argument here and
			// true for the close button.
			skipGoldBtn_.onClick.AddListener(() => close(() => onMapSkip?.Invoke(true), false));
			skipGemBtn_.onClick.AddListener(() => close(() => onMapSkip?.Invoke(false), false));
			closeBtn_.onClick.AddListener(() => close(null, true));
		}

		static void loadRwds(TexClusterForImage.ManagerRoot texMngr, AutoHandler[] icons, CommonRewardType[] rwds)
		{
			for (int ix = 0; ix < icons.Length; ix++) {
				// Icons past the reward count, or every icon when rwds is null, are hidden; each
				// icon that is shown loads its reward's catalog id and amount.
				var has = rwds != null && ix < rwds.Length;
				icons[ix].gameObject.SetActive(has);
				if (!has) { continue; }
				icons[ix].setup(texMngr);
				icons[ix].load(StrId.cnv(rwds[ix].CatalogId), rwds[ix].Amount);
			}
		}
	}
}
