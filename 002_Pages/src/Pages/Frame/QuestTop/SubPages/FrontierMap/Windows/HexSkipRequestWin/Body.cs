using System;
using UnityEngine;
using Sub.UI.SimpleWindow;
using UI;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.HexSkipRequestWin
{
	/// <summary>
	/// Confirms skipping the selected hex with a ticket; submit closes the window, then calls onSubmit
	/// (which checks battle readiness and calls the server).
	/// </summary>
	public sealed class Body : SimpleWindow.BodyBase
	{
		[SerializeField] private UITextEx hexName_ = null;
		[SerializeField] private UIButtonEx submitBtn_ = null;
		[SerializeField] private UIButtonEx cancelBtn_ = null;

		public static void create(
			TexClusterForImage.ManagerRoot texMngr,
			HexData data,
			Action onSubmit)
		{
			Common.Open.window<Body>("HexSkipRequestWindow", new Vector2(640, 420), b => b.setup(data, onSubmit));
		}

		void setup(HexData data, Action onSubmit)
		{
			hexName_.text = HexDetail.Handler.hexName(data);
			submitBtn_.onClick.AddListener(() => close(() => onSubmit?.Invoke(), false));
			cancelBtn_.onClick.AddListener(() => close(null, true));
		}
	}
}
