using System;
using UnityEngine;
using Sub.UI.SimpleWindow;
using UI;
using IconMode = Common.ResourceIcon.Handler.Mode;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.PaymentWin
{
	/// <summary>
	/// Confirms paying gold or gems (owned currency) to skip a hex or a map. The cost comes from the
	/// hex/map table; submit is open only when the owned amount covers it. No currency is bought here.
	/// </summary>
	public sealed class Body : SimpleWindow.BodyBase
	{
		public enum ResType
		{
			Gold,
			Gem,
		}

		[SerializeField] private Common.Resource resource_ = null;
		[SerializeField] private UIButtonEx submitBtn_ = null;
		[SerializeField] private UIButtonEx cancelBtn_ = null;

		/// <summary>Skipping a hex, paid in gold at the hex table's give-up cost.</summary>
		public static void create(TexClusterForImage.ManagerRoot texMngr, HexData data, Action onSubmit)
		{
			long cost;
			using (var tbl = HexDetail.Handler.openHexTbl(data.mapId)) {
				cost = tbl.getGiveUpCost(data.idIndex);
			}
			open(ResType.Gold, cost, onSubmit);
		}

		/// <summary>Skipping a map, paid in gold or gems at the map table's give-up costs.</summary>
		public static void create(TexClusterForImage.ManagerRoot texMngr, uint mapId, ResType type, Action onSubmit)
		{
			var tbl = Singleton<Frontier_MapTableAccessor>.Instance;
			var cost = (long)((type == ResType.Gold) ? tbl.getGiveUpCost(mapId) : tbl.getGiveUpGemCost(mapId));
			open(type, cost, onSubmit);
		}

		static void open(ResType type, long cost, Action onSubmit)
		{
			Common.Open.window<Body>("FrontierPaymentWindow", new Vector2(640, 480), b => b.setup(type, cost, onSubmit));
		}

		void setup(ResType type, long cost, Action onSubmit)
		{
			var res = UserStatus.Instance.resource;
			var have = (type == ResType.Gold) ? res.Gold : res.Gem;
			resource_.reset(have, cost, (type == ResType.Gold) ? IconMode.Gold : IconMode.Gem);
			submitBtn_.interactable = resource_.IsEnough;
			submitBtn_.onClick.AddListener(() => close(() => onSubmit?.Invoke(), false));
			cancelBtn_.onClick.AddListener(() => close(null, true));
		}
	}
}
