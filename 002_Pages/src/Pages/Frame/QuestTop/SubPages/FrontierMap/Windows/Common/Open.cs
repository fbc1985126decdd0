using System;
using UnityEngine;
using Sub.UI.SimpleWindow;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.Common
{
	/// <summary>Opens a map window body in the page's window root, as BuffDetailWin does.</summary>
	public static class Open
	{
		public static void window<T>(string prefabName, Vector2 size, Action<T> setup, RectTransform parent = null) where T : SimpleWindow.BodyBase
		{
			SimpleWindow.create(
				parent ?? FramePageController.WindowRoot,
				prefabName,
				size,
				FadingObject.FadeInAnim.ZoomOut1,
				FadingObject.FadeOutAnim.ZoomOut1,
				(SimpleWindow win) => win.close(false, null, true),
				false,
				false,
				ret => setup(ret as T),
				-1);
		}
	}
}
