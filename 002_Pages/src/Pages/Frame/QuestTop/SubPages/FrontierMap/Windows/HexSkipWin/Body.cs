using System;
using UnityEngine;
using Sub.UI.SimpleWindow;
using UI;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.HexSkipWin
{
	/// <summary>
	/// Asks how to skip the selected battle hex: with a skip ticket or with gold. Each choice closes
	/// this window and opens the matching confirmation.
	/// </summary>
	public sealed class Body : SimpleWindow.BodyBase
	{
		[SerializeField] private UITextEx hexName_ = null;
		[SerializeField] private UIButtonEx ticketBtn_ = null;
		[SerializeField] private UIButtonEx goldBtn_ = null;
		[SerializeField] private UIButtonEx closeBtn_ = null;

		public static void create(
			TexClusterForImage.ManagerRoot texMngr,
			HexData data,
			Action onTicket,
			Action onGold,
			RectTransform parent = null)
		{
			Common.Open.window<Body>("HexSkipWindow", new Vector2(640, 480), b => b.setup(data, onTicket, onGold), parent);
		}

		void setup(HexData data, Action onTicket, Action onGold)
		{
			hexName_.text = HexDetail.Handler.hexName(data);
			ticketBtn_.onClick.AddListener(() => close(() => onTicket?.Invoke(), false));
			goldBtn_.onClick.AddListener(() => close(() => onGold?.Invoke(), false));
			closeBtn_.onClick.AddListener(() => close(null, false));
		}
	}
}
